using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Frame tables for the king and puppy clips that AnimationManager plays, one frame per
/// 1/AnimationManager.FPS seconds. The game meant to read them from a spreadsheet that is not part
/// of the project, so they are built here from what AnimationManager needs:
/// - sprite names are "Prefix_NN" and live in the atlas AnimationManager.GetAtlasName gives the
///   clip (idle king frames "King_01".."King_40": PlayGameWinAnimation reads the number after the
///   five-character prefix);
/// - words pause the king until the bubble closes; symbol words name the animated symbol;
/// - actions start the level effects, the king's runs and the effect sounds.
/// A clip with no table (null) ends at once. Every call builds fresh frames, because a Frame
/// counts its own ticks.
/// </summary>
public class FramesInfo
{
    private const int IdleFrameCount = 40;

    /// <summary>
    /// The puppy barks on this idle frame (Constants.PuppyBarkSpriteName).
    /// </summary>
    private const int PuppyBarkFrame = 21;

    private readonly AnimationManager mAnimationManager;

    private int mKingRandomRunOrientation;
    private int mGameWinAnimationIndex = 1;

    public FramesInfo(AnimationManager animationManager)
    {
        mAnimationManager = animationManager;
    }

    /// <summary>
    /// 0 runs right, 1 runs left; picks the frame set of the next KingRandomRun.
    /// </summary>
    public void SetKingRandomRunOrientation(int orientation)
    {
        mKingRandomRunOrientation = orientation;
    }

    /// <summary>
    /// The win variant chosen when the GameWin frames were built. It stays the same for the whole
    /// clip, because AnimationManager rebuilds the atlas name (e.g. "BigWin3") from it every frame.
    /// </summary>
    public int GetGameWinAnimationIndex()
    {
        return mGameWinAnimationIndex;
    }

    public Frame[] GetKingFramesInfo(AnimClip animationClip)
    {
        switch (animationClip)
        {
            case AnimClip.LevelGreeting:
                int level = LevelManager.Instance.CurrentLevel.Index;
                return Frames("Greeting_", 40, Mark(20, string.Format("Welcome to {0}! Let's see if you can beat my casino.", Global.EpisodeName[level - 1])));

            case AnimClip.KingPuppyIdle:
                return Frames("King_", IdleFrameCount);

            case AnimClip.GameWin:
                return GameWinFrames(SpinResult.Instance.WinType);

            case AnimClip.FeatherDust:
                // The king runs to the symbol, dusts it and runs back. The runs pause the clip
                // until the king arrives.
                return SymbolWords(Frames("FeatherDust_", 30,
                        Mark(1, mAnimationManager.KingFeatherDustRunRight),
                        Mark(10, () => { mAnimationManager.LevelFeatherDustAnimation(); PlaySound(Sound.Level1FeatherDuster); }),
                        Mark(25, mAnimationManager.KingFeatherDustRunLeft)),
                    15, false,
                    (SlotsConstants.Symbols.OBJECT2, "Let me dust that off. It's mine anyway!"),
                    (SlotsConstants.Symbols.OBJECT3, "Hands off my treasure!"),
                    (SlotsConstants.Symbols.OBJECT4, "That belongs to the king!"));

            case AnimClip.Level2Coin:
                return LevelEffect("Coin_", Mark(15, () => { mAnimationManager.UpdateLevel2CoinWheelIcon(); PlaySound(Sound.Level2Coin); }), "A coin! Mine, all mine!");

            case AnimClip.Level3Puppy:
                return LevelEffect("Puppy_", Mark(10, mAnimationManager.Level3PuppyIconAnimation), "Down, boy! That's my puppy!");

            case AnimClip.Level4Banana:
                return LevelEffect("Banana_", Mark(15, () => PlaySound(Sound.Level47KingGulp)), "Mmm, bananas! Gulp!");

            case AnimClip.Level5Lobster:
                // Frames 26-30 of the lobster also show on the symbol (Level5LobsterAnimation).
                return LevelEffect("Lobster_", Mark(25, () => { mAnimationManager.Level5LobsterAnimation(); PlaySound(Sound.Level5LobsterAttack); }), "Ouch! That lobster pinches!",
                    Mark(1, () => PlaySound(Sound.UnderSea)));

            case AnimClip.Level6Pirate:
                return LevelEffect("Pirate_", Mark(10, mAnimationManager.Level6PirateAnimation), "Arr! Pirates in my casino?");

            case AnimClip.Level7TurkeyLeg:
                return LevelEffect("TurkeyLeg_", Mark(15, () => PlaySound(Sound.Level47KingGulp)), "A turkey leg for the king! Gulp!");

            case AnimClip.Level8Trophy:
                return LevelEffect("Trophy_", Mark(15), "That trophy is for me, of course!");

            case AnimClip.Level9Ball:
                return LevelEffect("Ball_", Mark(15, () => PlaySound(Sound.Level9DogGrowls)), "Go fetch! Not you, puppy!");

            case AnimClip.Level10Poster:
                return LevelEffect("Poster_", Mark(15, () => PlaySound(Sound.Level10CleanPoster)), "Who put up that poster? Take it down!");

            case AnimClip.StrikeBackSpank:
                return Frames("StrikeBack_", 40, Mark(40, "Ow! Not the royal bottom!"));
            case AnimClip.StrikeBackDuctTape:
                return Frames("StrikeBack_", 40, Mark(40, "Mmmph! Mmmph!"));
            case AnimClip.StrikeBackBigDog:
                return Frames("StrikeBack_", 40, Mark(10, () => PlaySound(Sound.StrikeBackBigDog)), Mark(40, "Help! Call off the dog!"));
            case AnimClip.StrikeBackWaterBucket:
                return Frames("StrikeBack_", 40, Mark(10, () => PlaySound(Sound.StrikeBackWaterBucket)), Mark(40, "Brrr! My royal robe is soaked!"));
            case AnimClip.StrikeBackKetchup:
                return Frames("StrikeBack_", 40, Mark(10, () => PlaySound(Sound.StrikeBackKetchup)), Mark(40, "Ketchup? On my crown?"));

            case AnimClip.StrikeBackSpankWhenCatched:
            case AnimClip.StrikeBackDuctTapeWhenCatched:
                return Frames("Catched_", 10);
            case AnimClip.StrikeBackBigDogWhenCatched:
                return Frames("Catched_", 10, Mark(1, () => PlaySound(Sound.StrikeBackBigDog)));
            case AnimClip.StrikeBackWaterBucketWhenCatched:
                return Frames("Catched_", 10, Mark(1, () => PlaySound(Sound.StrikeBackWaterBucket)));
            case AnimClip.StrikeBackKetchupWhenCatched:
                return Frames("Catched_", 10, Mark(1, () => PlaySound(Sound.StrikeBackKetchup)));

            case AnimClip.StrikeBackLoopIdle:
                return Frames("IdleLoop_", 30);

            case AnimClip.KingRandomRun:
                // The clip waits on frame 2 while the king's TweenPosition carries him across.
                return Frames(mKingRandomRunOrientation == 0 ? "RunRight_" : "RunLeft_", 8, Mark(2, mAnimationManager.WaitKingRunning));

            case AnimClip.KingRunBack:
                return Frames("RunBack_", 20);

            default:
                return null;
        }
    }

    /// <summary>
    /// The puppy beside the idle king; it barks once per loop.
    /// </summary>
    public Frame[] GetPuppyIdelFramesInfo(AnimClip animationClip)
    {
        if (animationClip != AnimClip.KingPuppyIdle)
        {
            return null;
        }
        return Frames("Puppy_", IdleFrameCount, Mark(PuppyBarkFrame, () =>
        {
            SoundManager.Instance.StopSound(Sound.PuppyBark);
            SoundManager.Instance.PlaySound(Sound.PuppyBark);
        }));
    }

    /// <summary>
    /// The puppy during the level greeting, showing how hungry it is (e.g. "Puppy_Hungry_01").
    /// AnimationManager loops these frames until the greeting ends.
    /// </summary>
    public Frame[] GetPuppyIdelFramesInfo(AnimationManager.PuppyHungryState state)
    {
        return Frames("Puppy_" + state + "_", 20);
    }

    /// <summary>
    /// Picks one of the win variants for the win type (bundles NoWin1-10, SmallWin1-7,
    /// NormalWin1-7, BigWin1-8, HugeWin1-7); the king comments halfway through.
    /// </summary>
    private Frame[] GameWinFrames(WinType winType)
    {
        int variants;
        string words;
        switch (winType)
        {
            case WinType.NoWin:
                variants = 10;
                words = "Ha! The house always wins!";
                break;
            case WinType.SmallWin:
                variants = 7;
                words = "Is that all? Keep spinning!";
                break;
            case WinType.NormalWin:
                variants = 7;
                words = "Not bad... for a commoner.";
                break;
            case WinType.BigWin:
                variants = 8;
                words = "Hey! Those are my chips!";
                break;
            default:
                variants = 7;
                words = "Nooo! My royal treasury!";
                break;
        }
        mGameWinAnimationIndex = UnityEngine.Random.Range(1, variants + 1);
        return Frames("GameWin_", 40, Mark(20, words));
    }

    /// <summary>
    /// A 30-frame level effect. The king names the level's animated symbol (OBJECT7) on frame 20.
    /// </summary>
    private static Frame[] LevelEffect(string prefix, FrameMark effect, string symbolWords, params FrameMark[] moreMarks)
    {
        var frames = Frames(prefix, 30, moreMarks.Concat(new[] { effect }).ToArray());
        return SymbolWords(frames, 20, true, (SlotsConstants.Symbols.OBJECT7, symbolWords));
    }

    private static Frame[] SymbolWords(Frame[] frames, int frameNumber, bool isPositionFixed, params (SlotsConstants.Symbols symbol, string words)[] symbolWords)
    {
        foreach (var symbolWord in symbolWords)
        {
            frames[frameNumber - 1].SetSymbolWords(symbolWord.symbol, symbolWord.words, isPositionFixed);
        }
        return frames;
    }

    private static void PlaySound(Sound sound)
    {
        SoundManager.Instance.PlaySound(sound);
    }

    private struct FrameMark
    {
        public int Number;
        public string Words;
        public Action Action;
    }

    private static FrameMark Mark(int number, Action action = null)
    {
        return new FrameMark { Number = number, Words = string.Empty, Action = action };
    }

    private static FrameMark Mark(int number, string words)
    {
        return new FrameMark { Number = number, Words = words };
    }

    /// <summary>
    /// count one-tick frames named prefix + "01", "02", ...; marked frames carry words or an
    /// action.
    /// </summary>
    private static Frame[] Frames(string prefix, int count, params FrameMark[] marks)
    {
        var frames = new Frame[count];
        for (int i = 0; i < count; i++)
        {
            int number = i + 1;
            FrameMark mark = marks.FirstOrDefault(m => m.Number == number);
            frames[i] = new Frame(prefix + number.ToString("00"), mark.Words ?? string.Empty, 1, mark.Action);
        }
        return frames;
    }
}
