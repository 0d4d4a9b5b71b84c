/*
 * Groups an ordered list of Levels under a name and links to the following Scene. CurrentLevel
 * stays null until SetFirstLevel or the setter assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene
{
    private string mName;
    private List<Level> levels;
    private Level mCurrentLevel;
    private Scene mNext;

    public Scene(string name, Scene next)
    {
        mName = name;
        levels = new List<Level>();
        mNext = next;
    }

    public string Name
    {
        get { return mName; }
    }

    public Scene Next
    {
        get { return mNext; }
    }

    public void SetFirstLevel()
    {
        // Throws if no level has been added yet.
        mCurrentLevel = levels[0];
    }

    public void Add(Level level, int atIndex)
    {
        levels.Insert(atIndex, level);
    }

    public Level GetLevel(int level)
    {
        return levels[level];
    }

    public Level CurrentLevel
    {
        get { return mCurrentLevel; }
        set { mCurrentLevel = value; }
    }

    public int LevelCount
    {
        get { return levels.Count; }
    }
}
