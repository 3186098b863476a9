/*
 * PlayMaker action that writes a platform value into an FSM enum; it always writes
 * GamePlatform.STANDALONE_WIN.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System;

using Type = System.Type;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Flashback")]
	[Tooltip("Get the current platorm")]
	public class PlatformCheck : ComponentAction<Flashback1992Game>
	{
		[RequiredField]
		[Tooltip("State")]
		public FsmEnum m_platform;
		
		[Tooltip("Repeat every frame")]
		public bool everyFrame;
		
		public override void Reset()
		{
			everyFrame = true;
		}

		public override void OnEnter()
		{
			DoGetValue();
			// With everyFrame off, the value is written once and the action finishes; otherwise
			// OnUpdate rewrites it each frame.
			if (!everyFrame)
				Finish();
		}

		public override void OnUpdate()
		{
			DoGetValue();
		}
		
		void DoGetValue()
		{
			m_platform.Value = GamePlatform.STANDALONE_WIN;
		}
	}
}
