/*
 * Plays the game's audio from one component that persists across scenes. Background music is a
 * randomly chosen clip, and each sound effect plays on a fresh copy of a template source, so
 * effects can overlap. Other code reaches it through the static accessor set in Awake, so calls
 * made before Awake get null.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    private static AudioCtrl instance;
    public static AudioCtrl GetInstance() => instance;

    private void Awake()
    {
        // Any later AudioCtrl that awakens replaces this reference.
        instance = this;
    }

    public AudioClip[] bgmArray;

    public AudioClip appleLevelup;//苹果升级
    public AudioClip pickupWater;//拾取水滴
    public AudioClip sellApple;//交付订单
    public AudioClip merge;//合成

    public AudioClip reward; //奖励
    public AudioClip win; //通关

    public AudioSource bgmAS; //播放器
    public AudioSource effectsAS;//播放器
    public AudioSource onClickAS;//播放器

    void Start()
    {
        // Keeps this object alive across scene loads so the music continues.
        DontDestroyOnLoad(this);
        PlayBGMAudio();
    }

    // 播放背景音乐
    public void PlayBGMAudio()
    {
        // Returns early when there are no clips, or when a track is already playing, so repeated
        // calls never restart the current track.
        if (bgmArray.Length == 0 || bgmAS.isPlaying)
            return;

        // The integer Random.Range excludes its upper bound: with 3 clips it picks index 0, 1 or
        // 2.
        bgmAS.clip = bgmArray[Random.Range(0, bgmArray.Length)];
        bgmAS.Play();
    }

    public void PlayClickAudio()
    {
        // Replays the source's preassigned clip, so a quick second click restarts it instead of
        // overlapping.
        onClickAS.Play();
    }

    public void PlayMergeAudio()
    {
        if (merge == null)
            return;

        // Clones effectsAS as a child, so each effect gets its own source and the template itself
        // never plays.
        var newAudioSource = Instantiate(effectsAS, transform);
        newAudioSource.clip = merge;
        newAudioSource.Play();
        // Removes the clone once the clip has run, for example 1.5 seconds after it starts for a
        // 1.5-second clip.
        Destroy(newAudioSource.gameObject, newAudioSource.clip.length);
    }

    public void PlayAppleLevelupAudio()
    {
        if (appleLevelup == null)
            return;

        var newAudioSource = Instantiate(effectsAS, transform);
        newAudioSource.clip = appleLevelup;
        newAudioSource.Play();
        Destroy(newAudioSource.gameObject, newAudioSource.clip.length);
    }

    public void PlayPickupWaterAudio()
    {
        if (pickupWater == null)
            return;

        var newAudioSource = Instantiate(effectsAS, transform);
        newAudioSource.clip = pickupWater;
        newAudioSource.Play();
        Destroy(newAudioSource.gameObject, newAudioSource.clip.length);
    }

    public void PlaySellAppleAudio()
    {
        if (sellApple == null)
            return;

        var newAudioSource = Instantiate(effectsAS, transform);
        newAudioSource.clip = sellApple;
        newAudioSource.Play();
        Destroy(newAudioSource.gameObject, newAudioSource.clip.length);
    }

    public void PlayRewardAudio()
    {
        if (reward == null)
            return;

        var newAudioSource = Instantiate(effectsAS, transform);
        newAudioSource.clip = reward;
        newAudioSource.Play();
        Destroy(newAudioSource.gameObject, newAudioSource.clip.length);
    }

    public void PlayWinAudio()
    {
        if (win == null)
            return;

        var newAudioSource = Instantiate(effectsAS, transform);
        newAudioSource.clip = win;
        newAudioSource.Play();
        Destroy(newAudioSource.gameObject, newAudioSource.clip.length);
    }
}
