using UnityEngine;

/// <summary>
/// Background music and sound effects, each on its own AudioSource of the Game object.
/// </summary>
public class Sound : Singleton<Sound>
{
    private AudioSource m_bgSound;
    private AudioSource m_effectSound;
    private string ResourceDir = "Sounds/";

    public float BgVolume
    {
        get { return m_bgSound.volume; }
        set { m_bgSound.volume = value; }
    }

    public float EffectVolume
    {
        get { return m_effectSound.volume; }
        set { m_effectSound.volume = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        m_bgSound = gameObject.AddComponent<AudioSource>();
        m_bgSound.playOnAwake = false;
        m_bgSound.loop = true;
        m_effectSound = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays Resources/Sounds/name once at the effect volume.
    /// </summary>
    public void PlaySFX(string audioName)
    {
        AudioClip clip = Resources.Load<AudioClip>(ResourceDir + audioName);
        m_effectSound.PlayOneShot(clip);
    }
}
