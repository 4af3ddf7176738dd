/*
 * Shows the startup logo and stays alive across scene loads. A coroutine waits two real-time
 * seconds, fades the logo out, hides it and calls Game.ChangeLoading(false). On Android, Update
 * also handles the back key: one press shows a tip, and a second press within three seconds calls
 * ExitSDK on the current Java activity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// UILoading
/// </summary>
public class UILoading : View
{
    public GameObject tips;
    public Text UninstInfo;
    public Transform jalvanexLogo;

    public override string Name
    {
        get { return "V_UILoading"; }
    }

	/// <summary>
	/// Zero means no back press is pending; it becomes 1 after the first press.
	/// </summary>
	float backPressCount;
	bool fading;
	float time;
    private float alpha = 1.0f;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        StartCoroutine(logo());

    }
    private void Update()
    {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
			// Only the second press inside the three-second window leaves through ExitSDK; a first
			// press just shows the tip.
			if (backPressCount == 0.0f) {
				tips.SetActive (true);
				backPressCount++;
				fading = true;
			} else {
				tips.SetActive (false);
				backPressCount = 0.0f;
				time = 0;
				fading = false;
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("ExitSDK");
			}

		}
		if (fading) {
			time += Time.deltaTime;
			// After 3 seconds without a second press, the tip hides and the next press counts as a
			// first press again.
			if(time >= 3.0f)
			{
				tips.SetActive (false);
				backPressCount = 0.0f;
				time = 0;
				fading = false;
			}
		}
    }
    IEnumerator logo()
    {
        // Real-time waiting means the two seconds pass even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(2.0f);
        while (alpha > 0)
        {
            // Alpha drops by 1.2 per second, so the fade from 1 to 0 takes about 0.83 seconds.
            alpha -= Time.deltaTime * 1.2f;
            jalvanexLogo.GetComponent<Image>().color = new Color(255, 255, 255, alpha);
            yield return new WaitForEndOfFrame();
        }
        UninstInfo.gameObject.SetActive(false);
        jalvanexLogo.gameObject.SetActive(false);
        Singleton<Game>.Instance.ChangeLoading(false);
    }
    #region MVC

    public override void UnRegisterEvents()
    { }

    public override void RegisterEvents()
    { }

    public override void HandleEvent(string eventName, object data)
    { }
    #endregion

}
