/*
 * Plays, pauses, stops and fades the game's sound effects and background tracks, using one
 * AudioSource per Sound value, all attached to this component's GameObject. Awake publishes the
 * instance as a static singleton. Start then creates every source, assigns its inspector clip and
 * marks the ambient and background tracks as looping, so playback calls made before Start find no
 * source and do nothing. Every public call goes through GetAudioSource, which maps an enum value
 * to its source or to null. Both PlaySound overloads first consult LocalUserAccount's OpenMusic or
 * OpenSound flag, and the timed overload and the fade-out run as coroutines on this component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Identifies each playable sound. Every value is matched by a clip field, a source field, a
/// creation step in Start and a case in GetAudioSource, so a new value needs all four. It also
/// needs a case in the PlaySound switches if it should obey the user's audio flags.
/// </summary>
public enum Sound
{
    NormalClick,
    SpinClick,
    SmallWin,
    NormalWin,
    BigWin,
    HugeWin,
    WheelMoving,
    SpinStop,
    CoinFly,
    CoinIncrease,
    BigHugeWinBgm,
    BigHugeWinCoinsFall,
    HugeWinFireworks,
    PuppyBark,
    KingAttack,
    UnderSea,
    SelectBackground,

    Level1FeatherDuster,
    Level2Coin,
    Level3PuppyGrowls,
    Level47KingGulp,
    Level5LobsterAttack,
    Level6PirateBoo,
    Level9DogGrowls,
    Level10CleanPoster,

    StrikeBackBigDog,
    StrikeBackKetchup,
    StrikeBackWaterBucket,

    Level1SpinClick,
    Level2SpinClick,
    Level3SpinClick,
    Level4SpinClick,
    Level5SpinClick,
    Level6SpinClick,
    Level7SpinClick,
    Level8SpinClick,
    Level9SpinClick,
    Level10SpinClick,

    Level1Background,
    Level2Background,
    Level3Background,
    Level4Background,
    Level5Background,
    Level6Background,
    Level7Background,
    Level8Background,
    Level9Background,
    Level10Background,
    LevelUpStart,
    LevelUpEnd
}

/// <summary>
/// Meant to exist once per scene: Awake overwrites Instance, so a second SoundManager replaces the
/// first as the one callers reach.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Clips are assigned in the inspector and copied onto their sources once in Start, so changing
    /// one of these fields afterwards does not change what plays.
    /// </summary>
    public AudioClip NormalClick;
    public AudioClip SpinClick;
    public AudioClip SmallWin;
    public AudioClip NormalWin;
    public AudioClip BigWin;
    public AudioClip HugeWin;
    public AudioClip WheelMoving;
    public AudioClip SpinStop;
    public AudioClip CoinFly;
    public AudioClip CoinIncrease;
    public AudioClip BigHugeWinBgm;
    public AudioClip BigHugeWinCoinsFall;
    public AudioClip HugeWinFireworks;
    public AudioClip PuppyBark;
    public AudioClip KingAttack;
    public AudioClip UnderSea;
    public AudioClip SelectBackground;

    public AudioClip Level1FeatherDuster;
    public AudioClip Level2Coin;
    public AudioClip Level3PuppyGrowls;
    public AudioClip Level47KingGulp;
    public AudioClip Level5LobsterAttack;
    public AudioClip Level6PirateBoo;
    public AudioClip Level9DogGrowls;
    public AudioClip Level10CleanPoster;

    public AudioClip StrikeBackBigDog;
    public AudioClip StrikeBackKetchup;
    public AudioClip StrikeBackWaterBucket;

    public AudioClip Level1SpinClick;
    public AudioClip Level2SpinClick;
    public AudioClip Level3SpinClick;
    public AudioClip Level4SpinClick;
    public AudioClip Level5SpinClick;
    public AudioClip Level6SpinClick;
    public AudioClip Level7SpinClick;
    public AudioClip Level8SpinClick;
    public AudioClip Level9SpinClick;
    public AudioClip Level10SpinClick;

    public AudioClip Level1Background;
    public AudioClip Level2Background;
    public AudioClip Level3Background;
    public AudioClip Level4Background;
    public AudioClip Level5Background;
    public AudioClip Level6Background;
    public AudioClip Level7Background;
    public AudioClip Level8Background;
    public AudioClip Level9Background;
    public AudioClip Level10Background;
    public AudioClip LevelUpStart;
    public AudioClip LevelUpEnd;

    /// <summary>
    /// One source per sound, so different sounds can overlap, while repeats of the same sound are
    /// held back by the isPlaying checks in the play methods. All of these stay null until Start
    /// runs.
    /// </summary>
    private AudioSource normalClickAudioSource;
    private AudioSource spinClickAudioSource;
    private AudioSource smallWinAudioSource;
    private AudioSource normalWinAudioSource;
    private AudioSource bigWinAudioSource;
    private AudioSource hugeWinAudioSource;
    private AudioSource wheelMovingAudioSource;
    private AudioSource spinStopAudioSource;
    private AudioSource coinFlyAudioSource;
    private AudioSource coinIncreaseAudioSource;
    private AudioSource bigHugeWinBgmAudioSource;
    private AudioSource bigHugeWinCoinsFallAudioSource;
    private AudioSource hugeWinFireworksAudioSource;
    private AudioSource puppyBarkAudioSource;
    private AudioSource kingAttackAudioSource;
    private AudioSource underSeaAudioSource;
    private AudioSource selectBackgroundSource;
    private AudioSource Level1FeatherDusterSource;
    private AudioSource Level2CoinSource;
    private AudioSource Level3PuppyGrowlsSource;
    private AudioSource Level47KingGulpSource;
    private AudioSource Level5LobsterAttackSource;
    private AudioSource Level6PirateBooSource;
    private AudioSource Level9DogGrowlsSource;
    private AudioSource Level10CleanPosterSource;
    private AudioSource StrikeBackBigDogSource;
    private AudioSource StrikeBackKetchupSource;
    private AudioSource StrikeBackWaterBucketSource;

    private AudioSource Level1SpinClickSource;
    private AudioSource Level2SpinClickSource;
    private AudioSource Level3SpinClickSource;
    private AudioSource Level4SpinClickSource;
    private AudioSource Level5SpinClickSource;
    private AudioSource Level6SpinClickSource;
    private AudioSource Level7SpinClickSource;
    private AudioSource Level8SpinClickSource;
    private AudioSource Level9SpinClickSource;
    private AudioSource Level10SpinClickSource;

    private AudioSource Level1BackgroundSource;
    private AudioSource Level2BackgroundSource;
    private AudioSource Level3BackgroundSource;
    private AudioSource Level4BackgroundSource;
    private AudioSource Level5BackgroundSource;
    private AudioSource Level6BackgroundSource;
    private AudioSource Level7BackgroundSource;
    private AudioSource Level8BackgroundSource;
    private AudioSource Level9BackgroundSource;
    private AudioSource Level10BackgroundSource;
    private AudioSource LevelUpStartSource;
    private AudioSource LevelUpEndSource;

    public int CurrentIndex = 0;

    /// <summary>
    /// Set in Awake, so other scripts' Start methods in the same scene load can already reach it,
    /// though the sources themselves do not exist until this component's Start has run.
    /// </summary>
    public static SoundManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Until this has run, GetAudioSource yields null and every play, pause and stop call silently
    /// does nothing.
    /// </summary>
    private void Start()
    {
        // UnderSea loops, but PlaySound lists it with the effects, so OpenMusic rather than
        // OpenSound decides whether it starts. A looping source repeats until StopSound,
        // PauseSound or a fade ends it, while a non-looping source plays its clip once.
        underSeaAudioSource = gameObject.AddComponent<AudioSource>();
        underSeaAudioSource.clip = UnderSea;
        underSeaAudioSource.loop = true;

        normalClickAudioSource = gameObject.AddComponent<AudioSource>();
        normalClickAudioSource.clip = NormalClick;

        spinClickAudioSource = gameObject.AddComponent<AudioSource>();
        spinClickAudioSource.clip = SpinClick;

        smallWinAudioSource = gameObject.AddComponent<AudioSource>();
        smallWinAudioSource.clip = SmallWin;

        normalWinAudioSource = gameObject.AddComponent<AudioSource>();
        normalWinAudioSource.clip = NormalWin;

        bigWinAudioSource = gameObject.AddComponent<AudioSource>();
        bigWinAudioSource.clip = BigWin;

        hugeWinAudioSource = gameObject.AddComponent<AudioSource>();
        hugeWinAudioSource.clip = HugeWin;

        wheelMovingAudioSource = gameObject.AddComponent<AudioSource>();
        wheelMovingAudioSource.clip = WheelMoving;
        wheelMovingAudioSource.loop = true;

        spinStopAudioSource = gameObject.AddComponent<AudioSource>();
        spinStopAudioSource.clip = SpinStop;

        coinFlyAudioSource = gameObject.AddComponent<AudioSource>();
        coinFlyAudioSource.clip = CoinFly;

        coinIncreaseAudioSource = gameObject.AddComponent<AudioSource>();
        coinIncreaseAudioSource.clip = CoinIncrease;

        bigHugeWinBgmAudioSource = gameObject.AddComponent<AudioSource>();
        bigHugeWinBgmAudioSource.clip = BigHugeWinBgm;

        bigHugeWinCoinsFallAudioSource = gameObject.AddComponent<AudioSource>();
        bigHugeWinCoinsFallAudioSource.clip = BigHugeWinCoinsFall;

        hugeWinFireworksAudioSource = gameObject.AddComponent<AudioSource>();
        hugeWinFireworksAudioSource.clip = HugeWinFireworks;
        hugeWinFireworksAudioSource.loop = true;

        puppyBarkAudioSource = gameObject.AddComponent<AudioSource>();
        puppyBarkAudioSource.clip = PuppyBark;

        kingAttackAudioSource = gameObject.AddComponent<AudioSource>();
        kingAttackAudioSource.clip = KingAttack;

        selectBackgroundSource = gameObject.AddComponent<AudioSource>();
        selectBackgroundSource.clip = SelectBackground;
        // SelectBackground loops like the level backgrounds, but unlike them it is gated by
        // OpenMusic in both PlaySound overloads.
        selectBackgroundSource.loop = true;

        Level1FeatherDusterSource = gameObject.AddComponent<AudioSource>();
        Level1FeatherDusterSource.clip = Level1FeatherDuster;

        Level2CoinSource = gameObject.AddComponent<AudioSource>();
        Level2CoinSource.clip = Level2Coin;

        Level3PuppyGrowlsSource = gameObject.AddComponent<AudioSource>();
        Level3PuppyGrowlsSource.clip = Level3PuppyGrowls;

        Level47KingGulpSource = gameObject.AddComponent<AudioSource>();
        Level47KingGulpSource.clip = Level47KingGulp;

        Level5LobsterAttackSource = gameObject.AddComponent<AudioSource>();
        Level5LobsterAttackSource.clip = Level5LobsterAttack;

        Level6PirateBooSource = gameObject.AddComponent<AudioSource>();
        Level6PirateBooSource.clip = Level6PirateBoo;

        Level9DogGrowlsSource = gameObject.AddComponent<AudioSource>();
        Level9DogGrowlsSource.clip = Level9DogGrowls;

        Level10CleanPosterSource = gameObject.AddComponent<AudioSource>();
        Level10CleanPosterSource.clip = Level10CleanPoster;

        StrikeBackKetchupSource = gameObject.AddComponent<AudioSource>();
        StrikeBackKetchupSource.clip = StrikeBackKetchup;

        StrikeBackWaterBucketSource = gameObject.AddComponent<AudioSource>();
        StrikeBackWaterBucketSource.clip = StrikeBackWaterBucket;

        StrikeBackBigDogSource = gameObject.AddComponent<AudioSource>();
        StrikeBackBigDogSource.clip = StrikeBackBigDog;

        //background sound
        Level1BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level1BackgroundSource.clip = Level1Background;
        // Every level background loops, so a timed background play keeps sounding after its wait
        // ends.
        Level1BackgroundSource.loop = true;
        Level2BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level2BackgroundSource.clip = Level2Background;
        Level2BackgroundSource.loop = true;
        Level3BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level3BackgroundSource.clip = Level3Background;
        Level3BackgroundSource.loop = true;
        Level4BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level4BackgroundSource.clip = Level4Background;
        Level4BackgroundSource.loop = true;
        Level5BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level5BackgroundSource.clip = Level5Background;
        Level5BackgroundSource.loop = true;
        Level6BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level6BackgroundSource.clip = Level6Background;
        Level6BackgroundSource.loop = true;
        Level7BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level7BackgroundSource.clip = Level7Background;
        Level7BackgroundSource.loop = true;
        Level8BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level8BackgroundSource.clip = Level8Background;
        Level8BackgroundSource.loop = true;
        Level9BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level9BackgroundSource.clip = Level9Background;
        Level9BackgroundSource.loop = true;
        Level10BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level10BackgroundSource.clip = Level10Background;
        Level10BackgroundSource.loop = true;

        //spin click sound
        Level1SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level1SpinClickSource.clip = Level1SpinClick;

        Level1SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level1SpinClickSource.clip = Level1SpinClick;

        Level2SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level2SpinClickSource.clip = Level2SpinClick;

        Level3SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level3SpinClickSource.clip = Level3SpinClick;

        Level4SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level4SpinClickSource.clip = Level4SpinClick;

        Level5SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level5SpinClickSource.clip = Level5SpinClick;

        Level6SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level6SpinClickSource.clip = Level6SpinClick;

        Level7SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level7SpinClickSource.clip = Level7SpinClick;

        Level8SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level8SpinClickSource.clip = Level8SpinClick;

        Level9SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level9SpinClickSource.clip = Level9SpinClick;

        Level9SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level9SpinClickSource.clip = Level9SpinClick;

        Level10SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level10SpinClickSource.clip = Level10SpinClick;

        // The level-up sounds play once and are gated by OpenMusic like the other effects in
        // PlaySound.
        LevelUpStartSource = gameObject.AddComponent<AudioSource>();
        LevelUpStartSource.clip = LevelUpStart;
        LevelUpEndSource = gameObject.AddComponent<AudioSource>();
        LevelUpEndSource.clip = LevelUpEnd;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Maps a Sound to the source built for it in Start. It returns null for an unlisted value or
    /// before Start, and every caller either checks for null or passes the value to a coroutine
    /// that does.
    /// </summary>
    private AudioSource GetAudioSource(Sound sound)
    {
        AudioSource audioSource = null;

        switch (sound)
        {
            case Sound.NormalClick:
                audioSource = normalClickAudioSource;
                break;
            case Sound.SpinClick:
                audioSource = spinClickAudioSource;
                break;
            case Sound.SmallWin:
                audioSource = smallWinAudioSource;
                break;
            case Sound.NormalWin:
                audioSource = normalWinAudioSource;
                break;
            case Sound.BigWin:
                audioSource = bigWinAudioSource;
                break;
            case Sound.HugeWin:
                audioSource = hugeWinAudioSource;
                break;
            case Sound.WheelMoving:
                audioSource = wheelMovingAudioSource;
                break;
            case Sound.SpinStop:
                audioSource = spinStopAudioSource;
                break;
            case Sound.CoinFly:
                audioSource = coinFlyAudioSource;
                break;
            case Sound.CoinIncrease:
                audioSource = coinIncreaseAudioSource;
                break;
            case Sound.BigHugeWinBgm:
                audioSource = bigHugeWinBgmAudioSource;
                break;
            case Sound.BigHugeWinCoinsFall:
                audioSource = bigHugeWinCoinsFallAudioSource;
                break;
            case Sound.HugeWinFireworks:
                audioSource = hugeWinFireworksAudioSource;
                break;
            case Sound.PuppyBark:
                audioSource = puppyBarkAudioSource;
                break;
            case Sound.KingAttack:
                audioSource = kingAttackAudioSource;
                break;
            case Sound.UnderSea:
                audioSource = underSeaAudioSource;
                break;
            case Sound.SelectBackground:
                audioSource = selectBackgroundSource;
                break;
            case Sound.Level1FeatherDuster:
                audioSource = Level1FeatherDusterSource;
                break;
            case Sound.Level2Coin:
                audioSource = Level2CoinSource;
                break;
            case Sound.Level3PuppyGrowls:
                audioSource = Level3PuppyGrowlsSource;
                break;
            case Sound.Level47KingGulp:
                audioSource = Level47KingGulpSource;
                break;
            case Sound.Level5LobsterAttack:
                audioSource = Level5LobsterAttackSource;
                break;
            case Sound.Level6PirateBoo:
                audioSource = Level6PirateBooSource;
                break;
            case Sound.Level9DogGrowls:
                audioSource = Level9DogGrowlsSource;
                break;
            case Sound.Level10CleanPoster:
                audioSource = Level10CleanPosterSource;
                break;
            case Sound.StrikeBackBigDog:
                audioSource = StrikeBackBigDogSource;
                break;
            case Sound.StrikeBackKetchup:
                audioSource = StrikeBackKetchupSource;
                break;
            case Sound.StrikeBackWaterBucket:
                audioSource = StrikeBackWaterBucketSource;
                break;
            case Sound.Level1SpinClick:
                audioSource = Level1SpinClickSource;
                break;
            case Sound.Level2SpinClick:
                audioSource = Level2SpinClickSource;
                break;
            case Sound.Level3SpinClick:
                audioSource = Level3SpinClickSource;
                break;
            case Sound.Level4SpinClick:
                audioSource = Level4SpinClickSource;
                break;
            case Sound.Level5SpinClick:
                audioSource = Level5SpinClickSource;
                break;
            case Sound.Level6SpinClick:
                audioSource = Level6SpinClickSource;
                break;
            case Sound.Level7SpinClick:
                audioSource = Level7SpinClickSource;
                break;
            case Sound.Level8SpinClick:
                audioSource = Level8SpinClickSource;
                break;
            case Sound.Level9SpinClick:
                audioSource = Level9SpinClickSource;
                break;
            case Sound.Level10SpinClick:
                audioSource = Level10SpinClickSource;
                break;
            case Sound.Level1Background:
                audioSource = Level1BackgroundSource;
                break;
            case Sound.Level2Background:
                audioSource = Level2BackgroundSource;
                break;
            case Sound.Level3Background:
                audioSource = Level3BackgroundSource;
                break;
            case Sound.Level4Background:
                audioSource = Level4BackgroundSource;
                break;
            case Sound.Level5Background:
                audioSource = Level5BackgroundSource;
                break;
            case Sound.Level6Background:
                audioSource = Level6BackgroundSource;
                break;
            case Sound.Level7Background:
                audioSource = Level7BackgroundSource;
                break;
            case Sound.Level8Background:
                audioSource = Level8BackgroundSource;
                break;
            case Sound.Level9Background:
                audioSource = Level9BackgroundSource;
                break;
            case Sound.Level10Background:
                audioSource = Level10BackgroundSource;
                break;
            case Sound.LevelUpStart:
                audioSource = LevelUpStartSource;
                break;
            case Sound.LevelUpEnd:
                audioSource = LevelUpEndSource;
                break;
            // A value with no case, such as an integer cast to Sound outside the enum, falls
            // through here and yields null.
            default:
                break;
        }

        return audioSource;
    }

    /// <summary>
    /// Starts a sound unless it is already playing, or restarts it when force is true. It returns
    /// the source, or null when the sound is gated off or unavailable, so callers can adjust or
    /// stop it. Example: calling it with SmallWin twice in quick succession plays the sound once,
    /// while passing force true on the second call rewinds it to the start.
    /// </summary>
    public AudioSource PlaySound(Sound sound, bool force = false)
    {
        // Effects listed here return null without playing when OpenMusic is off. The ten level
        // backgrounds have no case in this overload, so they play regardless of either flag.
        switch (sound)
        {
            case Sound.NormalClick:
            case Sound.SpinClick:
            case Sound.SmallWin:
            case Sound.NormalWin:
            case Sound.BigWin:
            case Sound.HugeWin:
            case Sound.WheelMoving:
            case Sound.SpinStop:
            case Sound.CoinFly:
            case Sound.CoinIncrease:
            case Sound.BigHugeWinBgm:
            case Sound.BigHugeWinCoinsFall:
            case Sound.HugeWinFireworks:
            case Sound.PuppyBark:
            case Sound.KingAttack:
            case Sound.UnderSea:
            case Sound.SelectBackground:

            case Sound.Level1FeatherDuster:
            case Sound.Level2Coin:
            case Sound.Level3PuppyGrowls:
            case Sound.Level47KingGulp:
            case Sound.Level5LobsterAttack:
            case Sound.Level6PirateBoo:
            case Sound.Level9DogGrowls:
            case Sound.Level10CleanPoster:

            case Sound.StrikeBackBigDog:
            case Sound.StrikeBackKetchup:
            case Sound.StrikeBackWaterBucket:

            case Sound.Level1SpinClick:
            case Sound.Level2SpinClick:
            case Sound.Level3SpinClick:
            case Sound.Level4SpinClick:
            case Sound.Level5SpinClick:
            case Sound.Level6SpinClick:
            case Sound.Level7SpinClick:
            case Sound.Level8SpinClick:
            case Sound.Level9SpinClick:
            case Sound.Level10SpinClick:

            case Sound.LevelUpStart:
            case Sound.LevelUpEnd:
                // LocalUserAccount.GetInstance() is read on every call, so toggling OpenMusic
                // affects the next play but does not stop sounds already playing.
                if (!LocalUserAccount.GetInstance().OpenMusic) return null;
                break;
        }

        AudioSource audioSource = GetAudioSource(sound);

        if (audioSource != null)
        {
            // With force false, a source that is already playing is left untouched, including its
            // volume.
            if (force || !audioSource.isPlaying)
            {
                if (sound == Sound.SpinStop)
                {
                    // SpinStop uses PlayOneShot, which layers a new copy of the clip over any
                    // still sounding instead of rewinding the source, so with force true rapid
                    // stops overlap.
                    audioSource.PlayOneShot(audioSource.clip);
                }
                else
                {
                    audioSource.Play();
                }

                // Volume is applied after playback starts and on every start, so a source lowered
                // by StopContinous or changed elsewhere is put back to its table value here.
                audioSource.volume = SetSoundVolume(sound);
            }
        }

        // Returned even when nothing was started because the sound was already playing, so a
        // non-null result does not mean playback began.
        return audioSource;
    }

    /// <summary>
    /// Despite its name, this only returns the volume for a sound and touches no source. It gives
    /// 0.6 for the level-2 spin click and background, 0.6 for the level-6 background only while
    /// SceneManager.TargetScene is named BoxesGame, and 1 otherwise. Only the first PlaySound
    /// overload uses it.
    /// </summary>
    private float SetSoundVolume(Sound sound)
    {
        float soundvolum = 1f;

        switch (sound)
        {
            case Sound.Level2SpinClick:
            case Sound.Level2Background:
                soundvolum = 0.6f;
                break;
            case Sound.Level6Background:
                // Example: Level6Background started while TargetScene.SceneName is BoxesGame gets
                // 0.6, and in any other scene it gets 1. The string comparison is case-sensitive.
                if (SceneManager.TargetScene.SceneName.Equals("BoxesGame"))
                {
                    soundvolum = 0.6f;
                }
                else
                {
                    soundvolum = 1f;
                }
                break;
            default:
                soundvolum = 1f;
                break;
        }

        return soundvolum;
    }

    /// <summary>
    /// Plays a sound for a limited time. Effects are stopped after playTime seconds, while level
    /// backgrounds are only started and keep looping. The source is returned at once, before the
    /// wait ends, and this overload has no force option and applies no volume from SetSoundVolume.
    /// </summary>
    public AudioSource PlaySound(Sound sound, float playTime)
    {
        bool background = false;
        switch (sound)
        {
            case Sound.NormalClick:
            case Sound.SpinClick:
            case Sound.SmallWin:
            case Sound.NormalWin:
            case Sound.BigWin:
            case Sound.HugeWin:
            case Sound.WheelMoving:
            case Sound.SpinStop:
            case Sound.CoinFly:
            case Sound.CoinIncrease:
            case Sound.BigHugeWinBgm:
            case Sound.BigHugeWinCoinsFall:
            case Sound.HugeWinFireworks:
            case Sound.PuppyBark:
            case Sound.KingAttack:
            case Sound.UnderSea:
            case Sound.SelectBackground:

            case Sound.Level1FeatherDuster:
            case Sound.Level2Coin:
            case Sound.Level3PuppyGrowls:
            case Sound.Level47KingGulp:
            case Sound.Level5LobsterAttack:
            case Sound.Level6PirateBoo:
            case Sound.Level9DogGrowls:
            case Sound.Level10CleanPoster:

            case Sound.StrikeBackBigDog:
            case Sound.StrikeBackKetchup:
            case Sound.StrikeBackWaterBucket:

            case Sound.Level1SpinClick:
            case Sound.Level2SpinClick:
            case Sound.Level3SpinClick:
            case Sound.Level4SpinClick:
            case Sound.Level5SpinClick:
            case Sound.Level6SpinClick:
            case Sound.Level7SpinClick:
            case Sound.Level8SpinClick:
            case Sound.Level9SpinClick:
            case Sound.Level10SpinClick:

            case Sound.LevelUpStart:
            case Sound.LevelUpEnd:
                // As in the other overload, effects return null when OpenMusic is off.
                if (!LocalUserAccount.GetInstance().OpenMusic) return null;
                break;
            case Sound.Level1Background:
            case Sound.Level2Background:
            case Sound.Level3Background:
            case Sound.Level4Background:
            case Sound.Level5Background:
            case Sound.Level6Background:
            case Sound.Level7Background:
            case Sound.Level8Background:
            case Sound.Level9Background:
            case Sound.Level10Background:
                background = true;
                // Level backgrounds are flagged as background and gated by OpenSound instead.
                // Turning OpenSound off blocks new starts but does not stop a track already
                // looping, which needs StopSound or a fade.
                if (!LocalUserAccount.GetInstance().OpenSound) return null;
                break;
        }

        // May be null here. Both coroutines check for it, so an unavailable source just ends the
        // coroutine.
        AudioSource audioSource = GetAudioSource(sound);

        // StartCoroutine runs the chosen coroutine up to its first yield before returning, so Play
        // has already been called by the time this method returns.
        if (background)
            StartCoroutine(PlayBackgroundSoundEnumerator(audioSource, playTime));
        else
            StartCoroutine(PlaySoundEnumerator(audioSource, playTime));

        return audioSource;
    }

    /// <summary>
    /// Starts a background only if it is not already playing, then waits. Unlike
    /// PlaySoundEnumerator nothing follows the wait, so the looping track keeps playing until it is
    /// stopped elsewhere.
    /// </summary>
    private IEnumerator PlayBackgroundSoundEnumerator(AudioSource audioSource, float playTime)
    {
        if (audioSource != null && !audioSource.isPlaying)
        {
            audioSource.Play();

            yield return new WaitForSeconds(playTime);
        }
    }

    /// <summary>
    /// Plays an effect for playTime seconds and then stops it. If the source was already playing,
    /// the coroutine returns at once, so it neither restarts nor later stops that earlier playback.
    /// </summary>
    private IEnumerator PlaySoundEnumerator(AudioSource audioSource, float playTime)
    {
        if (audioSource != null && !audioSource.isPlaying)
        {
            audioSource.Play();

            // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the stop is postponed
            // until time runs again.
            yield return new WaitForSeconds(playTime);

            // This Stop also cuts any playback started meanwhile by PlaySound with force, since
            // both share the one source for this sound.
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Pauses the sound's source and returns it, or returns null when no source exists. isPlaying
    /// then reads false, so either PlaySound overload will call Play on it again.
    /// </summary>
    public AudioSource PauseSound(Sound sound)
    {
        AudioSource audioSource = GetAudioSource(sound);

        if (audioSource != null)
        {
            audioSource.Pause();
        }

        return audioSource;
    }

    /// <summary>
    /// Stops immediately and returns the source, or null when no source exists. The volume is left
    /// as it was.
    /// </summary>
    public AudioSource StopSound(Sound sound)
    {
        AudioSource audioSource = GetAudioSource(sound);

        if (audioSource != null)
        {
            audioSource.Stop();
        }

        return audioSource;
    }

    /// <summary>
    /// Fades a sound out over several frames instead of cutting it. The source is returned at once
    /// while the fade runs as a coroutine on this component.
    /// </summary>
    public AudioSource StopSoundContinous(Sound sound, float delayVelocity)
    {
        AudioSource audioSource = GetAudioSource(sound);

        StartCoroutine(StopContinous(audioSource, delayVelocity));

        return audioSource;
    }

    /// <summary>
    /// Each frame moves the volume delayVelocity of the way toward zero, and once it is at or below
    /// 0.05 the source stops and its volume resets to 1. Example: from volume 1 with delayVelocity
    /// 0.1, the volume goes 0.9, 0.81, 0.729 and so on, dropping below 0.05 on the 29th step, about
    /// 29 frames. A null source skips the fade entirely.
    /// </summary>
    private IEnumerator StopContinous(AudioSource audioSource, float delayVelocity)
    {
        if (audioSource != null)
        {
            while (true)
            {
                // Mathf.Lerp clamps delayVelocity to 0..1, so a value of 1 or more reaches zero in
                // the first step. At 0 or less the volume never drops, and the loop ends only if
                // the volume already sits at or below 0.05.
                float volume = Mathf.Lerp(audioSource.volume, 0, delayVelocity);

                audioSource.volume = volume;

                // The first step and check happen before any yield, so an already quiet source
                // stops during the StopSoundContinous call itself.
                if (audioSource.volume <= 0.05f)
                {
                    break;
                }

                yield return null;
            }

            audioSource.Stop();

            // The reset to 1 ignores SetSoundVolume's table, but the next PlaySound call without
            // playTime applies the table value again.
            audioSource.volume = 1;
        }

        StopCoroutine("StopContinous");
    }
}
