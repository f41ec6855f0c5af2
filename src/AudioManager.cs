/*
 * Singleton that loads named clips from Resources, plays looping background music on one source,
 * and spreads sound effects over a fixed pool of twelve AudioSources. Awake builds the clip table
 * and the pool before anything can play, and Start begins the music a tenth of a second later.
 * OnSound throttles each name to one play per tenth of a second using lastSoundsTime, then picks
 * the first idle source from the pool. OffSound finds sources by the clip assigned to them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AudioManager : MonoBehaviour {
    //singleton
    public static AudioManager A;
    /// <summary>
    /// Keyed by the names passed to OnSound, OffSound and OnMusic; a name missing here throws
    /// KeyNotFoundException.
    /// </summary>
    private IDictionary<string, AudioClip> sounds;
    /// <summary>
    /// Per sound name, the tenth-of-a-second tick it last played on; InitSounds gives every key in
    /// sounds an entry.
    /// </summary>
    private IDictionary<string, float> lastSoundsTime;
    /// <summary>
    /// Pool size; when every source in the pool is busy, a new sound is dropped rather than queued.
    /// </summary>
    private int numOfSourcesSounds = 12;
    private AudioSource[] sourcesSounds;
    private int currentSourceAudio = 0;
    private AudioSource sourceMusic;
    private AudioSource sourceSound;
    public AudioListener _audioListener;
    public bool immortal = true;

    //settings
    public bool playMusic = true;
    public bool playSound = true;
    private float gameVolume = 1f;
    /// <summary>
    /// Target of fade-ins and start of fade-outs; OnMusic sets its own volume instead.
    /// </summary>
    private float musicVolume = 0.53f;


    private void FadeMusic(Fade fade, float timer)
    {
        if (fade == Fade.In)
            StartCoroutine(FadeMusic(0f, musicVolume, timer));
        else
            StartCoroutine(FadeMusic(musicVolume, 0, timer));
    }

    /// <summary>
    /// Lerps volume linearly over timer seconds: t grows by deltaTime/timer, so a 2 second fade at
    /// 60 fps takes about 120 frames. Does nothing when playMusic is false.
    /// </summary>
    IEnumerator FadeMusic(float from, float to, float timer)
    {
        if (!playMusic) yield break;

        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * (1.0f / timer);
            sourceMusic.volume = (from + ((to - from) * t));
            yield return null;
        }
    }

    private void OnMusic(string music, float volume)
    {
        // Replaces whatever clip the music source was playing.
        sourceMusic.clip = sounds[music];
        sourceMusic.Play();
        sourceMusic.loop = true;
        sourceMusic.volume = volume;
    }

    public void OnSound(string soundName, float pitch = 1.0f)
    {
        OnSound(soundName, false, pitch, 0.7f);
    }

    public void OnSound(string soundName, bool loop, float pitch = 1.0f, float volume = 0.7f)
    {
        if (!playSound) return;

        // Time in tenths of a second, e.g. 3.04 s rounds to 30 and 3.06 s to 31; a second call for
        // the same name within one tick returns here.
        float t = Mathf.Round(Time.time * 10);
        if (lastSoundsTime[soundName] == t) return;

        lastSoundsTime[soundName] = t;

        // Throttling above uses the plain name; Random.Range with int bounds excludes the maximum,
        // so this plays ball_drop1 or ball_drop2.
        if (soundName == "ball_drop")
            soundName = soundName + Random.Range(1, 3);

        // Takes the first idle source; if all twelve are busy the sound is skipped.
        for (int i = 0; i < numOfSourcesSounds; i++)
            if (!sourcesSounds[i].isPlaying)
            {
                // Looping sounds take over the source's clip, which is what OffSound matches on;
                // PlayOneShot leaves clip unset, so OffSound by name cannot find one-shots.
                if (loop)
                {
                    sourcesSounds[i].clip = sounds[soundName];
                    sourcesSounds[i].loop = true;
                    sourcesSounds[i].pitch = pitch;
                    sourcesSounds[i].volume = volume;
                    sourcesSounds[i].Play();
                }
                else
                {
                    sourcesSounds[i].PlayOneShot(sounds[soundName], volume);
                }
                break;
            }
    }
    public void OffSound(string soundName)
    {
        for (int i = 0; i < numOfSourcesSounds; i++)
        {
            // "All" stops and clears every source; any other name stops only the first source
            // holding that clip, and must exist in sounds.
            if (soundName == "All")
            {
                sourcesSounds[i].Stop();
                sourcesSounds[i].clip = null;
            }
            else if ((sourcesSounds[i].clip == sounds[soundName]))
            {
                sourcesSounds[i].Stop();
                sourcesSounds[i].clip = null;
                break;
            }
        }
    }

    void Awake()
    {
        // A second AudioManager, e.g. from loading a scene that holds another one, destroys itself
        // so A keeps pointing at the first.
        if (A)
        {
            Destroy(gameObject);
            return;
        }

        A = this;
        AudioListener.volume = gameVolume;

        if (immortal)
            DontDestroyOnLoad(transform.gameObject);

        // Clips are loaded before the sources exist and before Start asks for the music by name.
        InitSounds();

        sourcesSounds = new AudioSource[numOfSourcesSounds];
        for (int i = 0; i < numOfSourcesSounds; i++)
        {
            sourcesSounds[i] = gameObject.AddComponent<AudioSource>();
            sourcesSounds[i].loop = false;
            sourcesSounds[i].playOnAwake = false;
        }
        sourceMusic = gameObject.AddComponent<AudioSource>();
        sourceMusic.loop = false;
        sourceMusic.playOnAwake = false;
    }

    IEnumerator Start()
    {
        // Music starts after a short delay instead of in Awake.
        yield return new WaitForSeconds(0.1f);
        if(playMusic)
            OnMusic("egypt_music", 0.2f);
    }
    private void InitSounds()
    {
        sounds = new Dictionary<string, AudioClip>();
        lastSoundsTime = new Dictionary<string, float>();

        // The bare ball_drop entry keeps that name in both dictionaries, so OnSound's throttling
        // lookup succeeds before the name is randomized.
        sounds.Add("ball_drop", (AudioClip)Resources.Load("sounds/ball_drop1"));
        sounds.Add("ball_drop1", (AudioClip)Resources.Load("sounds/ball_drop1"));
        sounds.Add("ball_drop2", (AudioClip)Resources.Load("sounds/ball_drop2"));
        sounds.Add("ball_drop3", (AudioClip)Resources.Load("sounds/ball_drop3"));
        sounds.Add("ball_in_cont", (AudioClip)Resources.Load("sounds/ball_in_cont"));
        sounds.Add("ball_out_cont", (AudioClip)Resources.Load("sounds/ball_out_cont"));
        sounds.Add("gun_shoot", (AudioClip)Resources.Load("sounds/gun_shoot"));
        sounds.Add("button_click", (AudioClip)Resources.Load("sounds/button_click"));
        sounds.Add("magnet_on", (AudioClip)Resources.Load("sounds/magnet_on"));
        sounds.Add("spacehole_suck", (AudioClip)Resources.Load("sounds/spacehole_suck"));
        sounds.Add("stop_onoff", (AudioClip)Resources.Load("sounds/stop_onoff"));
        sounds.Add("icefiredestroy", (AudioClip)Resources.Load("sounds/icefiredestroy"));
        sounds.Add("lastball", (AudioClip)Resources.Load("sounds/lastball"));
        sounds.Add("door_onoff", (AudioClip)Resources.Load("sounds/door_onoff"));
        sounds.Add("balls_actived", (AudioClip)Resources.Load("sounds/balls_actived"));
        sounds.Add("balls_glowing", (AudioClip)Resources.Load("sounds/balls_glowing"));
        sounds.Add("acivation_bomb", (AudioClip)Resources.Load("sounds/acivation_bomb"));
        sounds.Add("boom_bomb", (AudioClip)Resources.Load("sounds/boom_bomb"));
        sounds.Add("egypt_music", (AudioClip)Resources.Load("sounds/egypt_music"));
        sounds.Add("rotation", (AudioClip)Resources.Load("sounds/rotation"));
        sounds.Add("moveball_actived", (AudioClip)Resources.Load("sounds/moveball_actived"));
        sounds.Add("moveball_on_off", (AudioClip)Resources.Load("sounds/moveball_on_off"));
        sounds.Add("Bubblebump", (AudioClip)Resources.Load("sounds/Bubblebump"));
        sounds.Add("detecorexplode", (AudioClip)Resources.Load("sounds/detecorexplode"));
        sounds.Add("detectoralarm", (AudioClip)Resources.Load("sounds/detectoralarm"));
        sounds.Add("timeout", (AudioClip)Resources.Load("sounds/timeout"));

        // Seeds each name's last-play time so OnSound's first lookup finds a key.
        foreach (string s in sounds.Keys)
            lastSoundsTime.Add(s, Time.time);
    }
    /// <summary>
    /// Turning on restarts the music from the start regardless of playMusic; turning off disables
    /// the music source and blocks new effects, while effects already playing continue.
    /// </summary>
    public void AllSoundOnOff(bool state)
    {
        playSound = state;
        sourceMusic.enabled = state; 
        if (state)
            OnMusic("egypt_music", 0.2f);
    }
    void OnLevelWasLoaded(int level)
    {
        if (level == 0)
            return;
    }
}
