/*
 * Keeps a game clock in m_GameTime, which a coroutine advances by one each second from whatever
 * value GameTime was given. Each tick checks the saved daily reset time and the saved double-coin
 * expiry through Saver. Pausing and resuming record exit and return times. Init compares them and
 * sends E_ShareAward with 1 when the gap is at least 8, or 0 otherwise. GetRegisterNetworkTime
 * reads a number from a web page.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;

public class Timer : Singleton<Timer>
{

    long m_GameTime;
    long m_DoubleCoinsCountDown;
    long nextUpdateTime;
    bool m_IsBackstage;

    long backstageTime;
    long exitAppTime;
    long enterAppTime;

    int  isTime;

    /// <summary>
    /// The time server that GetRegisterNetworkTime reads.
    /// </summary>
    public string timeServerUrl = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";

    public long GameTime
    {
        get
        {
            return m_GameTime;
        }
        set
        {
            m_GameTime = value;
        }
    }

    public bool IsBackstage
    {
        get
        {
			// exitAppTime is set on pause and enterAppTime in Init, both in GameTime units.
			if (enterAppTime - exitAppTime >= 8)
		    {
                m_IsBackstage = true;
		    }
		    else
		    {
                m_IsBackstage = false;
		    }
            return m_IsBackstage;
        }
    }

    public long DoubleCoinsCountDown
    {
        get
        {
            return m_DoubleCoinsCountDown;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The saved reset time must be a decimal string, or long.Parse throws.
        nextUpdateTime = long.Parse(Saver.GetUpdateTime());
		// The resurrection flag is cleared on every start.
		Saver.SetIsResurrection(0);
        StartCoroutine(RegisterTime());
    }

    //===============================================

    public void Init()
	{
        nextUpdateTime = long.Parse(Saver.GetUpdateTime());
		enterAppTime = m_GameTime;
		if (IsBackstage)
		{
            isTime = 1;
			Debug.Log(" 超过6秒");
		}
		else
		{
            isTime = 0;
		}
        MVC.SendEvent("E_ShareAward", isTime);
	}

    public long GetRegisterNetworkTime()
    {
        string webString = GetWebClient(timeServerUrl);
        // Takes the second '='-separated part of the reply and parses its first 10 characters; a
        // shorter part makes Substring throw.
        string[] parts = webString.Split('=');
        return Convert.ToInt64(parts[1].Substring(0, 10));
    }

    string GetWebClient(string url)
    {
        string content = string.Empty;
        using WebClient wc = new WebClient();
        using Stream datastream = wc.OpenRead(url);
        using StreamReader sr = new StreamReader(datastream, Encoding.GetEncoding("utf-8"));
        // ReadToEnd blocks the calling thread until the whole reply has arrived.
        content = sr.ReadToEnd();
        datastream.Close();
        return content;
    }

    IEnumerator RegisterTime()
    {
        while (true)
        {
            m_GameTime += 1;
            if (m_GameTime >= nextUpdateTime)
            {
                // Skips every whole missed day. With nextUpdateTime 1000 and GameTime 201000, day
                // is 2, so the next reset moves to 1000 + 86400 × 3 = 260200, past the current
                // time.
                long sinceUpdate = m_GameTime - nextUpdateTime;
                long day = sinceUpdate / 86400;
                // Daily counters are reset here, and the sign-in count restarts once it reaches 7.
                if (Saver.GetSignIn() >= 7)
                {
                    Saver.SetSignIn(0);
                }
                Saver.SetSignIsTime(3);
                PlayerPrefs.SetInt("GetGiftNum", 0);
                PlayerPrefs.SetInt("GetVideoNum", 0);
                Saver.SetFirstShare(0);
                // The gift timer is set 60 ticks after the reset moment.
                Saver.SetGiftTime((int)m_GameTime + 60);
                nextUpdateTime += 86400 * (day + 1);
                Saver.SetUpdateTime(nextUpdateTime.ToString());
            }
            if (Saver.GetDoubleCoinOpen())
            {
                // While the saved expiry lies ahead, the countdown is the time left. Once it is
                // reached the flag is switched off, and the last countdown value remains.
                if (long.Parse(Saver.GetDoubleCoinTime()) > m_GameTime)
                {
                    m_DoubleCoinsCountDown = long.Parse((Saver.GetDoubleCoinTime()))  - m_GameTime;
                }
                else
                {
                    Saver.SetDoubleCoinOpen(0);
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)//进入后台
		{
			// The exit time is taken from the game clock, which only advances while the coroutine
			// runs.
			exitAppTime = GameTime;
			Debug.Log("exitAppTime  离开游戏   :" + exitAppTime);
		}
		else//进入前台
		{
			Debug.Log("enterAppTime   进入到前台  :");
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("没有网络  :");
				// When offline, the clock is restored from the saved time and Init runs at once.
				// When online, Saver.GetTime is called instead.
				m_GameTime = Saver.GetNowTime();
				Init();
			}
			else
			{
				Debug.Log("有网络  :");
				Saver.GetTime();
			}
		}
    }
}
