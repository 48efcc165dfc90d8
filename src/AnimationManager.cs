/*
 * Drives the king and puppy sprite animations on a 30-FPS step clock, a catch-the-king tap
 * mini-game with its chip rewards, and short coroutine-driven symbol animations on the slot reels.
 * PlayAnimation filters each request through a priority check and the free/auto-spin state.
 * StartAnimation then sets the clip's completion handler, frame arrays and atlas, loading the
 * atlas asynchronously and pausing until it arrives. Update steps frames through UpdateAnimation
 * until StopAnimation fires the callbacks, which usually chain to the next clip. The mini-game is
 * a loop of run, tap window and catch clip: PlayStrikeBackKingGame preloads atlases, the countdown
 * coroutine starts KingRandomRun, and OnKingRandomRunCompleted either opens a tap window or, after
 * the final run home, plays the strike clip whose completion reports the earnings. Shared fields
 * such as mAnimationClip, mPreviousAnimationClip, the two pause flags and the run counter carry
 * state between these steps.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton MonoBehaviour reached through Instance. The inspector-assigned GameObjects below must
/// all be set before Start, because Start and RegistListner dereference them directly.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scene objects can use it from their own Start onward; if several
    /// instances awake, the last one assigned wins.
    /// </summary>
    public static AnimationManager Instance;

    /// <summary>
    /// Update derives its step interval from this value: 1000 / 30 / 1000 ≈ 0.0333 s per animation
    /// step.
    /// </summary>
    public const int FPS = 30;
    /// <summary>
    /// Number of random runs in one catch-the-king game. StartAnimation's GameWin case also uses it
    /// as the range of its roll, which makes the strike-back offer a 1-in-10 chance.
    /// </summary>
    private const int mKingRandomRunCount = 10;
    private const int mKingStrikeBackHitCount = 3;

    /// <summary>
    /// Carries the king's UISprite, the BoxCollider used as the tap target during the chase, the
    /// TweenPosition that moves it on each run, and the LevelAnimationIcon child used by the
    /// lobster coroutine.
    /// </summary>
    public GameObject King;

    public GameObject Puppy;

    public GameObject FeedPuppyBtn;

    /// <summary>
    /// Shown instead of the animated king whenever a frame is the "King Root" marker or the
    /// sprite's atlas does not match the clip yet; hidden while a clip draws its own frames.
    /// </summary>
    public GameObject KingRoot;

    /// <summary>
    /// Scene-assigned atlases are used directly rather than loaded by name: the run-back atlas for
    /// KingRunBack, the shared king-and-puppy atlas for the idle loop, and the puppy mood atlas for
    /// the greeting.
    /// </summary>
    public UIAtlas KingRunBackAtlas;

    public UIAtlas KingPuppyAtlas;

    public UIAtlas PuppySatateAtlas;

    /// <summary>
    /// Mood produced by GetPuppyHungryState from the time since the last feed. In that mapping
    /// VeryHungry covers 72–96 h and Starving covers anything beyond, so the declaration order is
    /// not the severity order.
    /// </summary>
    public enum PuppyHungryState
    {
        Happy,
        Hungry,
        Sad,
        Starving,
        VeryHungry
    }
    /// <summary>
    /// Last clip passed to StartAnimation. DestroyCurrentAnimationResource compares it with the
    /// next clip to decide which atlas to unload. OnStrikeBackCompleted reads it to pick the share
    /// type and image.
    /// </summary>
    AnimClip mPreviousAnimationClip;

    /// <summary>
    /// Local positions in the parent's UI units: the king's fallback layout spot, the start point
    /// of the feather-dust arc run, and KingRoot's resting place applied in Start.
    /// </summary>
    Vector3 mKingDefaultUISpritePosition = new Vector3(-640, 145);
    Vector3 mKingDefaultFeatherDustPosition = new Vector3(-676, 200);
    Vector3 mKingRootPosition = new Vector3(-676, 116);

    /// <summary>
    /// Puppy position used when UpdatePuppySpriteType finds a SpriteRenderer instead of a UISprite.
    /// </summary>
    Vector3 mPuppyDefaultSprite2DPosition = new Vector3(-667, 130);


    /// For Enter My Casino animation.
    public GameObject EnterMyCasinoPanel;
    /// <summary>
    /// Click target that ends the table's slow wheel and then enters the casino through
    /// EnterMyCasino.
    /// </summary>
    public GameObject EnterMyCasinoGameObj;


    /// For Show Level Greetings animation.
    public GameObject SetShowLevelGreetingsGameObj;


    /// For Show Level Greetings skipping animation.
    public GameObject SkipLevelGreetingWordsGameObj;


    /// For strike back
    public GameObject StrikeBackPanel;
    /// <summary>
    /// Button inside StrikeBackPanel that opens the mini-game. The panel's two TweenScale
    /// components, in the Larger and Smaller groups, grow and shrink it in ShowStrikeBackButton.
    /// Meanwhile StrikeBackArrow blinks and StrikeBackLabel names the randomly chosen strike.
    /// </summary>
    public GameObject StrikeBackButton;
    public UISprite StrikeBackArrow;
    public UILabel StrikeBackLabel;
    /// <summary>
    /// Running chip total for the current game; the label is rewritten after each paid tap on the
    /// king or the dropped coin.
    /// </summary>
    public GameObject StrikeBackTotalChipsPanel;
    public UILabel StrikeBackTotalChips;

    /// <summary>
    /// StrikeBackCountDown shows how many random runs remain, and StrikeBackStartCountDown shows
    /// the 3-2-1 before the first run.
    /// </summary>
    public GameObject StrikeBackCountDownPanel;
    public UILabel StrikeBackCountDown;
    public UILabel StrikeBackStartCountDown;
    /// <summary>
    /// Hidden template cloned for each floating "+N Chips" label; each clone shares its parent and
    /// is destroyed when its fade has run.
    /// </summary>
    public GameObject StrikeBackBonusCredits;
    /// <summary>
    /// Coin the king drops on long runs; tapping it pays the same amount as catching the king.
    /// </summary>
    public GameObject DropCoin;
    public GameObject DailyBonusPanel;
    public UILabel DailyBonusPanelMessage;
    public GameObject DailyBonusPanelOKButton;

    /// <summary>
    /// Set by openIconsAnimation while the level-1 icon coroutines show their animation overlay on
    /// the reel sprites.
    /// </summary>
    public bool isPlayingIconsAnimation = false;
    /// <summary>
    /// Runs left in the current chase. It counts down from 10 to 0 as random runs start, and -1
    /// marks the final run home that ends the game.
    /// </summary>
    private int mCurrentKingRandomRunCount = mKingRandomRunCount;
    /// <summary>
    /// Chips per paid tap. In MainGame the player's grade indexes the table and is clamped to the
    /// last entry: grade 0 gives 20, grade 4 gives 160, and grade 10 or above gives 10240. Other
    /// scenes use the first entry.
    /// </summary>
    private int[] mKingCatchedBonusCredits = new int[] { 20, 20, 40, 80, 160, 320, 640, 1280, 2560, 5120, 10240 };
    /// <summary>
    /// Seconds the king stands still for a tap between runs, indexed and clamped like the credit
    /// table. Higher grades get shorter windows: 0.7 s at grade 0, down to 0.3 s from grade 8 on.
    /// </summary>
    private float[] mKingRandomRunWaitTime = new float[] { 0.7f, 0.7f, 0.6f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.3f, 0.3f, 0.3f };
    /// <summary>
    /// Taunts picked at random for the bubble shown while the king pauses between runs.
    /// </summary>
    private string[] mKingRandomRunWords = new string[] { "You'll never catch me!",
                                                          "You can't catch me!",
                                                          "Catch me! Catch me! HAHAHA!",
                                                          "Can you follow my speed?" };

    /// <summary>
    /// Unspent real time since the last animation step; Update subtracts one interval per step and
    /// carries the remainder forward.
    /// </summary>
    private float mDelta = 0.0f;

    /// <summary>
    /// Source of king and puppy frame arrays per clip, of the game-win atlas index and of the run
    /// orientation. It is created in Start, so no clip can be started before Start has run.
    /// </summary>
    private FramesInfo mFramesInfo;

    /// <summary>
    /// Frames of the king's current clip; a null array and a fully walked array both count as
    /// finished.
    /// </summary>
    private Frame[] mCurrentKingFramesInfo;

    /// <summary>
    /// Frames of the puppy's current clip; only LevelGreeting and KingPuppyIdle step through them.
    /// </summary>
    private Frame[] mCurrentPuppyFramesInfo;

    /// Current animation clip.
    public AnimClip mAnimationClip;

    /// The status of animation play process.
    bool mIsPause = false;

    ///for daily bonus pause control, it will stop king bounce when the spinning process is in level 7;
    bool mIsPauseKingAnim = false;


    /// Whether the current animation is in playing status.
    private bool mIsPlayingCurrentAnim = false;

    /// Current frame index of king animation.
    private int mCurrentKingFrameIndex = 0;
    /// Current frame index of puppy animation.
    private int mCurrentPuppyFrameIndex = 0;


    /// The callback function which will be invoked after the specific animation completed. All played
    /// animations will be cleared after this callback completed.
    Action mOnTargetAnimationFinished;
    /// The callback function which will be invoked after the animation completed.
    Action mOnAnimationCompleted;

    /// <summary>
    /// Reel sprites driven by the level-1 icon coroutines. Each needs a child named scaleObject
    /// with a UISprite that carries the animation frames.
    /// </summary>
    public UISprite[] winningSpriteGroup = null;

    #region Sprites
    /// <summary>
    /// Set by PlayGameWinAnimation when the idle loop is in frames 33–40;
    /// OnKingPuppyIdleAnimationFinished then starts the win once the loop has ended.
    /// </summary>
    bool mNeedPlayGameWinAfterKingRunBack = false;
    /// <summary>
    /// Cached in Start from King and Puppy; every frame and atlas swap goes through these
    /// references.
    /// </summary>
    UISprite mKingUISprite;
    SpriteRenderer mDefaultSprite2D;
    /// For puppy animation.
    UISprite mPuppyUISprite;
    #endregion Sprites

    #region Strike Back King Game
    /// <summary>
    /// Callback given to PlayStrikeBackKingGame; it receives the chips earned when a non-daily game
    /// ends.
    /// </summary>
    Action<int> mOnStrikeBackKingGameFinished;
    /// <summary>
    /// When true, taps still add to the running total, but ShowBonusCredits skips
    /// AddBonusCreditsToAccount and OnStrikeBackCompleted offers no share post.
    /// </summary>
    bool mIsHelpFriendStrikeBackKing;
    /// <summary>
    /// Chips earned in the current game: reset at the start, raised by every paid tap, and reported
    /// at the end.
    /// </summary>
    int mStrikeBackKingEarnedCredits;
    /// <summary>
    /// Set by a tap on the king during a pause, so that the pending run timer does not start
    /// another run; cleared when the catch clip completes.
    /// </summary>
    bool mIsKingRandomRunClicked = false;
    /// <summary>
    /// Taps on the king in the current game; reset by StartPlayStrikeBackKingGame and raised by
    /// ClickHandler.
    /// </summary>
    int mCurrentKingStrikeBackHitCount = 0;
    #endregion

    //Level10 FreeSpin or AutoSpin Count.
    bool isFinishedFreeSpinOrAutoSpin = false;

    /// <summary>
    /// True from the start of LevelGreeting until OnLevelGreetingCompleted.
    /// </summary>
    private bool isPlayPuppyAnimation = false;

    /// <summary>
    /// Strike named on the button and played at the end of a normal game; ShowStrikeBackButton
    /// picks it at random.
    /// </summary>
    private Global.StrikeType mStrikeType = Global.StrikeType.DuctTape;

    /// <summary>
    /// Last computed mood; GetPuppyHungryState returns it unchanged when the puppy has never been
    /// fed.
    /// </summary>
    PuppyHungryState mPuppyHungryState = PuppyHungryState.Happy;

    /// <summary>
    /// Atlas for the chosen strike and its catch clips. PlayStrikeBackKingGame loads it, and
    /// OnKingRandomRunCompleted unloads it when the chase ends.
    /// </summary>
    UIAtlas mStrikeKingAtlas;

    /// <summary>
    /// Atlas of the running king, loaded by PlayStrikeBackKingGame; StartAnimation assigns it
    /// directly for KingRandomRun instead of loading it again.
    /// </summary>
    UIAtlas mKingRandomRunAtlas;

    /// <summary>
    /// Publishes the instance during Awake, so it exists before the Start methods of other scene
    /// objects run.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        // Start caches the sprites, wires the clicks, and shows KingRoot at its default spot with
        // no king frame. The clock stays paused until a clip is started.
        mKingUISprite = this.King.GetComponent<UISprite>();
        mPuppyUISprite = this.Puppy.GetComponent<UISprite>();

        RegistListner();

        KingRoot.SetActive(true);
        KingRoot.transform.localPosition = mKingRootPosition;
        mKingUISprite.spriteName = string.Empty;

        // By default, the animation is in pause.
        mIsPause = true;

        // Frame info will retrieved from excel after runtime.
        mFramesInfo = new FramesInfo(this);
        mAnimationClip = AnimClip.None;
    }

    /// <summary>
    /// Animation clock. Real time accumulates, and at most one step is taken per rendered frame, so
    /// a slow frame never plays several steps at once.
    /// </summary>
    void Update()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        // Adjust the animation speed to 30 FPS. The interval of each animation update should be more than 33.33 ms.
        // #60900, Use RealTime.deltaTime to update animation framework based real time. 
        mDelta += RealTime.deltaTime;
        // Example: 1000 / 30 / 1000 ≈ 0.0333 s. With mDelta at 0.05 s, one step runs and about
        // 0.0167 s carries into the next frame.
        float interval = 1000.0f / (float)FPS / 1000.0f;
        if (mDelta > interval)
        {
            mDelta = mDelta > interval ? mDelta - interval : 0.0f;

            // The subtraction above happens even while paused, so no backlog of steps builds up
            // during a pause.
            if (!mIsPause)
            {
                this.UpdateAnimation();
            }
        }
    }


    /// Pause the update of king animation and puppy animation.
    void PauseKingAnim()
    {
        // Stops only the king's frames. The puppy keeps stepping in LevelGreeting and
        // KingPuppyIdle, and mIsPause is left alone.
        mIsPauseKingAnim = true;
    }

    /// Resume the update of king animation and puppy animation.
    void ResumeKingAnim()
    {
        // Passed as the bubble's close callback, so the king's frames resume when the words go
        // away.
        mIsPauseKingAnim = false;
    }

    /// Update the animation based on current animation clip
    private void UpdateAnimation()
    {
        // One clock step: chooses which of king and puppy advance for the current clip. When the
        // clip's end condition holds, it clears mIsPlayingCurrentAnim and calls StopAnimation,
        // which fires the completion callbacks.
        bool kingAnimFinished = false;
        bool puppyAnimFinished = false;
        switch (mAnimationClip)
        {
            case AnimClip.None:
                break;
            case AnimClip.LevelGreeting:
                // Update puppy animation.
                puppyAnimFinished = this.UpdatePuppyAnimation();

                // If there is currently no congratulation words, play animation.
                if (mIsPauseKingAnim == false)
                {
                    kingAnimFinished = this.UpdateKingAnimation();
                }

                //loop puppy animation
                if (puppyAnimFinished)
                {
                    // Rewinding makes the puppy loop for as long as the king's greeting lasts;
                    // only the king's end finishes this clip.
                    mCurrentPuppyFrameIndex = 0;
                }

                if (kingAnimFinished)
                {
                    mIsPlayingCurrentAnim = false;
                    this.StopAnimation(mAnimationClip);
                }
                break;

            case AnimClip.KingPuppyIdle:
                //loop puppy animation
                puppyAnimFinished = this.UpdatePuppyAnimation();

                if (mIsPauseKingAnim == false)
                {
                    kingAnimFinished = this.UpdateKingAnimation();
                }

                // Both must be done. The puppy is not rewound here, so once its frames run out it
                // keeps reporting finished, and the king's end decides.
                if (kingAnimFinished && puppyAnimFinished)
                {
                    mIsPlayingCurrentAnim = false;
                    this.StopAnimation(mAnimationClip);
                }
                break;
            // Every other clip is king-only. While the king is paused for a bubble, nothing
            // advances and the clip cannot end.
            default:
                // If there is currently no congratulation words, play animation.
                if (mIsPauseKingAnim == false)
                {
                    kingAnimFinished = this.UpdateKingAnimation();
                }

                if (kingAnimFinished)
                {
                    mIsPlayingCurrentAnim = false;
                    this.StopAnimation(mAnimationClip);
                }
                break;
        }
    }


    /// Update King animation once and return a flag indicating wether ths animation finished
    private bool UpdateKingAnimation()
    {
        // Draws the current frame and moves to the next one only when UpdateDuration returns true.
        // The index reaching the array length ends the clip, on the step after the last frame
        // advanced.
        bool animationFinished = false;

        // A clip with no king frames counts as finished on its first step.
        if (mCurrentKingFramesInfo == null || mCurrentKingFrameIndex == mCurrentKingFramesInfo.Length)
        {
            animationFinished = true;

        }
        else
        {
            Frame frame = mCurrentKingFramesInfo[mCurrentKingFrameIndex];
            // Show different frame, based on king sprite type.
            if (frame.SpriteName.Equals("King Root"))
            {
                // The marker frame name hides the animated sprite and shows the static KingRoot
                // instead.
                KingRoot.SetActive(true);
                mKingUISprite.spriteName = null;
            }
            else if (!this.mKingUISprite.atlas.name.Equals(GetAtlasName(mAnimationClip)))
            {
                // While the sprite still carries another clip's atlas, its frame names would not
                // resolve, so KingRoot is shown until the matching atlas is assigned.
                KingRoot.SetActive(true);
                mKingUISprite.spriteName = null;
            }
            else
            {
                KingRoot.SetActive(false);
                mKingUISprite.spriteName = frame.SpriteName;
            }

            // If continue playing current frame, else change next frame.
            if (frame.UpdateDuration())
            {
                // The bubble and the frame's action run once, when leaving the frame, not on every
                // step the frame stays visible.
                mCurrentKingFrameIndex++;

                this.ShowKingBubble(frame);

                // Execute action if required.
                frame.ExecuteAction();
            }
        }

        return animationFinished;
    }

    /// Update puppy animation once.
    private bool UpdatePuppyAnimation()
    {
        // Same stepping rule as the king, without the atlas check; StartAnimation sets the puppy
        // atlas before choosing its frames.
        bool animationFinished = false;
        // Puppy animation finished.
        if (mCurrentPuppyFramesInfo == null || mCurrentPuppyFrameIndex == mCurrentPuppyFramesInfo.Length)
        {
            animationFinished = true;
        }
        else
        {
            Frame frame = mCurrentPuppyFramesInfo[mCurrentPuppyFrameIndex];

            mPuppyUISprite.spriteName = frame.SpriteName;

            if (frame.UpdateDuration())
            {
                mCurrentPuppyFrameIndex++;

                // Execute action if required.
                frame.ExecuteAction();
            }
        }

        return animationFinished;
    }

    /// <summary>
    /// The ten per-level symbol clips that PlayAnimation lets through during free or auto spins.
    /// Level3PuppyIcon is not among them, so in that state it is replaced by the idle loop.
    /// </summary>
    private bool isLevelSpecific(AnimClip animClip)
    {
        if (animClip == AnimClip.FeatherDust ||
            animClip == AnimClip.Level2Coin ||
            animClip == AnimClip.Level3Puppy ||
            animClip == AnimClip.Level4Banana ||
            animClip == AnimClip.Level5Lobster ||
            animClip == AnimClip.Level6Pirate ||
            animClip == AnimClip.Level7TurkeyLeg ||
            animClip == AnimClip.Level8Trophy ||
            animClip == AnimClip.Level9Ball ||
            animClip == AnimClip.Level10Poster)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// Show king bubble when current frame has congratulation words.
    private void ShowKingBubble(Frame frame)
    {
        // Plain words pause the king and play the attack sound; the bubble's close callback
        // resumes the king.
        if (!string.IsNullOrEmpty(frame.Words))
        {
            PauseKingAnim();
            PlayKingAttackSound();
            BubbleManager.Instance.ShowKingBubble(frame.Words, ResumeKingAnim, BubbleManager.Orientation.Right);
        }

        // Symbol words depend on the symbol picked by the spin result. An empty lookup shows
        // nothing and leaves the king running.
        if (frame.HasSymbolWords)
        {
            // Get the symbol words.
            string words = frame.GetSymbolWords(SpinResult.Instance.GetAnimatedSymbol());

            if (!string.IsNullOrEmpty(words))
            {
                PauseKingAnim();
                if (frame.IsSymbolWordsPositionFixed)
                {
                    BubbleManager.Instance.ShowKingBubble(words, ResumeKingAnim, default(Vector3), BubbleManager.Orientation.Right);
                } else
                {
                    // Loose words sit 250 units left of the animated symbol and point left; a
                    // symbol at (100, 40) puts the bubble at (-150, 40).
                    Vector3 position = SpinResult.Instance.GetAnimatedSymbolPosition() + new Vector3(-250, 0);
                    BubbleManager.Instance.ShowKingBubble(words, ResumeKingAnim, position, BubbleManager.Orientation.Left);
                }
            }
        }
    }


    /// Play King's congratulation sound once.
    private void PlayKingAttackSound()
    {
        // We need only play the sound for 1 time.
        // Since gamewin and levelgreeting are interruptable.
        if (!mIsPlayingCurrentAnim)
        {
            // Marking the clip as playing limits the sound to once per run of the clip, even if
            // several frames carry words; UpdateAnimation clears the flag when the king finishes.
            mIsPlayingCurrentAnim = true;
            switch (mAnimationClip)
            {
                case AnimClip.LevelGreeting:
                case AnimClip.GameWin:
                    //King Attack.ogg
                    SoundManager.Instance.PlaySound(Sound.KingAttack);
                    break;
            }
        }
    }


    /// <summary>
    /// Keeps this panel and the bubble panel on one sorting order: 2 for normal play, and 4 during
    /// the chase and catch clips.
    /// </summary>
    void SetSortingOrder(int sortingOrder)
    {
        this.GetComponent<UIPanel>().sortingOrder = sortingOrder;
        BubbleManager.Instance.SetSortingOrder(sortingOrder);
    }


    /// Play the target animation.
    public void PlayAnimation(AnimClip animationClip, Action onAnimationFinished = null)
    {
        // Every request resets the order to 2; the chase and catch clips raise it again in
        // StartKingRandomRunAnimation and StartAnimation.
        this.SetSortingOrder(2);
        // The priority check may replace the request, so the clip actually started can differ from
        // the one asked for.
        animationClip = AnimationClipPriority.Instance.CompareAnimation(mAnimationClip, animationClip);

        // If the same animation is playing, ignore the request.
        if (mAnimationClip == animationClip)
        {
            // A repeat request for the running clip is dropped before its callback is stored, so
            // the earlier callback stays in place.
            return;
        }
        // Stored before the free/auto-spin remapping below, so a remapped request keeps its
        // callback.
        mOnTargetAnimationFinished = onAnimationFinished;

        // During free or auto spins, or on their last spin, every request except the level-symbol
        // clips and GameWin becomes the idle loop.
        if (FreeSpinManager.Instance != null && AutoSpinManager.Instance != null)
        {
            if (FreeSpinManager.Instance.IsLastFreeSpin() || FreeSpinManager.Instance.IsInFreeSpin() ||
                AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
            {
                if (!isLevelSpecific(animationClip) && animationClip != AnimClip.GameWin)
                {
                    animationClip = AnimClip.KingPuppyIdle;
                }
            }
        }

        switch (animationClip)
        {
            case AnimClip.None:
                break;
            case AnimClip.LevelGreeting:
                this.PlayLevelGreetingAnimation();
                break;
            case AnimClip.GameWin:
                this.StartAnimation(AnimClip.GameWin);
                break;
            case AnimClip.KingPuppyIdle:
                // The idle loop is skipped in loop-idle mode and during the daily bonus game.
                // Starting it also stops any feather-dust arc run still moving the king.
                if (!Global.isPlayingLoopIdel && !Global.isDaliyBonusGame)
                {
                    this.StartAnimation(animationClip);
                    this.StopKingFeatherDustRun();
                }
                break;
            case AnimClip.KingRunBack:
                if (!Global.isPlayingLoopIdel)
                {
                    // The nested call re-enters this method with KingPuppyStop and the same
                    // callback. KingPuppyStop has no case in this switch, and the run-back starts
                    // right after.
                    PlayAnimation(AnimClip.KingPuppyStop, onAnimationFinished);
                    this.StartAnimation(animationClip);
                }
                break;
            case AnimClip.FeatherDust:
            case AnimClip.Level2Coin:
            case AnimClip.Level3Puppy:
            case AnimClip.Level3PuppyIcon:
            case AnimClip.Level4Banana:
            case AnimClip.Level5Lobster:
            case AnimClip.Level6Pirate:
            case AnimClip.Level7TurkeyLeg:
            case AnimClip.Level8Trophy:
            case AnimClip.Level9Ball:
            case AnimClip.Level10Poster:
                // Same pattern as the run-back: a KingPuppyStop request with the same callback,
                // then the level clip starts.
                if (!Global.isPlayingLoopIdel)
                {
                    // Stop all animation, except for play king's running back animation.
                    this.PlayAnimation(AnimClip.KingPuppyStop, onAnimationFinished);
                    this.StartAnimation(animationClip);
                }

                break;

            // The loop idle clip restarts itself from its completion handler, so the bubble is
            // hidden each time it begins.
            case AnimClip.StrikeBackLoopIdle:
                BubbleManager.Instance.HideKingBubble();
                StartAnimation(animationClip);
                break;

            // Catch clips start even in loop-idle mode, since they only occur inside the chase.
            case AnimClip.StrikeBackSpankWhenCatched:
            case AnimClip.StrikeBackDuctTapeWhenCatched:
            case AnimClip.StrikeBackBigDogWhenCatched:
            case AnimClip.StrikeBackWaterBucketWhenCatched:
            case AnimClip.StrikeBackKetchupWhenCatched:
                this.StartAnimation(animationClip);
                break;

            // Final strike clips require loop-idle mode to be off; PlayStrikeBackKingGame clears
            // that mode before a game.
            case AnimClip.StrikeBackSpank:
            case AnimClip.StrikeBackDuctTape:
            case AnimClip.StrikeBackBigDog:
            case AnimClip.StrikeBackWaterBucket:
            case AnimClip.StrikeBackKetchup:
                if (!Global.isPlayingLoopIdel)
                {
                    BubbleManager.Instance.HideKingBubble();
                    StartAnimation(animationClip);
                }
                break;

            // Starts unconditionally here; StartKingRandomRunAnimation does its own loop-idle
            // check.
            case AnimClip.KingRandomRun:
                StartAnimation(animationClip);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Frees the previous clip's atlas when switching to a different clip. Random-run and catch
    /// atlases are exempt because the chase alternates between those clips;
    /// OnKingRandomRunCompleted unloads them when the game ends. The sprite's atlas is cleared
    /// first, so nothing still draws from the atlas being released.
    /// </summary>
    private void DestroyCurrentAnimationResource(AnimClip animationClip)
    {
        if (this.mPreviousAnimationClip != animationClip &&
            this.mPreviousAnimationClip != AnimClip.KingRandomRun &&
            this.mPreviousAnimationClip != AnimClip.StrikeBackBigDogWhenCatched &&
            this.mPreviousAnimationClip != AnimClip.StrikeBackDuctTapeWhenCatched &&
            this.mPreviousAnimationClip != AnimClip.StrikeBackKetchupWhenCatched &&
            this.mPreviousAnimationClip != AnimClip.StrikeBackSpankWhenCatched &&
            this.mPreviousAnimationClip != AnimClip.StrikeBackWaterBucketWhenCatched)
        {
            this.mKingUISprite.atlas = null;
            // Start unloading resource in the background
            ResourcesManager.Instance.UnloadAtlas(this.GetAtlasName(this.mPreviousAnimationClip));
        }
    }

    private void OnLevelGreetingCompleted()
    {
        // Ends the greeting: hides the feed button shown for a hungry puppy and returns to the
        // idle loop.
        isPlayPuppyAnimation = false;
        Instance.FeedPuppyBtn.SetActive(false);
        this.PlayAnimation(AnimClip.KingPuppyIdle);
    }

    private void OnGameWinCompleted()
    {
        this.PlayAnimation(AnimClip.KingPuppyIdle);

        // Removes the strike-back button 0.5 s after the win ends.
        ExecuteTimer.ExecuteAfterSeconds(0.5f, () =>
        {
            ShowStrikeBackButton(false);
        });
    }

    private void OnLevelCompleted()
    {
        // Level-symbol clips only hide their bubble when they end; no follow-up clip is started
        // here.
        BubbleManager.Instance.HideKingBubble();
    }

    /// <summary>
    /// Runs after each chase run. While runs remain, it opens a tap window: a countdown tick, a
    /// taunt bubble, the collider switched on, and a timer that starts the next run. After the
    /// final run home (count -1), it tears the game down and plays the strike clip.
    /// </summary>
    private void OnKingRandomRunCompleted()
    {
        if (mCurrentKingRandomRunCount != -1)
        {
            ShowCountDownAnimation();

            // A king at x 600 (above 483) gets the bubble 100 left and 50 up of the sprite,
            // pointing right; a king at x 0 gets it 100 right and 50 up, pointing left.
            BubbleManager.Orientation orientation = (King.transform.localPosition.x > 483 ?
                BubbleManager.Orientation.Right : BubbleManager.Orientation.Left);
            Vector3 position = (King.transform.localPosition.x > 483 ?
                this.mKingUISprite.transform.localPosition - new Vector3(100, -50) : this.mKingUISprite.transform.localPosition + new Vector3(100, 50));


            string words = mKingRandomRunWords[UnityEngine.Random.Range(0, mKingRandomRunWords.Length)];
            BubbleManager.Instance.ShowKingBubbleImmediately(words, position, orientation);

            King.GetComponent<BoxCollider>().enabled = true;

            // In MainGame the window shrinks with grade. A tap sets mIsKingRandomRunClicked and
            // starts a catch clip, so either check stops this timer from starting a second run.
            ExecuteTimer.ExecuteAfterSeconds(GetKingRandomRunWaitTime(), () =>
            {
                if (this.mAnimationClip == AnimClip.None && !mIsKingRandomRunClicked)
                {
                    King.GetComponent<BoxCollider>().enabled = false;
                    BubbleManager.Instance.HideKingBubble();
                    StartAnimation(AnimClip.KingRandomRun);
                }
            });
        }
        else
        {
            // End of the game: undoes the puppy dimming, refills the counter for the next game and
            // hides the chase panels.
            mPuppyUISprite.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            mCurrentKingRandomRunCount = mKingRandomRunCount;
            StrikeBackTotalChipsPanel.SetActive(false);
            StrikeBackCountDownPanel.SetActive(false);

            MaskManager.Instance.HideMask();

            // Remove king atlas and calltask
            this.mKingUISprite.atlas = null;
            // The name is read before the field is cleared, because UnloadAtlas works by name.
            string unloadName = mStrikeKingAtlas.name;
            mStrikeKingAtlas = null;
            ResourcesManager.Instance.UnloadAtlas(unloadName);
            // The run atlas loaded for the chase goes too; the next chase loads it again.
            unloadName = mKingRandomRunAtlas.name;
            mKingRandomRunAtlas = null;
            ResourcesManager.Instance.UnloadAtlas(unloadName);

            if (UpMenu.Instance != null)
            {
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();
            }

            // Stops the chase music started by StartPlayStrikeBackKingGame.
            SoundManager.Instance.StopSound(Sound.Level1Background);

            // A normal game ends with the strike picked on the button; the daily bonus game always
            // ends with duct tape.
            if (!Global.isDaliyBonusGame)
            {
                this.PlayAnimation(GetStrikeBackAnimClip(mStrikeType));
            }
            else
            {
                this.PlayAnimation(AnimClip.StrikeBackDuctTape);
            }
        }
    }

    private void OnStrikeBackLoopIdleCompleted()
    {
        // Re-entering StartAnimation makes the loop idle clip repeat until another clip replaces
        // it.
        StartAnimation(AnimClip.StrikeBackLoopIdle);
    }

    private void OnStrikeBackWhenCatchedCompleted()
    {
        // After a catch clip, the tap flag is cleared and the next run starts at once; the run
        // counter carries on from where it was.
        mIsKingRandomRunClicked = false;
        StartAnimation(AnimClip.KingRandomRun);
    }

    /// <summary>
    /// Closes a game after the final strike clip. mPreviousAnimationClip still names that clip,
    /// which selects the share type and image. The daily bonus path records the claim time, saves
    /// the account and offers a share. The normal path reports the earnings through the game
    /// callback, restores the UI, and offers a share unless the player was helping a friend.
    /// </summary>
    private void OnStrikeBackCompleted()
    {
        // All five strike clips are listed below; any other previous clip leaves the big-dog type
        // and an empty image.
        FeedType feedType = FeedType.StrikeBigDog;
        string image = string.Empty;
        switch (mPreviousAnimationClip)
        {
            case AnimClip.StrikeBackBigDog:
                feedType = FeedType.StrikeBigDog;
                image = "http://203.0.113.10:8090/facebook/postpicture/1200x630/Scared.png";
                break;

            case AnimClip.StrikeBackDuctTape:
                feedType = FeedType.StrikeDuctTape;
                image = "http://203.0.113.10:8090/facebook/postpicture/1200x630/DuctTape.png";
                break;

            case AnimClip.StrikeBackSpank:
                feedType = FeedType.StrikeSpank;
                image = "http://203.0.113.10:8090/facebook/postpicture/1200x630/Spank.png";
                break;

            case AnimClip.StrikeBackWaterBucket:
                feedType = FeedType.StrikeWaterBucket;
                image = "http://203.0.113.10:8090/facebook/postpicture/1200x630/WaterBucket.png";
                break;

            case AnimClip.StrikeBackKetchup:
                feedType = FeedType.StrikeKetchup;
                image = "http://203.0.113.10:8090/facebook/postpicture/1200x630/Splatter.png";
                break;
        }

        if (Global.isDaliyBonusGame)
        {
            this.DailyBonusPanel.SetActive(false);

            // The claim time is written to the globals and to the local account before syncing.
            Global.lastestDailyBonusTime = Global.CurrentTime;
            Global.getDailyBonusTime = Global.CurrentTime;
            LocalUserAccount.GetInstance().getDailyBonusTime = Global.CurrentTime;
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
            string earnedCredits = Global.ConvertToString(mStrikeBackKingEarnedCredits);
            FacebookUIHelper.Instance.FeedAsync(true,
                FeedType.DailyBonus,
                string.Format("You have collected {0} daily bonus chips.", earnedCredits),
                "SHARE",
                null,
                null,
                null,
                0,
                string.Empty,
                "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                "KING BLING'S CASINO: Vegas-style slots with fun mini-games!",
                "Play King Bling's Casino - Slots",
                "Catch the King in a fast-paced arcade game to steal extra chips, and teach him a lesson for teasing you!",
                "http://203.0.113.10:8090/facebook/postpicture/1200x630/CatchtheKing.png",
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null);

            if (UpMenu.Instance != null)
            {
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();
            }
            // Earnings are reset only after the share text has been built from them.
            mStrikeBackKingEarnedCredits = 0;
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
            Global.isDaliyBonusGameFinished = true;
        }
        else
        {
            // The game callback receives the chips before the UI is restored.
            if (mOnStrikeBackKingGameFinished != null)
            {
                mOnStrikeBackKingGameFinished(mStrikeBackKingEarnedCredits);
            }

            if (UpMenu.Instance != null)
            {
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();
            }

            MaskManager.Instance.HideMask();
            StrikeBackTotalChipsPanel.SetActive(false);
            StrikeBackCountDownPanel.SetActive(false);

            string title = string.Empty;
            string message = string.Empty;

            if (SceneManager.TargetScene.SceneName.Equals("StrikeBackKing"))
            {
                title = "I helped my friend abc by whacking the King! \nStart to enjoy my Casino!";
                message = string.Format("Friend xyz earned him {0} credits", GetKingCatchedBonusCredits());
            }
            else
            {
                message = "You've {0} the King. \nNow he'll be quiet for awhile!";
                if (mPreviousAnimationClip == AnimClip.StrikeBackSpank)
                {
                    title = "I whacked the King!";
                    message = string.Format(message, "whacked");
                }
                else if (mPreviousAnimationClip == AnimClip.StrikeBackDuctTape)
                {
                    title = "I duct taped the King!";
                    message = string.Format(message, "duct taped");
                }
                else if (mPreviousAnimationClip == AnimClip.StrikeBackBigDog)
                {
                    title = "I launched the big dog at the King!";
                    message = string.Format(message, "launched the big dog at");
                }
            }

            // In the StrikeBackKing scene, both callbacks handed to the share call load the Pre
            // scene. In other scenes no scene change is passed, and Global.isStartPlayLoopIdel is
            // set instead.
            bool needGotoMainGame = SceneManager.TargetScene.SceneName.Equals("StrikeBackKing");
            Action gotoMainGame = () =>
            {
                PopupWindowManager.Instance.ClosePopupWindow();
                SceneManager.LoadScene(new Scene("Pre"));
            };
            Action<bool> onFriendResult = null;
            if (needGotoMainGame)
            {
                onFriendResult = (bool result) =>
                {
                    SceneManager.LoadScene(new Scene("Pre"));
                };
            } 
            else
            {
                Global.isStartPlayLoopIdel = true;
            }
            // Helping a friend skips the share offer entirely.
            if (!mIsHelpFriendStrikeBackKing)
            {
                string earnedCredits = Global.ConvertToString(mStrikeBackKingEarnedCredits);
                FacebookUIHelper.Instance.FeedAsync(true,
                                                    feedType,
                                                    string.Format("You won {0} chips!", earnedCredits),
                                                    "SHARE",
                                                    needGotoMainGame ? gotoMainGame : null,
                                                    null,
                                                    onFriendResult,
                                                    0,
                                                    string.Empty,
                                                    "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                    "KING BLING'S CASINO: Vegas-style slots with colorful characters!",
                                                    "Play King Bling's Casino - Slots",
                                                    "King Bling is a bit of a bully, and sometimes he needs a taste of his own medicine!",
                                                    image,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    null);
            }
        }
    }

    /// <summary>
    /// Starts a clip with no filtering. It releases the previous atlas, records the clip, sets the
    /// completion handler and puppy frames, rewinds the king and then picks the atlas.
    /// mAnimationClip is written last; the async atlas load checks it later to discard a load that
    /// a newer clip overtook. Clips without a case below keep the completion handler set by an
    /// earlier clip.
    /// </summary>
    private void StartAnimation(AnimClip animationClip)
    {
        // Must run before mPreviousAnimationClip is overwritten, since it compares the old value
        // with the new clip.
        DestroyCurrentAnimationResource(animationClip);
        mPreviousAnimationClip = animationClip;
        switch (animationClip)
        {
            case AnimClip.None:
                break;

            case AnimClip.GameWin:
                this.KingRoot.SetActive(true);
                mKingUISprite.spriteName = string.Empty;
                BubbleManager.Instance.ResetKingBubblePosition();
                // Random.Range(0, 10) on ints returns 0–9, so one win in ten offers the
                // strike-back button, 1.5 s after the win starts.
                if (UnityEngine.Random.Range(0, mKingRandomRunCount) == 0)
                {
                    Global.ReadyToPlayStrikeGame = true;
                    ExecuteTimer.ExecuteAfterSeconds(1.5f, () =>
                    {
                        ShowStrikeBackButton(true);
                    });
                }
                this.mOnAnimationCompleted = this.OnGameWinCompleted;
                break;

            case AnimClip.KingPuppyIdle:
                // KingRoot is hidden because the idle clip's frames draw the king from the shared
                // king-and-puppy atlas.
                this.KingRoot.SetActive(false);
                mCurrentPuppyFrameIndex = 0;
                mCurrentPuppyFramesInfo = mFramesInfo.GetPuppyIdelFramesInfo(AnimClip.KingPuppyIdle);
                this.mOnAnimationCompleted = this.OnKingPuppyIdleAnimationFinished;
                break;

            case AnimClip.FeatherDust:
            case AnimClip.Level2Coin:
            case AnimClip.Level3Puppy:
            case AnimClip.Level4Banana:
            case AnimClip.Level5Lobster:
            case AnimClip.Level6Pirate:
            case AnimClip.Level7TurkeyLeg:
            case AnimClip.Level8Trophy:
            case AnimClip.Level9Ball:
            case AnimClip.Level10Poster:
                this.mOnAnimationCompleted = this.OnLevelCompleted;
                break;

            case AnimClip.KingRandomRun:
                StartKingRandomRunAnimation();
                this.mOnAnimationCompleted = this.OnKingRandomRunCompleted;
                break;
            case AnimClip.StrikeBackLoopIdle:
                this.mOnAnimationCompleted = this.OnStrikeBackLoopIdleCompleted;
                break;
            case AnimClip.StrikeBackSpankWhenCatched:
            case AnimClip.StrikeBackDuctTapeWhenCatched:
            case AnimClip.StrikeBackBigDogWhenCatched:
            case AnimClip.StrikeBackWaterBucketWhenCatched:
            case AnimClip.StrikeBackKetchupWhenCatched:
                this.mOnAnimationCompleted = this.OnStrikeBackWhenCatchedCompleted;
                break;
            case AnimClip.LevelGreeting:

                // Hide king's root to avoid hidden the puppy when puppy play animation
                this.KingRoot.SetActive(false);

                // Set the mark to true which is for judge whether this animation is the first time of king and puppy casino animation
                isPlayPuppyAnimation = true;
                // The puppy restarts its mood frames from the first one for each greeting.
                mCurrentPuppyFrameIndex = 0;

                mPuppyUISprite.atlas = PuppySatateAtlas;

                // The mood is read once per greeting; every mood except Happy also shows the feed
                // button.
                PuppyHungryState state = this.GetPuppyHungryState();

                mCurrentPuppyFramesInfo = mFramesInfo.GetPuppyIdelFramesInfo(state);

                switch (state)
                {
                    case PuppyHungryState.Happy:
                        
                        this.PlayAnimation(AnimClip.PuppyHappy);
                        break;
                    case PuppyHungryState.Hungry:

                        this.PlayAnimation(AnimClip.PuppyHungry);
                        Instance.FeedPuppyBtn.SetActive(true);
                        break;
                    case PuppyHungryState.Sad:

                        this.PlayAnimation(AnimClip.PuppySad);
                        Instance.FeedPuppyBtn.SetActive(true);
                        break;
                    case PuppyHungryState.Starving:
                        
                        this.PlayAnimation(AnimClip.PuppyStarving);
                        Instance.FeedPuppyBtn.SetActive(true);
                        break;
                    case PuppyHungryState.VeryHungry:
                        
                        this.PlayAnimation(AnimClip.PuupyVeryHungry);
                        Instance.FeedPuppyBtn.SetActive(true);
                        break;
                }
                this.mOnAnimationCompleted = this.OnLevelGreetingCompleted;
                break;
            case AnimClip.StrikeBackSpank:
            case AnimClip.StrikeBackDuctTape:
            case AnimClip.StrikeBackBigDog:
            case AnimClip.StrikeBackWaterBucket:
            case AnimClip.StrikeBackKetchup:
                this.mOnAnimationCompleted = this.OnStrikeBackCompleted;
                break;

            default:
                break;
        }


        // Restore animation play process to the beginning.
        mCurrentKingFrameIndex = 0;
        // King frames are looked up for every clip, including clips that have no case above.
        mCurrentKingFramesInfo = mFramesInfo.GetKingFramesInfo(animationClip);
        // Three clips use an atlas already in hand and start at once: the scene's king-and-puppy
        // atlas, the preloaded strike atlas for catch clips, and the scene's run-back atlas.
        if (animationClip == AnimClip.KingPuppyIdle)
        {
            mKingUISprite.atlas = this.KingPuppyAtlas;
            this.mPuppyUISprite.atlas = KingPuppyAtlas;
            this.ResumeKingAnim();
            this.ResumeAnimation();
            this.UpdateKingSpriteType<UISprite>(animationClip);
        }
        else if (animationClip == AnimClip.StrikeBackBigDogWhenCatched ||
                 animationClip == AnimClip.StrikeBackDuctTapeWhenCatched ||
                 animationClip == AnimClip.StrikeBackKetchupWhenCatched ||
                 animationClip == AnimClip.StrikeBackSpankWhenCatched ||
                 animationClip == AnimClip.StrikeBackWaterBucketWhenCatched)
        {
            mKingUISprite.atlas = mStrikeKingAtlas;
            this.ResumeKingAnim();
            this.ResumeAnimation();
            this.UpdateKingSpriteType<UISprite>(animationClip);
            // Catch clips draw at order 4, matching the chase.
            SetSortingOrder(4);
        }
        else if (animationClip == AnimClip.KingRunBack)
        {
            mKingUISprite.atlas = this.KingRunBackAtlas;
            this.ResumeKingAnim();
            this.ResumeAnimation();
            this.UpdateKingSpriteType<UISprite>(animationClip);
        }
        else
        {
            // Load animation atlas first.
            string atlasName = GetAtlasName(animationClip);
            if (animationClip == AnimClip.LevelGreeting)
            {
                mPuppyUISprite.atlas = PuppySatateAtlas;
            }
            // An atlas already on the sprite is reused by name without reloading. For example, a
            // feather-dust clip right after another keeps its atlas, because
            // DestroyCurrentAnimationResource skipped the unload.
            if (this.mKingUISprite.atlas != null && atlasName.Equals(this.mKingUISprite.atlas.name))
            {
                this.ResumeKingAnim();
                this.ResumeAnimation();
            }
            else
            {
                // The run atlas was loaded by PlayStrikeBackKingGame, so the run starts
                // immediately.
                if (animationClip == AnimClip.KingRandomRun)
                {
                    this.ResumeKingAnim();
                    this.ResumeAnimation();
                    mKingUISprite.atlas = mKingRandomRunAtlas;
                    this.UpdateKingSpriteType<UISprite>(animationClip);
                }
                else
                {
                    // Every other clip sets both pause flags until its atlas arrives;
                    // UpdateAnimation does not run in the meantime.
                    this.PauseAnimation();
                    this.PauseKingAnim();
                    ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith(
                        (t) =>
                        {
                            // The load may finish after another clip has started. The atlas is
                            // applied only if its name still matches the current clip's atlas;
                            // otherwise the clock stays as the newer clip left it.
                            if (t.Result.name.Equals(this.GetAtlasName(this.mAnimationClip)))
                            {
                                mKingUISprite.atlas = t.Result;
                                this.ResumeKingAnim();
                                this.ResumeAnimation();
                                this.UpdateKingSpriteType<UISprite>(animationClip);
                            }
                        });
                }
            }
        }

        mAnimationClip = animationClip;
    }

    /// <summary>
    /// Maps time since the last feed, in UTC milliseconds, to a mood in 24-hour bands. Up to 24 h
    /// is Happy, up to 48 h Hungry, up to 72 h Sad, up to 96 h VeryHungry, and anything beyond is
    /// Starving. For example, a feed 30 h ago is 108,000,000 ms: above 86,400,000 and within
    /// 172,800,000, so Hungry.
    /// </summary>
    public PuppyHungryState GetPuppyHungryState()
    {
        // Whether the user has use puppy feeder.
        if (LocalUserAccount.GetInstance().feedpuppytimeinmillisecond != Global.InitialFeedPuppyTime)
        {
            long curTime = Global.GetCurrentUTCTime();

            long timeSinceFed = curTime - LocalUserAccount.GetInstance().feedpuppytimeinmillisecond;

            // The largest bound, 96 * 60 * 60 * 1000 = 345,600,000, still fits in an int before
            // being compared with the long.
            if (timeSinceFed <= 24 * 60 * 60 * 1000)
            {
                mPuppyHungryState = PuppyHungryState.Happy;
            }
            else if (timeSinceFed <= 48 * 60 * 60 * 1000)
            {
                mPuppyHungryState = PuppyHungryState.Hungry;
            }
            else if (timeSinceFed <= 72 * 60 * 60 * 1000)
            {
                mPuppyHungryState = PuppyHungryState.Sad;
            }
            else if (timeSinceFed <= 96 * 60 * 60 * 1000)
            {
                mPuppyHungryState = PuppyHungryState.VeryHungry;
            }
            else
            {
                mPuppyHungryState = PuppyHungryState.Starving;
            }
        }
        // An account still holding Global.InitialFeedPuppyTime skips the calculation and gets the
        // cached mood, which is Happy unless an earlier call changed it.
        return mPuppyHungryState;
    }


    /// Start King random run animation.
    private void StartKingRandomRunAnimation()
    {
        // Sets up one chase leg on the king's TweenPosition; skipped entirely in loop-idle mode.
        if (!Global.isPlayingLoopIdel)
        {
            SetSortingOrder(4);
            // Chase setup: the puppy is dimmed to half brightness, the bubble is hidden, taps on
            // the moving king are blocked, and the screen is masked.
            mPuppyUISprite.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
            BubbleManager.Instance.HideKingBubble();
            King.GetComponent<BoxCollider>().enabled = false;
            MaskManager.Instance.ShowMask(MaskManager.KingRandomRunTransparency);
            TweenPosition tp = this.mKingUISprite.GetComponent<TweenPosition>();
            // Each leg starts from where the previous leg ended.
            tp.from = this.mKingUISprite.transform.localPosition;
            tp.ResetToBeginning();

            // A coin left over from the previous leg disappears when the next leg starts, so it
            // can only be tapped during the pause.
            if (DropCoin.activeSelf)
            {
                DropCoin.SetActive(false);
            }

            // After ten random legs the counter reaches 0. That leg goes home, to (0, 0) in the
            // StrikeBackKing scene or the king's usual spot otherwise, and -1 tells
            // OnKingRandomRunCompleted to end the game.
            if (mCurrentKingRandomRunCount == 0)
            {
                mCurrentKingRandomRunCount = -1;
                tp.to = SceneManager.TargetScene.SceneName.Equals("StrikeBackKing") ?
                    new Vector3(0, 0) : 
                    new Vector3(-644.62f, 195.5f);
            }
            else
            {
                // Random target inside x -760..844 and y -385..342; the menus stay disabled while
                // legs run.
                tp.to = new Vector3(UnityEngine.Random.Range(-760f, 844f), UnityEngine.Random.Range(-385f, 342f));
                mCurrentKingRandomRunCount--;
                if (UpMenu.Instance != null)
                {
                    UpMenu.Instance.SetControlsDisabled();
                    DownMenu.Instance.SetControlsDisabled();
                }

                // Example: from (0, 0) to (300, 400) is 500 units, which reaches the threshold and
                // drops a coin; shorter legs drop none.
                float x = tp.to.x - tp.from.x;
                float y = tp.to.y - tp.from.y;
                float length = (float)Math.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));

                if (length >= 500)
                {
                    // The coin appears 0.05–0.1 s into the leg at the king's position at that
                    // moment, so it lands on the king's path.
                    float delay = UnityEngine.Random.Range(0.05f, 0.1f);

                    ExecuteTimer.ExecuteAfterSeconds(delay, () =>
                    {
                        DropCoin.SetActive(true);
                        DropCoin.transform.localPosition = King.transform.localPosition;
                    });
                }
            }

            // Speed is a constant 2100 units per second, so the 500-unit leg above takes about
            // 0.24 s.
            tp.duration = GetkingRandomRunTime(tp.from, tp.to);
            tp.enabled = true;

            // The orientation is 0 for a rightward leg and 1 otherwise; it is handed to the frame
            // source for the running frames.
            var orientation = (tp.to.x > tp.from.x ? 0 : 1);
            mFramesInfo.SetKingRandomRunOrientation(orientation);
        }
    }


    /// Stop all animations.
    public void StopAllAniamtion()
    {
        // Hard stop without callbacks: unlike StopAnimation, neither the target callback nor the
        // completion callback fires.
        this.PauseAnimation();
        mAnimationClip = AnimClip.None;
        KingRoot.SetActive(true);
        mKingUISprite.spriteName = string.Empty;
    }


    /// Stop playing of target animation
    public void StopAnimation(AnimClip animationClip)
    {
        // If another animation is playing or animation hasn't been played, ignore.
        if (mAnimationClip != animationClip || animationClip == AnimClip.None)
        {
            // Only the current clip can be stopped, so a stale stop request cannot end a newer
            // clip.
            return;
        }

        // Set as "None" to allow other animation be playable.
        this.PauseAnimation();
        // Cleared before the callbacks run, so a callback can start the next clip without
        // PlayAnimation dropping it as a repeat.
        mAnimationClip = AnimClip.None;

        if (mOnTargetAnimationFinished != null)
        {
            mOnTargetAnimationFinished();
            // Nulled after the call so it fires once. The completion handler, by contrast, stays
            // set until StartAnimation replaces it.
            mOnTargetAnimationFinished = null;
        }
        if (mOnAnimationCompleted != null)
        {
            mOnAnimationCompleted();
        }
    }

    private AnimClip GetStrikeBackWhenCatchedAnimClip(Global.StrikeType strikeType)
    {
        // Maps the strike type chosen on the button to its catch clip; unlisted values fall back
        // to duct tape.
        var state = AnimClip.StrikeBackDuctTapeWhenCatched;
        switch (strikeType)
        {
            case Global.StrikeType.DuctTape:
                state = AnimClip.StrikeBackDuctTapeWhenCatched;
                break;
            case Global.StrikeType.BigDog:
                state = AnimClip.StrikeBackBigDogWhenCatched;
                break;
            case Global.StrikeType.Spank:
                state = AnimClip.StrikeBackSpankWhenCatched;
                break;
            case Global.StrikeType.KetchUp:
                state = AnimClip.StrikeBackKetchupWhenCatched;
                break;
            case Global.StrikeType.WaterBucket:
                state = AnimClip.StrikeBackWaterBucketWhenCatched;
                break;
        }

        return state;
    }

    private AnimClip GetStrikeBackAnimClip(Global.StrikeType strikeType)
    {
        // Maps the strike type to its final strike clip, with the same duct-tape fallback.
        AnimClip state = AnimClip.StrikeBackDuctTape;
        switch (strikeType)
        {
            case Global.StrikeType.DuctTape:
                state = AnimClip.StrikeBackDuctTape;
                break;
            case Global.StrikeType.BigDog:
                state = AnimClip.StrikeBackBigDog;
                break;
            case Global.StrikeType.Spank:
                state = AnimClip.StrikeBackSpank;
                break;
            case Global.StrikeType.KetchUp:
                state = AnimClip.StrikeBackKetchup;
                break;
            case Global.StrikeType.WaterBucket:
                state = AnimClip.StrikeBackWaterBucket;
                break;
        }

        return state;
    }

    private int GetKingCatchedBonusCredits()
    {
        int result = mKingCatchedBonusCredits[0];
        if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
        {
            // Grades above the table's last index clamp to it; grade 14 with 11 entries uses index
            // 10.
            var index = (ExperienceManager.Instance.GetCurrentGrade() > (mKingCatchedBonusCredits.Length - 1) ?
                         (mKingCatchedBonusCredits.Length - 1) : ExperienceManager.Instance.GetCurrentGrade());
            result = mKingCatchedBonusCredits[index];
        }

        return result;
    }

    private float GetKingRandomRunWaitTime()
    {
        // Outside MainGame the first entry, 0.7 s, is used.
        float result = mKingRandomRunWaitTime[0];
        if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
        {
            var index = (ExperienceManager.Instance.GetCurrentGrade() > (mKingRandomRunWaitTime.Length - 1) ?
                         (mKingRandomRunWaitTime.Length - 1) : ExperienceManager.Instance.GetCurrentGrade());
            result = mKingRandomRunWaitTime[index];
        }

        return result;
    }

    private float GetkingRandomRunTime(Vector3 from, Vector3 to)
    {
        float x = to.x - from.x;
        float y = to.y - from.y;
        float length = (float)Math.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
        // Example: a leg of 1050 units lasts 0.5 s; a zero-length leg gets a duration of 0.
        return length / 2100;
    }


    /// React differently by setting the different sprite type (Ex. from UI sprite to sprite renderer) 
    private void UpdateKingSpriteType<T>(AnimClip animationState) where T : UnityEngine.Component
    {
        // Applies the per-clip position, scale and size of the king's UISprite. Every call passes
        // UISprite as T, so the check below tests whether King carries one.
        T WhichSpriteType = this.King.GetComponent<T>();
        // Unity objects convert to bool, so a missing component skips the whole layout.
        if (WhichSpriteType as UISprite)
        {
            mKingUISprite.enabled = true;
            if (animationState == AnimClip.LevelGreeting)
            {
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                // Levels 1–3 use a 300×300 frame; later levels use a 320×327 frame at a shifted
                // spot.
                if (LevelManager.Instance.CurrentLevel.Index <= 3)
                {
                    this.King.transform.localPosition = new Vector3(-666, 196, 0);
                    mKingUISprite.width = 300;
                    mKingUISprite.height = 300;
                }
                else
                {
                    this.King.transform.localPosition = new Vector3(-686, 211, 0);
                    mKingUISprite.width = 320;
                    mKingUISprite.height = 327;
                }
            }
            else if (animationState == AnimClip.KingPuppyIdle)
            {
                this.King.transform.localPosition = new Vector3(-676, 115, 0);
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                mKingUISprite.width = 306;
                mKingUISprite.height = 398;
            } 
            else if (animationState == AnimClip.FeatherDust || 
                animationState == AnimClip.Level2Coin || 
                animationState == AnimClip.Level3Puppy || 
                animationState == AnimClip.Level4Banana || 
                animationState == AnimClip.Level5Lobster || 
                animationState == AnimClip.Level6Pirate || 
                animationState == AnimClip.Level7TurkeyLeg || 
                animationState == AnimClip.Level8Trophy || 
                animationState == AnimClip.Level9Ball || 
                animationState == AnimClip.Level10Poster)
            {
                this.King.transform.localPosition = new Vector3(-645, 193, 0);
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                mKingUISprite.width = 450;
                mKingUISprite.height = 375;
            }
            else if (animationState == AnimClip.KingRandomRun)
            {
                this.King.transform.localPosition = new Vector3(-644.62f, 195.5f);
                this.King.transform.localScale = new Vector3(1f, 1f, 1f);
                mKingUISprite.width = 434;
                mKingUISprite.height = 384;
            }
            else if (animationState == AnimClip.StrikeBackLoopIdle)
            {
                // mKingUISprite sits on King, so this moves the same transform as King.transform.
                this.King.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                this.mKingUISprite.transform.localPosition = new Vector3(-676, 196, 0);
                mKingUISprite.width = 366;
                mKingUISprite.height = 472;
            }
            else if (animationState == AnimClip.StrikeBackSpank ||
                     animationState == AnimClip.StrikeBackBigDog ||
                     animationState == AnimClip.StrikeBackWaterBucket ||
                     animationState == AnimClip.StrikeBackDuctTape ||
                     animationState == AnimClip.StrikeBackKetchup)
            {
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                this.mKingUISprite.transform.localPosition = new Vector3(-676, 169, 0);
                mKingUISprite.width = 495;
                mKingUISprite.height = 472;
            }
            else if (animationState == AnimClip.StrikeBackSpankWhenCatched ||
                     animationState == AnimClip.StrikeBackBigDogWhenCatched ||
                     animationState == AnimClip.StrikeBackWaterBucketWhenCatched ||
                     animationState == AnimClip.StrikeBackDuctTapeWhenCatched ||
                     animationState == AnimClip.StrikeBackKetchupWhenCatched)
            {
                // Catch and run-back clips keep the current position, so the king is struck where
                // it stopped.
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                mKingUISprite.width = 495;
                mKingUISprite.height = 472;
            }
            else if (animationState == AnimClip.KingRunBack)
            {
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                mKingUISprite.width = 306;
                mKingUISprite.height = 398;
            }
            else
            {
                // Any other clip, including GameWin, falls back to the default spot at scale 1.5.
                this.King.transform.localPosition = this.mKingDefaultUISpritePosition;
                this.King.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                mKingUISprite.width = 306;
                mKingUISprite.height = 472;
            }
        }
    }

    private void UpdatePuppySpriteType<T>(AnimClip animationState) where T : UnityEngine.Component
    {
        T WhichSpriteType = this.Puppy.GetComponent<T>();
        // Clears the puppy frame, then either shows the UISprite or, for a SpriteRenderer puppy,
        // hides it and moves the object to the default 2D spot.
        mPuppyUISprite.spriteName = string.Empty;
        if (WhichSpriteType as UISprite)
        {
            mPuppyUISprite.enabled = true;
        }
        else if (WhichSpriteType as SpriteRenderer)
        {
            mPuppyUISprite.enabled = false;
            this.Puppy.transform.localPosition = this.mPuppyDefaultSprite2DPosition;
            this.Puppy.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
    }


    /// Pause update of animation
    void PauseAnimation()
    {
        mIsPause = true;
    }

    /// Resume udpate of animation
    void ResumeAnimation()
    {
        mIsPause = false;
    }

    /// Play level greeting animation.
    public void PlayLevelGreetingAnimation()
    {
        // The greeting is replaced by the idle loop only when both a free spin and an auto spin
        // are reported at once.
        if (!FreeSpinManager.Instance.IsInFreeSpin() || !AutoSpinManager.Instance.IsInAutoSpin())
        {
            BubbleManager.Instance.SetKingBubblePosition(new Vector3(-667, 130));
            EnterMyCasinoPanel.SetActive(false);
            BubbleManager.Instance.ResetKingBubblePosition();
            StartAnimation(AnimClip.LevelGreeting);
        } 
        else
        {
            StartAnimation(AnimClip.KingPuppyIdle);
        }
    }


    /// Get the atlas name of target animation, which will be used access the sprite in animation.
    private string GetAtlasName(AnimClip animationClip)
    {
        // Maps a clip to the atlas name used for loading and for the name checks in
        // UpdateKingAnimation and StartAnimation; clips with no entry get an empty name.
        string atlasName = string.Empty;

        switch (animationClip)
        {
            case AnimClip.LevelGreeting:
                // Example: level 3 gives Level3Greetings.
                atlasName = string.Format("Level{0}Greetings", LevelManager.Instance.CurrentLevel.Index);
                break;

            case AnimClip.KingPuppyIdle:
                atlasName = "KingPuppy";
                break;

            case AnimClip.FeatherDust:
                atlasName = "Level1Animation";
                break;

            case AnimClip.Level2Coin:
                // The level-symbol atlas names do not follow the clip's level number, so this
                // table has to be kept in step with the assets.
                atlasName = "Level9Animation";
                break;

            case AnimClip.Level3Puppy:
                atlasName = "Level2Animation";
                break;

            case AnimClip.Level4Banana:
                atlasName = "Level3Animation";
                break;

            case AnimClip.Level5Lobster:
                atlasName = "Level4Animation";
                break;

            case AnimClip.Level6Pirate:
                atlasName = "Level5Animation";
                break;

            case AnimClip.Level7TurkeyLeg:
                atlasName = "Level6Animation";
                break;

            case AnimClip.Level8Trophy:
                atlasName = "Level7Animation";
                break;

            case AnimClip.Level9Ball:
                atlasName = "Level8Animation";
                break;

            case AnimClip.Level10Poster:
                atlasName = "Level10Animation";
                break;

            case AnimClip.GameWin:
                // Built from the spin's win type and an index from the frame source: a win type
                // named X with index 2 yields X2.
                atlasName = SpinResult.Instance.WinType.ToString() + mFramesInfo.GetGameWinAnimationIndex();
                break;

            case AnimClip.StrikeBackBigDog:
            case AnimClip.StrikeBackBigDogWhenCatched:
                atlasName = "StrikeBack_BigDog";
                break;

            case AnimClip.StrikeBackDuctTape:
            case AnimClip.StrikeBackDuctTapeWhenCatched:
                atlasName = "StrikeBack_DuctTape";
                break;

            case AnimClip.StrikeBackKetchup:
            case AnimClip.StrikeBackKetchupWhenCatched:
                atlasName = "StrikeBack_Ketchup";
                break;

            case AnimClip.StrikeBackSpank:
            case AnimClip.StrikeBackSpankWhenCatched:
                atlasName = "StrikeBack_Spank";
                break;

            case AnimClip.StrikeBackWaterBucket:
            case AnimClip.StrikeBackWaterBucketWhenCatched:
                atlasName = "StrikeBack_WaterBucket";
                break;

            case AnimClip.KingRandomRun:
                atlasName = "KingRandomRun";
                break;

            // The run-back atlas is set on the sprite from the scene, not loaded by name.
            case AnimClip.KingRunBack:
                atlasName = KingRunBackAtlas.name;
                break;

            case AnimClip.StrikeBackLoopIdle:
                atlasName = "IdleLoop";
                break;

            case AnimClip.PuppyHappy:
            case AnimClip.PuppyHungry:
            case AnimClip.PuppySad:
            case AnimClip.PuppyStarving:
            case AnimClip.PuupyVeryHungry:
                atlasName = "puppy";
                break;

            default:
                break;
        }

        return atlasName;
    }


    public void EnterMyCasino()
    {
        // Leaves the intro: drops the king's atlas reference and asks Unity to unload unused
        // assets, followed by a GC pass so that atlas can be freed. It then plays the greeting.
        this.EnterMyCasinoPanel.SetActive(false);
        this.mKingUISprite.atlas = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        BubbleManager.Instance.HideKingBubble();

        SkipLevelGreetingWordsGameObj.SetActive(false);
        MaskManager.Instance.HideMask();

        PlayAnimation(AnimClip.LevelGreeting);
    }


    void PlayMainGameAnimation()
    {
		// An empty, non-null callback is stored with the idle request.
		PlayAnimation (AnimClip.KingPuppyIdle,()=>{});
    }


    public void SetShowLevelGreetings()
    {
    }


    public void PlayGameWinAnimation()
    {
        mNeedPlayGameWinAfterKingRunBack = false;

        // Nothing plays when the spin result says no king animation is needed.
        if (!SpinResult.Instance.NeedPlayKingAnim())
        {
            if (mAnimationClip == AnimClip.KingPuppyIdle)
            {
                int frameIndex;
                // The frame number is parsed from the sprite name after its first five characters;
                // a name that does not parse is logged and no win plays.
                if (!int.TryParse(mKingUISprite.spriteName.Substring(5), out frameIndex))
                {
                    Logger.Log("Try parse king frame failed.");
                    return;
                }

                // Frames 15–32 play the win at once, frames 33–40 defer it to the end of the idle
                // loop, and any other frame plays it unless loop-idle mode is on. For example,
                // frame 36 sets the flag, and OnKingPuppyIdleAnimationFinished starts the win.
                if (frameIndex >= 15 && frameIndex <= 32)
                {
                    PlayAnimation(AnimClip.GameWin);
                }
                else if (frameIndex > 32 && frameIndex <= 40)
                {
                    mNeedPlayGameWinAfterKingRunBack = true;
                }
                else if (!Global.isPlayingLoopIdel)
                {
                    PlayAnimation(AnimClip.GameWin);
                }
            }
            else
            {
                PlayAnimation(AnimClip.GameWin);
            }
        }
    }

    public void PlayPuppyHungryAnimation()
    {
    }

    /// King and puppy idle animation completed.
    private void OnKingPuppyIdleAnimationFinished()
    {
        if (mNeedPlayGameWinAfterKingRunBack)
        {
            mNeedPlayGameWinAfterKingRunBack = false;
            // A deferred win starts directly through StartAnimation, bypassing the priority check
            // and the free-spin remapping in PlayAnimation.
            StartAnimation(AnimClip.GameWin);
        }

        // The clip is cleared on the next frame, after StopAnimation has returned, and the spin
        // state is sampled then. A win started above keeps its clip, so it plays to its end.
        ExecuteTimer.ExecuteForNextUpdate(() =>
        {
            //Level9 FreeSpin and AutoSpin Condition
            if (this.mAnimationClip != AnimClip.GameWin)
            {
                this.mAnimationClip = AnimClip.None;
            }
            // Records, from the spin state on the next frame, whether the last free or auto spin
            // has been reached.
            if (FreeSpinManager.Instance.IsInFreeSpin() || AutoSpinManager.Instance.IsInAutoSpin())
            {
                if (FreeSpinManager.Instance.IsLastFreeSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
                {
                    isFinishedFreeSpinOrAutoSpin = true;
                }
                else
                {
                    isFinishedFreeSpinOrAutoSpin = false;
                }
            }
        });
    }

    protected void OnPuppyBark()
    {
        // Stop the current bark sound in case king's sound is obeyed.
        SoundManager.Instance.StopSound(Sound.PuppyBark);
        // Stopping first makes the bark restart from its beginning.
        SoundManager.Instance.PlaySound(Sound.PuppyBark);
    }


    /// Regist each game object click handler.
    private void RegistListner()
    {
        // All buttons share ClickHandler, which tells them apart by the clicked object; assigning
        // onClick replaces any earlier handler on these objects.
        UIEventListener.Get(EnterMyCasinoGameObj).onClick = ClickHandler;
        UIEventListener.Get(SetShowLevelGreetingsGameObj).onClick = ClickHandler;
        UIEventListener.Get(StrikeBackButton).onClick = ClickHandler;
        UIEventListener.Get(SkipLevelGreetingWordsGameObj).onClick = ClickHandler;
        UIEventListener.Get(King).onClick = ClickHandler;
        UIEventListener.Get(FeedPuppyBtn).onClick = ClickHandler;
        UIEventListener.Get(DropCoin).onClick = ClickHandler;
        UIEventListener.Get(DailyBonusPanelOKButton).onClick = ClickHandler;
    }


    /// The click event handler, which will handle all history of animation after clicked.
    private void ClickHandler(GameObject gameObj)
    {
        if (gameObj == King)
        {
            // Pays for the catch, with the label 100 units above the king. ShowBonusCredits raises
            // the total before the label below is refreshed, so the order matters.
            ShowBonusCredits(King.transform.localPosition + new Vector3(0, 100), GetKingCatchedBonusCredits());

            // The collider is switched off at once, so a second tap in the same pause cannot pay
            // twice.
            this.King.GetComponent<BoxCollider>().enabled = false;

            mCurrentKingStrikeBackHitCount++;
            StrikeBackTotalChips.text = Global.ConvertToString(mStrikeBackKingEarnedCredits);
            this.PlayAnimation(GetStrikeBackWhenCatchedAnimClip(mStrikeType));
            // The flag blocks the pending run timer from OnKingRandomRunCompleted; the catch
            // clip's completion starts the next run instead.
            mIsKingRandomRunClicked = true;
        }
        else if ((gameObj == EnterMyCasinoGameObj))
        {
            TableController.Instance.EndSlowlyWheel();
            this.EnterMyCasino();
        }
        else if (gameObj == SetShowLevelGreetingsGameObj)
        {
            this.SetShowLevelGreetings();
        }
        else if (gameObj == StrikeBackButton)
        {
            FunnelHelper.CreateGAFunnelEvent("Strike_ButtonClicked:" + FunnelHelper.Strike_Type);
            this.PlayStrikeBackKingGame(null, false);
        }
        else if ((gameObj == SkipLevelGreetingWordsGameObj))
        {
            if (BubbleManager.Instance.IsBubbleShowing)
            {
                // Skipping acts only while a bubble is showing. After the bubble hides, a greeting
                // that is still the current clip resumes both the king and the clock.
                BubbleManager.Instance.HideBubbleAnimated(() =>
                {
                    if (mAnimationClip == AnimClip.LevelGreeting)
                    {
                        ResumeKingAnim();
                        ResumeAnimation();
                    }
                });
            }
        }
        else if (gameObj == FeedPuppyBtn)
        {
            SceneManager.LoadScene(new Scene("FeedPuppy"));
        }
        else if (gameObj == DropCoin)
        {
            // The coin pays like a catch, with its label 50 units above the coin, and is hidden so
            // it pays once.
            ShowBonusCredits(DropCoin.transform.localPosition + new Vector3(0, 50), GetKingCatchedBonusCredits());
            DropCoin.SetActive(false);
            StrikeBackTotalChips.text = Global.ConvertToString(mStrikeBackKingEarnedCredits);
        }

    }

    private void ShowBonusCredits(Vector3 startPosition, int credits)
    {
        // When helping a friend, the chips only count toward the game total.
        if (!this.mIsHelpFriendStrikeBackKing)
        {
            GamePlayer.Instance.AddBonusCreditsToAccount(credits);
        }
        mStrikeBackKingEarnedCredits += credits;

        // The clone takes the template's parent so it lands in the same UI space.
        GameObject bonusCredits = GameObject.Instantiate(StrikeBackBonusCredits);
        bonusCredits.transform.parent = StrikeBackBonusCredits.transform.parent;
        bonusCredits.transform.localScale = new Vector3(1, 1, 1);
        bonusCredits.SetActive(true);

        string bonusCreditsStr = Global.ConvertToString(credits);
        bonusCredits.GetComponent<UILabel>().text = string.Format("+{0} Chips", bonusCreditsStr);

        // The label floats 100 units up from the start position while it fades, then is destroyed
        // once the fade's duration has elapsed.
        TweenPosition tp = bonusCredits.GetComponent<TweenPosition>();
        TweenAlpha ta = bonusCredits.GetComponent<TweenAlpha>();

        tp.enabled = true;
        tp.from = startPosition;
        tp.to = startPosition + new Vector3(0, 100);
        tp.ResetToBeginning();
        tp.PlayForward();

        ta.enabled = true;
        ta.ResetToBeginning();
        ta.PlayForward();

        ExecuteTimer.ExecuteAfterSeconds(ta.duration, () =>
        {
            GameObject.DestroyImmediate(bonusCredits, true);
        });
    }


    /// Play strike back king game
    /// </summary>
    /// <param name="onGameFinished">the action returns the number of lose credits</param>
    public void PlayStrikeBackKingGame(Action<int> onGameFinished, bool isHelpFriend = false)
    {
        // Prepares a game. It clears loop-idle mode, refills the run counter, ends any greeting
        // and preloads the run and strike atlases. It then stores the callback, resets the
        // earnings and shows the rules popup. Play itself begins when a popup button starts
        // StartPlayStrikeBackKingGame.
        Global.isPlayingLoopIdel = false;
        mCurrentKingRandomRunCount = mKingRandomRunCount;

        this.StopAnimation(AnimClip.LevelGreeting);

        // Set Loop Atlas before use it
        string atlasName = GetAtlasName(AnimClip.KingRandomRun);
        // When the run atlas loads, it goes onto the king sprite and into mKingRandomRunAtlas for
        // StartAnimation. KingRoot stays visible except when helping a friend or in the
        // StrikeBackKing scene.
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith(
            (t) =>
            {
                mKingUISprite.atlas = t.Result;
                mKingRandomRunAtlas = t.Result;
                if (isHelpFriend || SceneManager.TargetScene.SceneName.Equals("StrikeBackKing"))
                {
                    this.KingRoot.SetActive(false);
                } 
                else
                {
                    this.KingRoot.SetActive(true);
                }
            });

        // Load strike atlas
        string strikeAtlasName = GetAtlasName(GetStrikeBackAnimClip(mStrikeType));
        // The strike atlas follows the current strike type; the catch clips draw from it.
        ResourcesManager.Instance.LoadAtlasAsync(strikeAtlasName, false).ContinueWith((t) =>
        {
            mStrikeKingAtlas = t.Result;
        });

        mOnStrikeBackKingGameFinished = onGameFinished;
        mStrikeBackKingEarnedCredits = 0;
        mIsHelpFriendStrikeBackKing = isHelpFriend;

        this.StrikeBackPanel.SetActive(false);
        if (SkipLevelGreetingWordsGameObj.activeSelf)
        {
            SkipLevelGreetingWordsGameObj.SetActive(false);
        }
        BubbleManager.Instance.HideKingBubble();

        FeedPuppyBtn.SetActive(false);

        // The clock stays paused through the popups.
        this.PauseAnimation();

        Action showStrartPopupWindow = () =>
        {
            string message = null;
            if (Global.isDaliyBonusGame)
            {
                message = string.Format("Your Daily Bonus is Ready\n\n" +
                    "Let's play a game to collect it, here's how it works:\n\n" +
                    "King Bling will be running around the screen. When he stops to take a breath, tap on him to get free chips! " +
                    "He'll be dropping coins to distract you. Time is short, but a quick tapper can get the coin AND catch the King each time!");
            }
            else
            {
                message = string.Format("King Bling will be running around the screen. When he stops to take a breath, tap on him to get free chips! " +
                    "He'll be dropping coins to distract you. Time is short, but a quick tapper can get the coin AND catch the King each time!\n\n" +
                    "King Bling promises to be quiet afterward. For as long as he can, anyway!");
            }

            PopupWindowManager.Instance.ShowNormalPopupWindow(message, null, () => { }, null);
            if (Global.isDaliyBonusGame)
            {
                PopupWindowManager.Instance.ShowMiddleButton("Start Now",
                                                             PopupWindowManager.ButtonColor.Green,
                                                             () =>
                {
                    StartCoroutine(StartPlayStrikeBackKingGame());
                });
                PopupWindowManager.Instance.ShowRightButton("Close",
                                                            () =>
                {
                    // Closing the daily bonus offer clears the daily bonus flag and leaves for the
                    // Pre scene.
                    Global.isDaliyBonusGame = false;
                    PopupWindowManager.Instance.ClosePopupWindow();
                    SceneManager.LoadScene(new Scene("Pre"));
                }); 
            }
            else
            {
                PopupWindowManager.Instance.ShowMiddleButton("OK",
                                                             PopupWindowManager.ButtonColor.Green,
                                                             () =>
                {
                    StartCoroutine(StartPlayStrikeBackKingGame());
                });
            }
        };

        // In the StrikeBackKing scene, outside the daily bonus, a help popup comes first, and its
        // OK button opens the rules popup.
        if (SceneManager.TargetScene.SceneName.Equals("StrikeBackKing") && !Global.isDaliyBonusGame)
        {
            PopupWindowManager.Instance.ShowNormalPopupWindow
                (string.Format("Help me fight the dictatorship and survive the island. \nEach time you whack the King, you help me earn {0} chips. " +
                    "\nMy puppy will be fine with your help.", GetKingCatchedBonusCredits()));
            PopupWindowManager.Instance.ShowCloseButton(false);
            PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green,
                () =>
                {
                    PopupWindowManager.Instance.ClosePopupWindow();
                    showStrartPopupWindow();
                });
        }
        else
        {
            showStrartPopupWindow();
        }

        if (SceneManager.TargetScene.SceneName.Equals("StrikeBackKing"))
        {
            Puppy.SetActive(false);
        }
    }

    /// <summary>
    /// Coroutine started from a popup button. It shows the counters, resets them and closes the
    /// popup. It then counts 3, 2, 1 one second apart, so the music and the first run begin about
    /// three seconds after the tap.
    /// </summary>
    IEnumerator StartPlayStrikeBackKingGame()
    {
        if (Global.isDaliyBonusGame)
        {
            KingRoot.SetActive(false);
            StrikeBackTotalChipsPanel.SetActive(true);
        }
        StrikeBackCountDownPanel.SetActive(true);
        mCurrentKingRandomRunCount = mKingRandomRunCount;
        mCurrentKingStrikeBackHitCount = 0;
        // The counter shows 10 before the first run.
        StrikeBackCountDown.text = mKingRandomRunCount.ToString();

        PopupWindowManager.Instance.ClosePopupWindow();

        // The start-count label's grandparent holds the whole overlay; its parent carries the pop
        // tween replayed for each number.
        this.StrikeBackStartCountDown.transform.parent.parent.gameObject.SetActive(true);
        UITweener startCountDownTweener = this.StrikeBackStartCountDown.transform.parent.GetComponent<UITweener>();
        startCountDownTweener.enabled = true;

        int countDown = 3;
        while (countDown > 0)
        {
            this.StrikeBackStartCountDown.text = countDown.ToString();
            startCountDownTweener.PlayForward();

            yield return new WaitForSeconds(1);

            countDown--;
        }

        this.StrikeBackStartCountDown.transform.parent.parent.gameObject.SetActive(false);

        SoundManager.Instance.PlaySound(Sound.Level1Background, false);
        PlayAnimation(AnimClip.KingRandomRun);
    }

    /// <summary>
    /// Shows the button with a random strike, or shrinks it away. Showing picks the strike, logs a
    /// funnel event, plays the grow tween and restarts the arrow blink. Hiding plays the shrink
    /// tween and deactivates the panel and the blink when the tween ends.
    /// </summary>
    public void ShowStrikeBackButton(bool show)
    {
        var tweenLarger = StrikeBackPanel.GetComponents<TweenScale>().FirstOrDefault(t => t.tweenGroup == (int)TweenGroup.Larger);
        var tweenSmaller = StrikeBackPanel.GetComponents<TweenScale>().FirstOrDefault(t => t.tweenGroup == (int)TweenGroup.Smaller);

        if (show)
        {
            // Random.Range(0, 6) returns 0–5. Cases 0 and 2 both choose duct tape, so duct tape
            // comes up 2 times in 6 and each other strike 1 time in 6.
            switch (UnityEngine.Random.Range(0, 6))
            {
                case 0:
                    mStrikeType = Global.StrikeType.DuctTape;
                    StrikeBackLabel.text = "Duct Tape Him";
                    FunnelHelper.Strike_Type = "DuctTape";
                    break;
                case 1:
                    mStrikeType = Global.StrikeType.BigDog;
                    StrikeBackLabel.text = "Launch Big Dog";
                    FunnelHelper.Strike_Type = "BigDog";
                    break;
                case 2:
                    mStrikeType = Global.StrikeType.DuctTape;
                    StrikeBackLabel.text = "Duct Tape Him";
                    FunnelHelper.Strike_Type = "DuctTape";
                    break;
                case 3:
                    mStrikeType = Global.StrikeType.Spank;
                    StrikeBackLabel.text = "Whack Him";
                    FunnelHelper.Strike_Type = "Spank";
                    break;
                case 4:
                    mStrikeType = Global.StrikeType.KetchUp;
                    StrikeBackLabel.text = "Ketchup";
                    FunnelHelper.Strike_Type = "Ketchup";
                    break;
                case 5:
                    mStrikeType = Global.StrikeType.WaterBucket;
                    StrikeBackLabel.text = "Dump Water";
                    FunnelHelper.Strike_Type = "DumpWater";
                    break;
            }
            FunnelHelper.CreateGAFunnelEvent("Strike_ButtonShown:" + FunnelHelper.Strike_Type);
            tweenLarger.ResetToBeginning();
            tweenLarger.enabled = true;
            tweenLarger.PlayForward();

            tweenSmaller.enabled = false;

            StrikeBackPanel.SetActive(true);

            // Stopping by name before starting keeps a single blink loop running.
            this.StopCoroutine("BlinkArrow");
            this.StartCoroutine("BlinkArrow");
        }
        else
        {
            tweenSmaller.ResetToBeginning();
            tweenSmaller.enabled = true;
            tweenSmaller.PlayForward();

            tweenLarger.enabled = false;

            // Deactivation waits for the shrink tween's duration, so the shrink is visible.
            ExecuteTimer.ExecuteAfterSeconds(tweenSmaller.duration, () =>
            {
                this.StopCoroutine("BlinkArrow");
                StrikeBackPanel.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Each level-1 entry point restarts its coroutine by name, cutting off a running copy so only
    /// one sequence drives the reel sprites.
    /// </summary>
    public void Level1IconBarAnimation()
    {
        this.StopCoroutine("Level1IconBarAnimationEnumerator");
        StartCoroutine("Level1IconBarAnimationEnumerator");
    }

    public void Level1IconCasinoAnimation()
    {
        this.StopCoroutine("Level1IconCasinoAnimationEnumerator");
        StartCoroutine("Level1IconCasinoAnimationEnumerator");
    }


    public void Level1IconStrickAnimation()
    {
        this.StopCoroutine("Level1IconStrickAnimationEnumerator");
        StartCoroutine("Level1IconStrickAnimationEnumerator");
    }

    /// <summary>
    /// Points every winning reel sprite's overlay at the given atlas and frame; wild symbols show
    /// WILD instead of the frame.
    /// </summary>
    private void switchIconsAnimation(string spriteName, UIAtlas atlas)
    {
        if (winningSpriteGroup != null)
        {
            foreach (var winningSprite in winningSpriteGroup)
            {
                winningSprite.transform.FindChild("scaleObject").GetComponent<UISprite>().atlas = atlas;
                if (!winningSprite.GetComponent<UISprite>().spriteName.StartsWith("WILD"))
                {
                    winningSprite.transform.FindChild("scaleObject").GetComponent<UISprite>().spriteName = spriteName;

                }
                else
                {
                    winningSprite.transform.FindChild("scaleObject").GetComponent<UISprite>().spriteName = "WILD";
                }
            }
        }
    }

    /// <summary>
    /// True shows the overlays and hides the base reel sprites, and false reverses this. The flag
    /// is updated even when no group is set.
    /// </summary>
    private void openIconsAnimation(bool value)
    {
        if (winningSpriteGroup != null)
        {
            foreach (var winningSprite in winningSpriteGroup)
            {
                winningSprite.transform.FindChild("scaleObject").GetComponent<UISprite>().enabled = value;
                winningSprite.GetComponent<UISprite>().enabled = !value;
            }
        }
        isPlayingIconsAnimation = value;
    }

    /// <summary>
    /// Waits for the icon animation atlas and shows the overlays. It plays 16 frames 0.0343 s
    /// apart, about 0.55 s in all, then reloads the wheel icon atlas to show the plain symbol and
    /// hides the overlays again.
    /// </summary>
    IEnumerator Level1IconStrickAnimationEnumerator()
    {
        bool isWaiting = true;
        UIAtlas atlas = null;
        string atlasName = string.Format("Level1IconsAnimation");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            isWaiting = false;
        });

        // Polls once per frame until the load callback clears isWaiting.
        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }

            yield return null;
        }
        openIconsAnimation(true);
        switchIconsAnimation("OBJECT8_01", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_02", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_03", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_04", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_05", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_06", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_07", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_08", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_09", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_10", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_11", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_12", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_13", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_14", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_15", atlas);
        yield return new WaitForSeconds(0.0343f);

        switchIconsAnimation("OBJECT8_16", atlas);
        yield return new WaitForSeconds(0.0343f);

        //back to origin icons
        switchIconsAnimation("OBJECT8", atlas);
        isWaiting = true;
        atlas = null;
        atlasName = string.Format("Level1WheelIcons");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }
        switchIconsAnimation("OBJECT8", atlas);
        openIconsAnimation(false);
    }


    /// <summary>
    /// Same structure, with 19 frames on uneven delays (0.1 s, 0.03367 s and one of 0.0677 s),
    /// about 1.2 s in all.
    /// </summary>
    IEnumerator Level1IconCasinoAnimationEnumerator()
    {
        bool isWaiting = true;
        UIAtlas atlas = null;
        string atlasName = string.Format("Level1IconsAnimation");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }
        openIconsAnimation(true);
        switchIconsAnimation("OBJECT6_01", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_02", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_03", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_04", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_05", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_06", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_07", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_08", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_09", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_10", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_11", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_12", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_13", atlas);
        yield return new WaitForSeconds(0.0677f);

        switchIconsAnimation("OBJECT6_14", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_15", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_16", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_17", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6_18", atlas);
        yield return new WaitForSeconds(0.1f);

        switchIconsAnimation("OBJECT6_19", atlas);
        yield return new WaitForSeconds(0.03367f);

        switchIconsAnimation("OBJECT6", atlas);
        isWaiting = true;
        atlas = null;
        atlasName = string.Format("Level1WheelIcons");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }
        switchIconsAnimation("OBJECT6", atlas);
        openIconsAnimation(false);
    }

    /// <summary>
    /// Same structure, with 17 frames 0.0413 s apart, about 0.70 s in all.
    /// </summary>
    IEnumerator Level1IconBarAnimationEnumerator()
    {
        bool isWaiting = true;
        UIAtlas atlas = null;
        string atlasName = string.Format("Level1IconsAnimation");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }
        openIconsAnimation(true);
        switchIconsAnimation("OBJECT5_01", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_02", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_03", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_04", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_05", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_06", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_07", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_08", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_09", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_10", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_11", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_12", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_13", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_14", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_15", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_16", atlas);
        yield return new WaitForSeconds(0.0413f);

        switchIconsAnimation("OBJECT5_17", atlas);
        yield return new WaitForSeconds(0.0413f);

        //back to origin icons
        switchIconsAnimation("OBJECT5", atlas);
        isWaiting = true;
        atlas = null;
        atlasName = string.Format("Level1WheelIcons");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }
        switchIconsAnimation("OBJECT5", atlas);
        openIconsAnimation(false);
    }

    public void Level3PuppyIconAnimation()
    {
        // Starts the puppy symbol sequence only when the animated symbol has a sprite name;
        // restarting by name replaces any copy in flight.
        if (SpinResult.Instance.GetAnimatedSymbolSprite().spriteName != null)
        {
            this.StopCoroutine("SetLevel3PuppyIconAnimationEnumerator");
            this.StartCoroutine("SetLevel3PuppyIconAnimationEnumerator");
        }
    }

    /// <summary>
    /// Takes about 2.23 s in all. The puppy frames rise to 04 twice, each time with the growl sound
    /// (stopped and replayed the second time), then settle back to frame 01.
    /// </summary>
    IEnumerator SetLevel3PuppyIconAnimationEnumerator()
    {
        //0.1333 secs change a frame
        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_01";
        yield return new WaitForSeconds(0.1333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_02";
        yield return new WaitForSeconds(0.1333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_03";
        yield return new WaitForSeconds(0.6667f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_04";

        SoundManager.Instance.PlaySound(Sound.Level3PuppyGrowls);

        yield return new WaitForSeconds(0.1333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_03";
        yield return new WaitForSeconds(0.2666f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_04";
        SoundManager.Instance.StopSound(Sound.Level3PuppyGrowls);
        SoundManager.Instance.PlaySound(Sound.Level3PuppyGrowls);

        yield return new WaitForSeconds(0.1333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_03";
        yield return new WaitForSeconds(0.5f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_02";
        yield return new WaitForSeconds(0.1333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Puppy_Icon_01";
        yield return new WaitForSeconds(0.1333f);
    }
	
    public void Level5LobsterAnimation()
    {
        this.StopCoroutine("SetLevel5LobsterAnimationEnumerator");
        this.StartCoroutine("SetLevel5LobsterAnimationEnumerator");
		
    }

    IEnumerator SetLevel5LobsterAnimationEnumerator()
    {
        // Uses the King's LevelAnimationIcon child, filled from the atlas returned for
        // Level4Animation. GetAtlasName gives that same name for Level5Lobster. The child shows
        // frames 26–30 about 0.033 s apart and is then hidden.
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().atlas = ResourcesManager.Instance.GetUIAtlas("Level4Animation");
        King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "Lobster_26";
        King.transform.FindChild("LevelAnimationIcon").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.0333f);
		King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "Lobster_27";

        yield return new WaitForSeconds(0.0333f);
		King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "Lobster_28";

        yield return new WaitForSeconds(0.0333f);
		King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "Lobster_29";

        yield return new WaitForSeconds(0.0333f);
		King.transform.FindChild("LevelAnimationIcon").gameObject.GetComponent<UISprite>().spriteName = "Lobster_30";

        //back to origin icon
        yield return new WaitForSeconds(0.0333f);
		King.transform.FindChild("LevelAnimationIcon").gameObject.SetActive(false);
		
        yield return new WaitForSeconds(0.0333f);
    }

    public void Level6PirateAnimation()
    {
        this.StopCoroutine("SetLevel6PirateAnimationEnumerator");
        this.StartCoroutine("SetLevel6PirateAnimationEnumerator");
    }

    IEnumerator SetLevel6PirateAnimationEnumerator()
    {
        // Takes about 1.67 s in all: the pirate frames climb to 05 with the boo sound, then step
        // back down to 01.
        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_01";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_02";
        yield return new WaitForSeconds(0.0667f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_03";
        yield return new WaitForSeconds(0.0667f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_04";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_05";

        SoundManager.Instance.PlaySound(Sound.Level6PirateBoo);

        yield return new WaitForSeconds(0.4f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_04";
        yield return new WaitForSeconds(0.2667f);

        //back to origin icon
        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_03";
        yield return new WaitForSeconds(0.0667f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_02";
        yield return new WaitForSeconds(0.0667f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Pirate_Icon_01";
        yield return new WaitForSeconds(0.0667f);
    }

    public void LevelFeatherDustAnimation()
    {
        // Only a symbol currently showing OBJECT2 gets the feather-dust sequence.
        if (SpinResult.Instance.GetAnimatedSymbolSprite().spriteName == "OBJECT2")
        {
            this.StopCoroutine("SetLevelFeatherDustAnimationEnumerator");
            this.StartCoroutine("SetLevelFeatherDustAnimationEnumerator");
        }
    }

    IEnumerator SetLevelFeatherDustAnimationEnumerator()
    {
        //Preload all feather dust animation sprites
        bool isWaiting = true;
        // The symbol switches to the icon animation atlas inside the load callback. It plays the
        // frames (0.5 s, two 0.1 s steps, then 0.3333 s steps alternating back to 03). Reloading
        // the wheel icon atlas then restores OBJECT2, and the coroutine ends once that restore has
        // run.
        UIAtlas atlas = null;
        string atlasName = string.Format("Level1IconsAnimation");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            SpinResult.Instance.GetAnimatedSymbolSprite().atlas = atlas;
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_01";
        // 15 / 30 = 0.5 s; the next two waits are 2 / 20 = 0.1 s each.
        yield return new WaitForSeconds(15f / 30.0f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_02";
        yield return new WaitForSeconds(2f / 20.0f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_03";
        yield return new WaitForSeconds(2f / 20.0f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_07";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_03";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_06";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_03";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_05";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_03";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_04";
        yield return new WaitForSeconds(0.3333f);

        SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "L1_03_03";

        //back to origin icons
        isWaiting = true;
        atlas = null;
        atlasName = string.Format("Level1WheelIcons");
        ResourcesManager.Instance.LoadAtlasAsync(atlasName, false).ContinueWith((t) =>
        {
            atlas = t.Result;
            SpinResult.Instance.GetAnimatedSymbolSprite().atlas = atlas;
            SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "OBJECT2";
            isWaiting = false;
        });

        while (isWaiting)
        {
            if (!isWaiting)
            {
                break;
            }
            yield return null;
        }
    }


    public void KingFeatherDustRunRight()
    {
        // The bool reaches SetKingFeatherDustRunPositionEnumerator as its direction; starting by
        // name lets StopKingFeatherDustRun stop it.
        this.StartCoroutine("SetKingFeatherDustRunPositionEnumerator", true);
    }


    public void KingFeatherDustRunLeft()
    {
        this.StartCoroutine("SetKingFeatherDustRunPositionEnumerator", false);
    }


    public void StopKingFeatherDustRun()
    {
        // Stops every arc coroutine started by name. PlayAnimation calls it right after starting
        // the idle loop, which has already resumed the clock.
        this.StopCoroutine("SetKingFeatherDustRunPositionEnumerator");
    }


    public void WaitKingRunning()
    {
        // Freezes frame stepping for the length of the king's position tween, then clears both
        // pause flags.
        this.PauseAnimation();

        ExecuteTimer.ExecuteAfterSeconds(this.mKingUISprite.GetComponent<TweenPosition>().duration, () =>
        {
            this.ResumeKingAnim();
            this.ResumeAnimation();
        });
    }

    IEnumerator BlinkArrow()
    {
        // Endless two-frame blink at 0.3 s per frame; only StopCoroutine by name ends it.
        while (true)
        {
            StrikeBackArrow.spriteName = "Arrow_Blinking_Frame01";
            yield return new WaitForSeconds(0.3f);
            StrikeBackArrow.spriteName = "Arrow_Blinking_Frame02";
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void UpdateLevel2CoinWheelIcon()
    {
        // Does nothing when no animated symbol exists.
        if (SpinResult.Instance.GetAnimatedSymbolSprite() != null)
        {
            SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Coin_Icon_02";
        }
    }

    IEnumerator SetKingFeatherDustRunPositionEnumerator(bool right)
    {
        // Pauses the clock, then moves the king one arc position per rendered frame. With right =
        // true it goes from the default feather-dust spot to the animated symbol; with false it
        // goes back. The clock resumes when the run is done.
        this.PauseAnimation();

        int wheelIndex = SpinResult.Instance.GetAnimatedWheelIndex();
        int iconIndex = SpinResult.Instance.GetAnimatedIconIndex();

        int currentPosition = 0;
        // Symbols further along get more steps. Wheel and icon both under 2 give 6 steps;
        // otherwise a wheel under 4 gives 7, and anything else gives 8. For example, wheel 1 and
        // icon 3 give 7 steps, which is 8 placements over 8 frames.
        int totalFrame = wheelIndex < 2 && iconIndex < 2 ? 6 : (wheelIndex < 4 ? 7 : 8);

        Vector3 targetPosition = SpinResult.Instance.GetAnimatedSymbolPosition();

        while (true)
        {
            // Positions run from 0 to totalFrame inclusive, so there are totalFrame + 1
            // placements; the left run walks the same positions in reverse.
            if (currentPosition <= totalFrame)
            {
                int currentPos = right ? currentPosition : totalFrame - currentPosition;

                this.SetKingFeatherDustRunPosition(targetPosition, totalFrame, currentPos);
                currentPosition++;
            }
            else
            {
                this.ResumeKingAnim();
                this.ResumeAnimation();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Places the king on a circular arc of radius 900 between the default feather-dust spot (x1,
    /// y1) and a point offset from the symbol (x2, y2), at step currentPosition of totalFrame.
    /// </summary>
    private void SetKingFeatherDustRunPosition(Vector2 targetPosition, int totalFrame, int currentPosition)
    {
        float x1 = this.mKingDefaultFeatherDustPosition.x;
        float y1 = this.mKingDefaultFeatherDustPosition.y;

        float x2 = 0;
        float y2 = 0;

        // Base offset from the symbol, adjusted per level; level 5 and unlisted levels keep the
        // base offset.
        x2 = targetPosition.x + (-127);
        y2 = targetPosition.y + (-98);

        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                x2 += 20;
                y2 -= 25;
            
                break;
            case 2:
                x2 += 30;
                y2 -= 130;
                break;
            case 3:
                x2 += 128;
                y2 -= 40;
                break;
            case 4:
                x2 += 100;
                y2 -= 150;
                break;
            case 6:
                x2 += 180;
                y2 -= 230;
                break;
            case 7:
                x2 += 80;
                y2 -= 120;
                break;
            case 8:
                x2 -= 35;
                y2 -= 30;
                break;
            case 9:
                x2 += 80;
                y2 += 80;
                break;
            case 10:
                x2 += 90;
                y2 -= 60;
                break;
            default:
                break;
        }

        // dl is the straight distance between the two ends; the arc exists only when dl / 2 / 900
        // is at most 1, so when the ends are at most 1800 apart.
        float dl = Mathf.Sqrt(Mathf.Pow((x2 - x1), 2) + Mathf.Pow((y2 - y1), 2));
        // For a circle of radius 900 through both ends, ua is the angle between the chord and the
        // radius at an end, and up = π − 2·ua is the angle the arc spans at the centre.
        float ua = Mathf.Acos(dl / 2 / 900);
        float up = Mathf.PI - ua * 2;

        // uv is the chord's slope angle, taken from the absolute differences; ad = ua − uv
        // combines it with the arc angle to rotate the offsets below.
        float uv = Mathf.Atan(Mathf.Abs(y2 - y1) / Mathf.Abs(x2 - x1));
        float ad = ua - uv;

        // a is the chord from the start to the point that lies currentPosition / totalFrame along
        // the arc: 2·900·sin of half the swept angle. At step 0 it is 0, so the king starts at
        // (x1, y1).
        float a = 1800 * Mathf.Sin((up / (totalFrame * 2) * currentPosition));
        // b is the base angle of the isosceles triangle formed by the start, the circle's centre
        // and the current point. Subtracting ad gives the direction along which w is added to x
        // and v is subtracted from y.
        float b = (Mathf.PI - up / totalFrame * currentPosition) / 2;

        float c = b - ad;
        float v = a * Mathf.Sin(c);
        float w = a * Mathf.Cos(c);
        float l1 = x1 + w;
        float l2 = y1 - v;

        // The last step snaps exactly onto the target, so rounding cannot leave the king short of
        // it.
        if (totalFrame == currentPosition)
        {
            l1 = x2;
            l2 = y2;
        }

        King.transform.localPosition = new Vector3(l1, l2);
    }

    /// <summary>
    /// Pulses the remaining-runs label: a 0.07 s scale-up, then the new count is written and the
    /// tween plays in reverse. For example, after the first leg the counter is 9, so the label
    /// changes from 10 to 9 at the peak.
    /// </summary>
    private void ShowCountDownAnimation()
    {
        if (!StrikeBackCountDownPanel.activeSelf)
            StrikeBackCountDownPanel.SetActive(true);

        TweenScale countDownTweener = this.StrikeBackCountDown.parent.GetComponent<TweenScale>();
        // The duration is overwritten on every call, so the pulse always takes 0.07 s each way.
        countDownTweener.duration = 0.07f;
        countDownTweener.enabled = true;

        countDownTweener.PlayForward();

        ExecuteTimer.ExecuteAfterSeconds(countDownTweener.duration, () =>
        {
            this.StrikeBackCountDown.text = mCurrentKingRandomRunCount.ToString();
            countDownTweener.enabled = true;
            countDownTweener.PlayReverse();
        });
    }
}
