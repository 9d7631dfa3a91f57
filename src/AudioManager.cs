/*
 * Keeps a single AudioManager that builds one child AudioSource per BGM clip and per SFX clip. It
 * files each source in a dictionary: key 0 holds looping sources and key 1 holds the rest.
 * Playback methods look a source up by key and position in its list. Only one BGM source plays at
 * a time, and it is tracked in currentPlayBgmAs. A second instance destroys its own GameObject in
 * Awake, so Instance stays the first one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using AlsaVo;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public static AudioManager Instance { get { return instance; } }

    [SerializeField]
    AudioClip[] bgmClips;
    [SerializeField]
    AudioClip[] sfxClips;

    Dictionary<int, List<AudioSource>> audioAssDic = new Dictionary<int, List<AudioSource>>();

    [SerializeField]
    private float bgmVolume = 0.2f;
    [SerializeField]
    private float sfxVolume = 0.75f;

    AudioSource currentPlayBgmAs;

    public bool isAllLoad = false;



    const int indexOfBgmAss = 0;
    const int indexOfSfxAss = 1;

    const string asname = "audioSource_{0}";

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;

        InitAudioSources();

        isAllLoad = true;
    }

    private void Start()
    {
        PlayBgmByIndex(0);
    }

    private void InitAudioSources()
    {
        var count = bgmClips.Length;
        for (int i = 0; i < count; i++)
        {
            // Unity treats a lower priority number as more important, so 129 makes BGM slightly
            // less important than SFX at 128.
            CreateAudioSource(i, bgmClips[i], bgmVolume, 129, true, false);
        }

        count = sfxClips.Length;
        for (int i = 0; i < count; i++)
        {
            CreateAudioSource(i, sfxClips[i], sfxVolume, 128, false, false);
        }
    }

    private void CreateAudioSource(int index, AudioClip audioClip, float volume, int priority, bool isLoop, bool isPlayOnAwake)
    {
        // The names only carry the index, so a BGM clip and an SFX clip at the same index get the
        // same name.
        var objAs = new GameObject(string.Format(asname, index));
        objAs.transform.SetParent(this.transform);
        var audioSource = objAs.AddComponent<AudioSource>();

        audioSource.volume = volume;
        audioSource.priority = priority;
        audioSource.loop = isLoop;
        audioSource.playOnAwake = isPlayOnAwake;

        audioSource.clip = audioClip;

        // The group key comes from the loop flag, not from which array the clip came from. Every
        // BGM clip is created looping and every SFX clip is not.
        var key = isLoop ? indexOfBgmAss : indexOfSfxAss;

        AddAudioSource(key, audioSource);
    }

    private void AddAudioSource(int key, AudioSource audioSource)
    {
        // The first source for a key creates its list. Later sources are added only if they are
        // not already in that list.
        if (!audioAssDic.ContainsKey(key))
        {
            audioAssDic.Add(key, new List<AudioSource>());
            audioAssDic[key].Add(audioSource);
            return;
        }
        
        if (audioAssDic[key].Contains(audioSource) == false)
        {
            audioAssDic[key].Add(audioSource);
        }
    }

    private AudioSource GetAudioSource(int key, int index)
    {
        AudioSource resultAS = null;
        // An unknown key or an index at or past the list count returns null, and the play methods
        // then do nothing.
        if (audioAssDic.ContainsKey(key) && audioAssDic[key].Count > index)
        {
            resultAS = audioAssDic[key][index];
        }

        return resultAS;
    }

    public void PlayBgmByIndex(int index)
    {
        var playAudioSource = GetAudioSource(indexOfBgmAss, index);
        if (playAudioSource == null)
        {
            return;
        }

        // The previous BGM is stopped before the new one starts. Replaying the same index stops
        // and restarts that source.
        if (currentPlayBgmAs != null)
        {
            currentPlayBgmAs.Stop();
        }

        playAudioSource.Play();
        currentPlayBgmAs = playAudioSource;
    }

    public void PlaySfxByIndex(int index)
    {
        var playAudioSource = GetAudioSource(indexOfSfxAss, index);
        if (playAudioSource == null)
        {
            return;
        }

        // Each SFX index has a single source, so playing it again while it sounds restarts the
        // clip instead of layering a second copy.
        playAudioSource.Play();
    }

    public void SetMuteWithKey(int bgmKeyIsZero, bool isMute)
    {
        // The key must already be in the dictionary, because the indexer throws
        // KeyNotFoundException when it is missing. Key 0 mutes BGM and key 1 mutes SFX.
        var asList = audioAssDic[bgmKeyIsZero];

        for (int i = 0; i < asList.Count; i++)
        {
            asList[i].mute = isMute;
        }
    }
}
