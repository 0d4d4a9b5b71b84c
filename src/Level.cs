/*
 * Holds one level: its Unity scene, tutorial name, number, star count and its owning Scene. It
 * also links to the following Level, forming a chain whose last level has a null Next.
 */
using UnityEngine;

public class Level
{
    private string mUnityScene;
    private int mStars;
    private int mNum;
    private Level mNext;
    private Scene mScene;
	private string mTutorial;

    public Level(Scene scene, string unityScene, string tutorial, int num, Level next)
    {
        mUnityScene = unityScene;
        // Stars start at 0; PlayerState.Save raises them through the setter when a better count is
        // saved.
        mStars = 0;
        mNum = num;
        mNext = next;
        mScene = scene;
		mTutorial = tutorial;
    }

    public int Stars
    {
        get { return mStars; }
        set { mStars = value; }
    }
	
	public string Tutorial
    {
        get { return mTutorial; }
    }

    public int Num
    {
        get
        {
            return mNum;
        }
    }

    public string UnityScene
    {
        get
        {
            return mUnityScene;
        }
    }

    public override string ToString()
    {
        return mUnityScene;
    }

    public Level Next
    {
        get { return mNext; }
    }

    public Scene Scene
    {
        get { return mScene; }
    }
}
