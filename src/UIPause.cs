/*
 * A pause overlay that toggles on the "E_Pause" event. Opening it sets Time.timeScale to 0 and
 * puts Game in the Pause state; closing it restores the scale to 1, hides the overlay and returns
 * Game to WaitForJump.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPause : View {
	public UIPause() {

	}
	override public string Name{
		get{ return "V_UIPause"; }
	}
	public void Show () {
		gameObject.SetActive (true);
	}
	public void Hide () {
		gameObject.SetActive (false);
	}
	public override void UnRegisterEvents () {
        AttentionEvents.Remove("E_Pause");
	}
	public override void RegisterEvents () {
        AttentionEvents.Add("E_Pause");
	}
	public override void HandleEvent( string eventName , object data ) {		
		switch(eventName) {			
		case "E_Pause": {
				if ( gameObject.activeSelf ) {
					Time.timeScale = 1;
					Hide();
					Singleton<Game>.Instance.ChangeState(GameState.WaitForJump);
				} else {
					Time.timeScale = 0;
					Singleton<Game>.Instance.ChangeState(GameState.Pause);
					Show();
				}
		} break;
		}
	}
}
