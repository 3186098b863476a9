/*
 * PlayMaker action that copies the result of PM_GetGameState on Flashback1992Game into an FSM enum
 * variable, either once on entry or every frame.
 */
using UnityEngine;
using System;

using Type = System.Type;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Flashback")]
	[Tooltip("Get the current state of the game")]
	public class GetGameState : ComponentAction<Flashback1992Game>
	{
		[RequiredField]
		[CheckForComponent(typeof(Flashback1992Game))]
		[Tooltip("The GameObject with the Flashback1992Game attached")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[Tooltip("State")]
		public FsmEnum state;
		
		[Tooltip("Repeat every frame")]
		public bool everyFrame;
		
		public override void Reset()
		{
			gameObject = null;
			// Per-frame updating is the default after Reset.
			everyFrame = true;
		}

		public override void OnEnter()
		{
			DoGetValue();
			// With everyFrame off, the value is read once and the action ends immediately.
			if (!everyFrame)
				Finish();
		}

		public override void OnUpdate()
		{
			DoGetValue();
		}
		
		void DoGetValue()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// Without a target object, the variable keeps its previous value.
			if (go == null)
				return;
	
			// Assumes the target object carries a Flashback1992Game component.
			state.Value = go.GetComponent<Flashback1992Game>().PM_GetGameState();
		}
	}
}
