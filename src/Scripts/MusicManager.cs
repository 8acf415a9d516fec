/*
 * Plays background music and UI sound effects through two AudioSource components on one Singleton
 * object. Awake keeps only the registered instance and subscribes it to scene loads, and each load
 * gives every Button found a click sound. Menu and battle scenes ask for a random looping track,
 * while the win and fail sounds stop it and play as one-shots. The music on/off choice is kept in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Audeo clip + volume

[System.Serializable]
public class Audio
{
    public AudioClip sound;
    [Range(0, 1)]
    public float vol = 1;
}



/// <summary>
/// Awake reads two AudioSource components: the first for music and the second for effects.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : Beltenex.Singleton<MusicManager>
{
    [SerializeField]
    private List<Audio> m_menuMusic;

    [SerializeField]
    private List<Audio> m_battleMusic;

    [SerializeField]
    private Audio m_lvlCompleteSound;

    [SerializeField]
    private Audio m_lvlFailedSound;

    [SerializeField]
    [Space(10)]
    private AudioClip m_clickSound;

    [SerializeField]
    private AudioClip m_upgradeUnitSound;

    private AudioSource m_backgroundMusic;
    private AudioSource m_effectsAudio;

    public float VolumeMusic
    {
        get { return m_backgroundMusic.volume; }
        set { m_backgroundMusic.volume = value; }
    }
    /// <summary>
    /// The volume for the effect clips and for the win and fail one-shots.
    /// </summary>
    public float VolumeSound;

    public bool musicOn
    {
        get
        {
            // The setting is stored as the text of bool.ToString and read back with bool.Parse,
            // defaulting to true when the key is missing.
            return bool.Parse(PlayerPrefs.GetString("MUSIC_ON", true.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("MUSIC_ON", value.ToString());

            if (musicOn)
            {
                m_backgroundMusic.Play();
            }
            else
            {
                m_backgroundMusic.Stop();
            }
        }
    }

    private bool m_musicOn = true;

    private void Awake()
    {
        AudioSource[] audios = GetComponents<AudioSource>();

        m_backgroundMusic = audios[0];
        m_backgroundMusic.playOnAwake = false;
        m_backgroundMusic.loop = true;

        m_effectsAudio = audios[1];
        m_effectsAudio.playOnAwake = false;

        // A duplicate destroys its own object. Only the registered instance subscribes to scene
        // loads.
        if (instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            SceneManager.sceneLoaded += (Scene Scene, LoadSceneMode arg1) => 
            {
                OnSceneLoaded();
            };
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnSceneLoaded()
    {
        Debug.Log("new scene loaded");
        // Every Button in the newly loaded scene gets a listener, and buttons tagged
        // UpgradeUnitButton get the upgrade clip instead of the click.
        Button[] buttons = FindObjectsOfType<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            AudioClip sound = buttons[i].gameObject.tag == "UpgradeUnitButton" ? m_upgradeUnitSound : m_clickSound;
            // sound is declared inside the loop, so each listener keeps its own clip. VolumeSound
            // is read when the click happens.
            buttons[i].onClick.AddListener(delegate { PlayEffectSound(sound, VolumeSound); });
        }
    }

    public void PlayFantasyClickSound()
    {
        m_effectsAudio.loop = false;
        m_effectsAudio.clip = m_upgradeUnitSound;
        m_effectsAudio.volume = VolumeSound;
        m_effectsAudio.Play();
    }

    public void PlayEffectSound(AudioClip clip, float vol)
    {
        // If the effect source started a clip less than 0.05 s ago, the new request is dropped, so
        // two triggers within that span make one sound.
        if (m_effectsAudio.isPlaying && m_effectsAudio.time < 0.05)
        {
            return;
        }

        m_effectsAudio.loop = false;
        m_effectsAudio.clip = clip;
        m_effectsAudio.volume = VolumeSound;
        m_effectsAudio.Play();
    }

    public void PlayMenuMusic()
    {
        // The int Random.Range excludes Count, so any track in the list can be picked.
        Audio audio = m_menuMusic[UnityEngine.Random.Range(0, m_menuMusic.Count)];
        m_backgroundMusic.loop = true;
        m_backgroundMusic.clip = audio.sound;
        m_backgroundMusic.volume = VolumeMusic;
        if (musicOn)
        {
            m_backgroundMusic.Play();
        }
    }

    public void PlayBattleMusic()
    {
        Audio audio = m_battleMusic[UnityEngine.Random.Range(0, m_battleMusic.Count)];
        m_backgroundMusic.loop = true;
        m_backgroundMusic.clip = audio.sound;
        m_backgroundMusic.volume = VolumeMusic;
        if (musicOn)
        {
            m_backgroundMusic.Play();
        }
    }

    public void PlayWinSound()
    {
        // Music is stopped and looping is turned off, then the result sound plays as a one-shot on
        // the music source at VolumeSound.
        m_backgroundMusic.Stop();
        m_backgroundMusic.loop = false;
        m_backgroundMusic.PlayOneShot(m_lvlCompleteSound.sound, VolumeSound);
    }

    public void PlayFailSound()
    {
        m_backgroundMusic.Stop();
        m_backgroundMusic.loop = false;
        m_backgroundMusic.PlayOneShot(m_lvlFailedSound.sound, VolumeSound);
    }
}
