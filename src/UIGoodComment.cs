/*
 * A rating panel that opens and closes on the "E_GoodComment" event. Start wires each toggle in
 * tog_types to OnValueChanged, which turns the chosen toggle into a score from 1 to 5 in
 * selectNum. OnClickOk then either sends a score of 5 to Saver.GotoMarket, or shows a thank-you
 * tip, stores comment state 3 and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGoodComment : View {
	public GameObject [] tog_types;
	public UIGoodComment() {
		selectNum = 5;
	}
	/// <summary>
	/// Score from 1 to 5 that matches the index of the chosen toggle plus one; it starts at 5.
	/// </summary>
	private int selectNum;
	public void OnClickOk()
	{
		if(5 == selectNum){
			// Returns before Hide, so the panel stays visible after the market is opened.
			Saver.GotoMarket();
			return;
		}else{
			GetResAnimArgs args = new GetResAnimArgs ();
			args.tipsInfo = "感谢您的反馈，我们会更加努力做得更好";
			SendEvent ("E_TipsAnim", args);
			Saver.SetIsComment(3);
            SendEvent("ES_IsComment", null);
			
		}
		Hide();
		
	}
	override public string Name{
		get{ return "V_UIGoodComment"; }
	}
	void Start()
	{
		foreach( GameObject sender in tog_types) {
			Toggle tog = sender.GetComponent<Toggle> ();
			tog.onValueChanged.AddListener ((isOn) => OnValueChanged (isOn, sender));
		}
	}
	public void OnValueChanged(bool isOn,GameObject sender) {
		if (isOn) {
			// Only a toggle turning on changes the score; events from toggles turning off are
			// ignored.
			if(sender == tog_types[0]){
				selectNum = 1;
			}
			if(sender == tog_types[1]){
				selectNum = 2;
			}
			if(sender == tog_types[2]){
				selectNum = 3;
			}
			if( sender == tog_types[3]){
				selectNum = 4;
			}
			if(sender == tog_types[4]){
				selectNum = 5;
			}

		}	
	}
	void Show () {
		gameObject.SetActive (true);
		// When this toggle turns on, the listener sets selectNum back to 5, so each opening starts
		// at the top score.
		tog_types [4].GetComponent<Toggle> ().isOn = true;
	}
	void Hide () {
		gameObject.SetActive (false);
	}
	public override void UnRegisterEvents () {
        AttentionEvents.Remove("E_GoodComment");
	}
	public override void RegisterEvents () {		
		AttentionEvents.Add("E_GoodComment");
	}
	public override void HandleEvent( string eventName , object data) {
		switch(eventName) {
		case "E_GoodComment":
			if ( gameObject.activeSelf ) {
				Hide();
			}else {
				Show();
			}
			break;
		}
	}
}
