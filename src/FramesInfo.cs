using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Frame tables for the king and puppy clips that AnimationManager plays, one frame per
/// 1/AnimationManager.FPS seconds:
/// - sprite names are "Prefix_NN" and live in the atlas AnimationManager.GetAtlasName gives the
///   clip (idle king frames "King_01".."King_40": PlayGameWinAnimation reads the number after the
///   five-character prefix);
/// - only the greeting has words (they pause the king until the bubble closes);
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
                return Frames("Greeting_", 40, Mark(20, string.Format("Welcome to {0}!", Global.EpisodeName[level - 1])));

            case AnimClip.KingPuppyIdle:
                return Frames("King_", IdleFrameCount);

            case AnimClip.GameWin:
                return GameWinFrames(SpinResult.Instance.WinType);

            case AnimClip.FeatherDust:
                // The king runs to the symbol, dusts it and runs back. The runs pause the clip
                // until the king arrives.
                return Frames("FeatherDust_", 30,
                    Mark(1, mAnimationManager.KingFeatherDustRunRight),
                    Mark(10, () => { mAnimationManager.LevelFeatherDustAnimation(); PlaySound(Sound.Level1FeatherDuster); }),
                    Mark(25, mAnimationManager.KingFeatherDustRunLeft));

            case AnimClip.Level2Coin:
                return LevelEffect("Coin_", Mark(15, () => { mAnimationManager.UpdateLevel2CoinWheelIcon(); PlaySound(Sound.Level2Coin); }));

            case AnimClip.Level3Puppy:
                return LevelEffect("Puppy_", Mark(10, mAnimationManager.Level3PuppyIconAnimation));

            case AnimClip.Level4Banana:
                return LevelEffect("Banana_", Mark(15, () => PlaySound(Sound.Level47KingGulp)));

            case AnimClip.Level5Lobster:
                // Frames 26-30 of the lobster also show on the symbol (Level5LobsterAnimation).
                return LevelEffect("Lobster_", Mark(25, () => { mAnimationManager.Level5LobsterAnimation(); PlaySound(Sound.Level5LobsterAttack); }),
                    Mark(1, () => PlaySound(Sound.UnderSea)));

            case AnimClip.Level6Pirate:
                return LevelEffect("Pirate_", Mark(10, mAnimationManager.Level6PirateAnimation));

            case AnimClip.Level7TurkeyLeg:
                return LevelEffect("TurkeyLeg_", Mark(15, () => PlaySound(Sound.Level47KingGulp)));

            case AnimClip.Level8Trophy:
                return LevelEffect("Trophy_", Mark(15));

            case AnimClip.Level9Ball:
                return LevelEffect("Ball_", Mark(15, () => PlaySound(Sound.Level9DogGrowls)));

            case AnimClip.Level10Poster:
                return LevelEffect("Poster_", Mark(15, () => PlaySound(Sound.Level10CleanPoster)));

            case AnimClip.StrikeBackSpank:
            case AnimClip.StrikeBackDuctTape:
                return Frames("StrikeBack_", 40);
            case AnimClip.StrikeBackBigDog:
                return Frames("StrikeBack_", 40, Mark(10, () => PlaySound(Sound.StrikeBackBigDog)));
            case AnimClip.StrikeBackWaterBucket:
                return Frames("StrikeBack_", 40, Mark(10, () => PlaySound(Sound.StrikeBackWaterBucket)));
            case AnimClip.StrikeBackKetchup:
                return Frames("StrikeBack_", 40, Mark(10, () => PlaySound(Sound.StrikeBackKetchup)));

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
    /// NormalWin1-7, BigWin1-8, HugeWin1-7).
    /// </summary>
    private Frame[] GameWinFrames(WinType winType)
    {
        int variants = winType == WinType.NoWin ? 10 : winType == WinType.BigWin ? 8 : 7;
        mGameWinAnimationIndex = UnityEngine.Random.Range(1, variants + 1);
        return Frames("GameWin_", 40);
    }

    /// <summary>
    /// A 30-frame level effect.
    /// </summary>
    private static Frame[] LevelEffect(string prefix, FrameMark effect, params FrameMark[] moreMarks)
    {
        return Frames(prefix, 30, moreMarks.Concat(new[] { effect }).ToArray());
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
