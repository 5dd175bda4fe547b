/*
 * Plays named clips from Resources/Audio on one AudioSource, through a lazily created singleton
 * that survives scene loads. A clip is loaded once per name and then served from a dictionary.
 * Each call swaps in the new clip, so a new sound cuts off the one playing. SetSound also sets the
 * volume of SaiDaoManager's AudioSource, turning full volume into 0.2 there.
 */
using System.Collections.Generic;
using UnityEngine;
public class SoundManager : MonoBehaviour
{
    static SoundManager instance;
    public static SoundManager Instance 
    {
        get 
        { 
            // AddComponent runs Awake straight away, which sets instance and adds the AudioSource
            // before it is returned.
            if(instance==null) instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            return instance; 
        } 
    }
    public AudioSource audiosource;
    public AudioClip clip;
    Dictionary<string, AudioClip> SoundDic = new Dictionary<string, AudioClip>();
    void Awake()
    {
        instance = this;
        audiosource = gameObject.GetComponent<AudioSource>();
        if (audiosource == null)
        {
            audiosource = gameObject.AddComponent<AudioSource>();
            audiosource.playOnAwake = false;
        }
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        // The cache exists from creation, so a PlayAudioSource call made before this object's Start
        // works; Start empties it, and a clip cached before then is loaded again.
        SoundDic = new Dictionary<string, AudioClip>();
    }
    public void PlayAudioSource(string AudioSourceName)
    {
        if (string.IsNullOrEmpty(AudioSourceName)) return;
        if (!SoundDic.ContainsKey(AudioSourceName))
        {
            clip = Resources.Load<AudioClip>("Audio/" + AudioSourceName);
            // A name with no matching resource is cached as null and not looked up again.
            SoundDic.Add(AudioSourceName, clip);
        }
        else
        {
            clip = SoundDic[AudioSourceName];
        }
        if(audiosource==null)
        {
            audiosource = gameObject.GetComponent<AudioSource>();
            audiosource.playOnAwake = false;
        }
        audiosource.clip = clip;
        audiosource.Play();
    }
    public void StopAudioSource()
    {
        if (audiosource.isPlaying)
        {
            audiosource.Stop();
        }
    }
    public void SetSound(float value)
    {
        audiosource.volume = value;
        if (SaiDaoManager.instance != null)
        {
            AudioSource saidaoAudio = SaiDaoManager.instance.GetComponent<AudioSource>();
            if (saidaoAudio != null)
            {
                // Only a value of exactly 1 is lowered for the track audio. Other values such as
                // 0.5 pass through unchanged.
                if (value == 1)
                {
                    value = 0.2f;
                }
                saidaoAudio.volume = value;
            }
        }
    }
}
