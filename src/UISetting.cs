/*
 * Settings panel, toggled by E_Setting, that shows a sound switch and an about-us section. Each
 * show hides the about-us panel and button, calls Saver.SwitchAboutUs, and tints the sound button
 * white or gray from the saved sound flag. The about-us button reappears only when ES_OpenAboutUs
 * arrives, and the version label is filled only by ES_VersionName.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : View {

    public GameObject aboutUsPlane;
    public GameObject sound;
    public GameObject aboutUsBtn;
    public Text txt_versionName;

    public UISetting()
    {

    }

    public override string Name
    {
        get
        {
            return "V_UISetting";
        }
    }

    void Loading()
    {
        aboutUsPlane.SetActive(false);
        aboutUsBtn.SetActive(false);
        Saver.SwitchAboutUs();
        // White marks sound on and gray marks it off, matching the colors that EB_Sound sets when
        // toggling.
        if(Saver.GetSoundOpen())
        {
            sound.GetComponent<Image>().color = Color.white;
        }
        else
        {
            sound.GetComponent<Image>().color = Color.gray;
        }
    }

    void Show()
    {
        gameObject.SetActive(true);
        Loading();
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 可以用来清理这个View所Attention的事件
    /// </summary>
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_Setting");
        AttentionEvents.Remove("E_AboutUs");
        AttentionEvents.Remove("EB_Sound");
        AttentionEvents.Remove("ES_VersionName");
        AttentionEvents.Remove("ES_OpenAboutUs");

    }

    /// <summary>
    /// 注册所有感兴趣的事件~~
    /// </summary>
    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_Setting");
        AttentionEvents.Add("E_AboutUs");
        AttentionEvents.Add("EB_Sound");
        AttentionEvents.Add("ES_VersionName");
        AttentionEvents.Add("ES_OpenAboutUs");
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch(eventName)
        {
            case "E_Setting":
                if(gameObject.activeSelf)
                {
                    Hide();
                }
                else
                {
                    Show();
                }
                break;
            case "E_AboutUs":
                Debug.Log("关于我们");
                // The return value is not used here; the label text changes only when
                // ES_VersionName is handled.
                Saver.GetVersionName();
                aboutUsPlane.SetActive(true);
                break;
            case "EB_Sound":
                Debug.Log("音效");
                // Flips the saved flag and sets both effect and background volume to match, so
                // this handler always switches the two channels together and recolors the button.
                if(Saver.GetSoundOpen())
                {
                    Saver.SetSoundOpen(0);
                    Singleton<Game>.Instance.Sound.EffectVolume = 0f;
                    Singleton<Game>.Instance.Sound.BgVolume = 0f;
                    sound.GetComponent<Image>().color = Color.gray;
                }
                else
                {
                    Saver.SetSoundOpen(3);
                    Singleton<Game>.Instance.Sound.EffectVolume = 1f;
                    Singleton<Game>.Instance.Sound.BgVolume = 1f;
                    sound.GetComponent<Image>().color = Color.white;
                }
                break;
            case "ES_VersionName":
                // Any object is accepted, and its ToString result is appended after the version
                // label prefix.
                string versionName = data.ToString();
                txt_versionName.text = "版本号：" + versionName;
                break;
            case "ES_OpenAboutUs":
                aboutUsBtn.SetActive(true);
                break;
        }
    }


}
