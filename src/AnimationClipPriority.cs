/*
 * Defines the animation clip identifiers and a scene singleton that ranks them. Start builds a
 * table that pairs each clip with a numeric level, and CompareAnimation looks up two clips and
 * returns the one with the higher level. On a tie it returns the input clip. The table is only
 * filled in Start, so CompareAnimation cannot be used before this component's Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The values are set explicitly, and None sits in the middle at 25. The priority table matches
/// entries by value, not by position, so any clip passed to CompareAnimation needs its own entry
/// added in Start.
/// </summary>
public enum AnimClip
{
	Level1KingPuppyFaint = 0,
	Level2Coin = 1,
	Level3Puppy = 2,
	Level3PuppyIcon = 3,
	Level4Banana = 4,
	Level5Lobster =5,
	Level6Pirate = 6,
	Level7TurkeyLeg = 7,
	Level8Trophy = 8,
	Level9Ball = 9,
	Level10Poster = 10,
	GameWin = 11,
	KingPuppyIdle = 12,
	KingPuppyStop = 13,
	KingRandomRun = 14,
	KingRunBack = 15,
	LevelGreeting = 16,
	PuppyEating = 17,
	PuppyHappy = 18,
	PuppyHungry = 19,
	PuppyStarving = 20,
	PuppySad = 21,
	PuupyVeryHungry = 22,
	FeatherDust = 23,
	GetPlusOnePlateOfFood = 24,
	None = 25,
	StrikeBackBigDog = 26,
	StrikeBackBigDogWhenCatched = 27,
	StrikeBackDuctTape = 28,
	StrikeBackDuctTapeWhenCatched = 29,
	StrikeBackKetchup = 30,
	StrikeBackKetchupWhenCatched = 31,
	StrikeBackSpank = 32,
	StrikeBackSpankWhenCatched = 33,
	StrikeBackWaterBucket = 34,
	StrikeBackWaterBucketWhenCatched = 35,
	StrikeBackLoopIdle = 36
}

public class AnimationClipPriority : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake. If several instances exist, the last one to wake is the one kept.
	/// </summary>
	public static AnimationClipPriority Instance;

	/// <summary>
	/// Null until Start runs. Entries are searched linearly by clip, and the first match wins.
	/// </summary>
	private List<Priority> _animationPriority;

	/// <summary>
	/// Holds one clip and its level. A higher level means the clip is more likely to be the one
	/// kept.
	/// </summary>
	private class Priority{
		private AnimClip _animClip;
		private int _level;
		public Priority(AnimClip animClip, int level){
			AnimClip = animClip;
			Level = level;
		}

		public AnimClip AnimClip{
			get{ return _animClip;}
			set{ _animClip = value;}
		}

		public int Level{
			get{ return _level;}
			set{ _level = value;}
		}
	}


	void Awake()
	{
		// Setting the instance in Awake lets other components grab the reference in their own
		// Start, but the table may still be empty at that point.
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Levels used: 0 for None; 1 for GameWin and every StrikeBack clip; 2 for the level items
		// and FeatherDust; 3 for the King and Puppy routine clips and LevelGreeting.
		_animationPriority = new List<Priority>();

		_animationPriority.Add(new Priority(AnimClip.GameWin,1));
		_animationPriority.Add(new Priority(AnimClip.KingPuppyIdle,3));
		_animationPriority.Add(new Priority(AnimClip.KingPuppyStop,3));
		_animationPriority.Add(new Priority(AnimClip.KingRandomRun,3));
		_animationPriority.Add(new Priority(AnimClip.KingRunBack,3));
		_animationPriority.Add(new Priority(AnimClip.Level10Poster,2));
		_animationPriority.Add(new Priority(AnimClip.FeatherDust,2));
		_animationPriority.Add(new Priority(AnimClip.Level2Coin,2));
		_animationPriority.Add(new Priority(AnimClip.Level3Puppy,2));
		_animationPriority.Add(new Priority(AnimClip.Level3PuppyIcon,2));
		_animationPriority.Add(new Priority(AnimClip.Level4Banana,2));
		_animationPriority.Add(new Priority(AnimClip.Level5Lobster,2));
		_animationPriority.Add(new Priority(AnimClip.Level6Pirate,2));
		_animationPriority.Add(new Priority(AnimClip.Level7TurkeyLeg,2));
		_animationPriority.Add(new Priority(AnimClip.Level8Trophy,2));
		_animationPriority.Add(new Priority(AnimClip.Level9Ball,2));
		_animationPriority.Add(new Priority(AnimClip.LevelGreeting,3));
		_animationPriority.Add(new Priority(AnimClip.None,0));
		_animationPriority.Add(new Priority(AnimClip.PuppyEating,3));
		_animationPriority.Add(new Priority(AnimClip.PuppyHappy,3));
		_animationPriority.Add(new Priority(AnimClip.PuppyHungry,3));
		_animationPriority.Add(new Priority(AnimClip.PuppySad,3));
		_animationPriority.Add(new Priority(AnimClip.PuppyStarving,3));
		_animationPriority.Add(new Priority(AnimClip.PuupyVeryHungry,3));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackBigDog,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackBigDogWhenCatched,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackDuctTape,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackDuctTapeWhenCatched,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackKetchup,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackKetchupWhenCatched,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackLoopIdle,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackSpank,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackSpankWhenCatched,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackWaterBucket,1));
		_animationPriority.Add(new Priority(AnimClip.StrikeBackWaterBucketWhenCatched,1));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public AnimClip CompareAnimation(AnimClip currentClip, AnimClip inputClip)
	{
		
		// List.Find returns null when no entry matches, so the Level access below would throw for
		// an unlisted clip.
		Priority currentClipPriority = _animationPriority.Find(p => p.AnimClip == currentClip);
		Priority inputClipPriority = _animationPriority.Find(p => p.AnimClip == inputClip);
		
		// The comparison is strict, so on a tie the input clip wins. Example: current PuppyHappy
		// (3) against input Level2Coin (2) returns PuppyHappy. Current Level2Coin (2) against
		// input Level4Banana (2) returns Level4Banana. Current None (0) against input GameWin (1)
		// returns GameWin.
		if(currentClipPriority.Level > inputClipPriority.Level)
		{
			return currentClipPriority.AnimClip;
		}
		
		return inputClipPriority.AnimClip;
	}

}
