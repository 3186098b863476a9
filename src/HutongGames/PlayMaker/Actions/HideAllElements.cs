/*
 * PlayMaker action that, on entering its state, asks DoozyUI's UIManager for the names of visible
 * UI elements. It hides and logs each one, then finishes at once.
 */
using UnityEngine;
using DoozyUI;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DoozyUI")]
	[Tooltip("DoozyUI - Hide All UIElements")]
	public class HideAllElements : FsmStateAction
	{
		public bool debugThis ;
		
		public override void OnEnter()
		{
			var list = UIManager.GetVisibleUIElementElementNames();
			
			if(list != null)
			{
				for ( int i = 0; i < list.Count; i++ )
				{
					// Null or empty names are skipped rather than passed to HideUiElement.
					if ( !string.IsNullOrEmpty(list[i]) ){
						UIManager.HideUiElement(list[i]);
						Debug.Log("[DoozyUI] - Playmaker - State Name [" + base.State.Name + "] - Hide^" + list[i]);
					}
				}
			}
			else Debug.Log("[DoozyUI] - Playmaker - State Name [" + base.State.Name + "] - No visible elements to hide");
			
			Finish();
		}
	}
}
