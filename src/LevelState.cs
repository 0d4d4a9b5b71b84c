using UnityEngine;

public class LevelState : BehaviourBase
{
    private bool mEnded;
    private bool mWin;
    private int mNumBones;
    private static LevelState mInst;
    
    /**
     * How long the level has been ended because of player remaining shots running out
     */
    private float mTimeWithEndCondition;
    private const float MAX_TIME_WITH_END_CONDITION = 15;
    private bool mWaitingToExit;

    private PlayerState mPlayerState;

    public static LevelState Inst
    {
        get
        {
            if (mInst == null)
            {
                mInst = FindObjectOfType(typeof(LevelState)) as LevelState;
            }
            return mInst;
        }
    }

    // Use this for initialization
    private void OnStart()
    {
        mEnded = false;
        mWin = false;
        mWaitingToExit = false;
        mNumBones = FindObjectsOfType(typeof(TargetBehaviorBone)).Length;

        mPlayerState = FindObjectOfType(typeof(PlayerState)) as PlayerState;

        mTimeWithEndCondition = 0;
        
        SceneManager.Inst.SetMinLoadingPriority();
    }

    void OnUpdate()
    {
        if (!mEnded)
        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
            int numActiveTargetsWithoutBone = 0;
            int numActiveTargetsWithBone = 0;
            int numTargetsUnstable = 0;
            foreach (GameObject targetGO in targets)
            {
                TargetBehavior targetBehavior = targetGO.GetComponentInChildren<TargetBehavior>();
                if (targetBehavior != null)
                {
                    if (targetBehavior is TargetBehaviorBone)
                    {
                        // Check if going to shoe or not (taking onto account it might be flying)
                        TargetBehaviorBone bone = targetBehavior as TargetBehaviorBone;
                        if (bone.IsGoingToSneaker)
                        {
                            ++numActiveTargetsWithBone;
                        }
                        else
                        {
                            ++numActiveTargetsWithoutBone;    
                        }
                    }
                    // notice this is not else because a target might have bone already grabbed
                        if (!targetBehavior.IsStable)      
                        {
                            ++numTargetsUnstable;
                        }    
                }
            }
            
            int remainingShots = mPlayerState.RemainingShots;
            
            /*
             * There are flying balls or bones going to shoe and we do not want to finish the level similarly
             * as bonuses are already removed while they are flying to the shoe
             */
            if (numActiveTargetsWithBone == 0 && GetFlyingBallCount() == 0)
            {     
                /*    
                 * We give a bit more time to the player using remaining shots even if there are no resources towards
                 * winning or cannot shoot any more    (useful to use lasers without wasting the rest of time)
                 */
                if (remainingShots == 0 || numActiveTargetsWithoutBone == 0)
                {
                    mTimeWithEndCondition += Time.deltaTime;
                }
                
                if (numTargetsUnstable == 0 || mTimeWithEndCondition >= MAX_TIME_WITH_END_CONDITION)
                {                                     
                    // does not matter whether there are still balls or not
                    if (numActiveTargetsWithoutBone == 0)
                    {
                        mWin = true;
                        mEnded = true;
                    }
                    else if (remainingShots == 0)
                    {
                        mWin = false;
                        mEnded = true;
                    }
                }
            }
        }

        if (Ended && !mWaitingToExit)
        {
            mWaitingToExit = true;
            if (Win)
            {
                Invoke("OnWin", 2);
            }
            else
            {
                Invoke("OnLose", 2);
            }
        }
    }

    private void OnWin()
    {
        OnExit();

        Level level = SceneManager.Inst.CurrentScene.CurrentLevel;
        if (level.Next != null)
        {
            SceneManager.Inst.GoToWin();
        }
        else
        {   
            // We are in the last scene. Fade out before amination
            HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
            hud.enabled = false;
            
            Fade fade = gameObject.AddComponent<Fade>();
            fade.color = new Color(1, 1, 1, 1);
            fade.startAlpha = 0;
            fade.destAlpha = 1;
            fade.duration = 1;
            fade.easetype = Holoville.HOTween.EaseType.EaseInSine;
            fade.callback = new FadeCallback(OnFadeCallback);
        }
    }

    private void OnFadeCallback()
    {
        SceneManager.Inst.GoToEndingComic();
    }

    private void OnLose()
    {
        OnExit();
        SceneManager.Inst.GoToLose();
    }

    private int GetFlyingBallCount()
    {
        return GameObject.FindGameObjectsWithTag("Ball").Length;
    }

    private void OnExit()
    { 
        mPlayerState.AddEndScore(Win);
        mPlayerState.Save();
        mInst = null;

        SceneManager.Inst.RestoreLoadingPriority();
        AudioManager.Inst.StopMusic();
    }

    public bool Ended
    {
        get { return mEnded; }
    }

    public bool Win
    {
        get { return mWin; }
    }
    
    public int NumBones
    {
        get
        {
            return mNumBones;
        }
    }
}
