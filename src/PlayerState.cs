/*
 * Keeps the running state of one level attempt: shots left, items caught and a score built from
 * per-item values set in the Inspector. OnStart resets it and loads the saved high score, then
 * Consume and AddEndScore add points. Save writes a better high score or star count and unlocks
 * the next level through GameSave.
 */
using UnityEngine;

public class PlayerState : BehaviourBase
{
    private static PlayerState mInst;

    private int mRemainingShots = 4;
    private int mCatchedBones;

    public int ballsLeftStar = 1;

	// Scores are accumulative
    private float mScore;
    private float mHighScore;

    public int boneScore = 2000;
    public int ballScore = 3000;
    public int targetScore = 1000;
    public int bonusScore = 2500;

    /// <summary>
    /// Only when showing win screen
    /// </summary>
    private int mTargetsDestroyed;
    private int mBonusGrabbed;
    private int mNumBonus;
    private bool mWin;
	
    void Awake()
    {
        mInst = this;
    }

    public void OnStart()
    {
        mScore = 0;
        // The current level must be set before the next line reads it.
        SceneManager.Inst.SetCurrentLevel(); // update Current Level
        Scene scene = SceneManager.Inst.CurrentScene;
        mHighScore = GameSave.Inst.GetHighScore(scene.Name, scene.CurrentLevel.Num);

        mBonusGrabbed = 0;
        mTargetsDestroyed = 0;
        // Stars compares grabbed bonuses with this start count, so a level with no Bonus objects
        // counts as all grabbed.
        mNumBonus = FindObjectsOfType(typeof(Bonus)).Length;
        mWin = false;
    }
	
	public static PlayerState Inst
    {
        get { return mInst; }
    }
    
    public void RemoveBall()
    {
        // Callers check CanShot first; a call at 0 still decrements and only logs an error.
        mRemainingShots--;
        if (mRemainingShots < 0)
        {
            Debug.LogError("Check if CanShot() before shooting");
        }
    }

    public bool CanShot()
    {
        return mRemainingShots > 0;
    }

    public int RemainingShots
    {
        get
        {
            return mRemainingShots;
        }

        set
        {
            mRemainingShots = value;
        }
    }

    public void AddCatchedBone()
    {
        ++mCatchedBones;
    }

    public int CatchedBones
    {
        get
        {
            return mCatchedBones;
        }
    }

    public void Consume(ConsumableItem item)
    {
        int score = 0;
        // TargetBehaviorBone is tested before TargetBehavior because a bone is also a
        // TargetBehavior and would otherwise score as a plain target; an item matching none adds
        // 0.
        if (item is Bonus)
        {
            mBonusGrabbed++;
            score = bonusScore;
        }
        else if (item is TargetBehaviorBone)
        {
            mCatchedBones++;
            score = boneScore;
        }
        else if (item is TargetBehavior)
        {
            mTargetsDestroyed++;
            score = targetScore;
        }

        AddScore(score);
    }

    private void AddScore(float score)
    {
        mScore += score;
        // Once the score reaches the loaded high score, the high score follows it upward, so it
        // never falls below the saved value.
        if (mScore >= mHighScore)
        {
            mHighScore = mScore;
        }
    }

    public float Score
    {
        get { return mScore; }
    }

    public float HighScore
    {
        get { return mHighScore; }
    }

    public void AddEndScore(bool win)
    {
        // Each shot left is worth ballScore, on a win or a loss; e.g. 2 shots at 3000 add 6000.
        AddScore(mRemainingShots * ballScore);
        mWin = win;
    }

    public int Stars
    {
        get
        {
            // Gives 0 to 3 stars: one for winning, plus two when all bonuses are grabbed and at
            // least ballsLeftStar shots remain, or one when only one of these holds; e.g. a win
            // with all bonuses, no shots and ballsLeftStar 1 gives 2.
            int val = mWin ? 1 : 0;
            bool bonus = mBonusGrabbed == mNumBonus;
            bool ballsLeft = mRemainingShots >= ballsLeftStar;
            if (bonus && ballsLeft)
            {
                val += 2;
            }
            else if (bonus || ballsLeft)
            {
                ++val;
            }
            return val;
        }
    }

    public int TargetsDestroyed
    {
        get
        {
            return mTargetsDestroyed;
        }
    }

    public int BonusGrabbed
    {
        get
        {
            return mBonusGrabbed;
        }
    }

    public void Save()
    {
        Scene scene = SceneManager.Inst.CurrentScene;
        string sceneName = scene.Name;
        int level = scene.CurrentLevel.Num;

        float hScore = GameSave.Inst.GetHighScore(sceneName, level);
        if (mHighScore >= hScore)
        {
            GameSave.Inst.SetHighScore(sceneName, level, mHighScore);
        }

        int lastSavedStars = GameSave.Inst.GetStars(sceneName, level);
        int stars = Stars;
        if (stars > lastSavedStars)
        {
            scene.CurrentLevel.Stars = stars;
            GameSave.Inst.SetStars(sceneName, level, stars);
        }

        // Unlocks the next level number, capped at the last; e.g. level 4 with LevelCount 5 gives
        // min(5, 4) = 4, and a lower value never overwrites a higher saved one.
        int unlockedLevel = Mathf.Min(level + 1, scene.LevelCount - 1);
        int savedUnlockedLevel = GameSave.Inst.GetLastUnlockedLevel(sceneName);
        if (unlockedLevel > savedUnlockedLevel)
        {
            GameSave.Inst.SetLastUnlockedLevel(sceneName, unlockedLevel);
        }

        GameSave.Inst.Save();
    }
}
