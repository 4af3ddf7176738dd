/*
 * A ranking panel that toggles on the "E_Rank" event. It closes the banner while the panel is
 * shown and shows the "main" banner again when the panel hides.
 */
using System.Collections.Generic;
using UnityEngine;
        
public class UIRank : View {

	public UIRank() {
	}
	override public string Name{
		get{ return "V_UIRank"; }
	}
	void Show () {
		gameObject.SetActive (true);
	}
	void Hide () {
		gameObject.SetActive (false);
	}
	public override void UnRegisterEvents () {
        AttentionEvents.Remove("E_Rank");
    }
	public override void RegisterEvents () {
        AttentionEvents.Add("E_Rank");
    }
	public override void HandleEvent( string eventName , object data) {
		
		switch(eventName) {
		case "E_Rank":
			if ( gameObject.activeSelf ) {
				Hide();
				Saver.ShowBanner ("main");
			} else {
				Saver.CloseBanner();
				Show();
			}
			break;
		}
	}
}
