/*
 * Wraps PlayerPrefs behind one shared instance to store each scene's last unlocked level, plus
 * each level's stars and high score. Every key joins a fixed prefix and the scene name, with the
 * level number appended directly for per-level values. Missing keys read as 0, and Save flushes
 * pending writes.
 */
using UnityEngine;

public sealed class GameSave
{
    private const string LAST_LEVEL_PREFIX = "LAST_LEVEL_";
    private const string STARS_PREFIX = "STARS_";
    private const string HIGH_SCORE_PREFIX = "HI_";

    /// <summary>
    /// Private, so the static instance below is the only one.
    /// </summary>
    private GameSave()
    {
    }

    private static readonly GameSave instance = new GameSave();

    public static GameSave Inst
    {
        get { return instance; }
    }
    
    public int GetLastUnlockedLevel(string scene)
    {
        string key = LAST_LEVEL_PREFIX + scene;
        return PlayerPrefs.GetInt(key, 0);
    }

    public void SetLastUnlockedLevel(string scene, int level)
    {
        string key = LAST_LEVEL_PREFIX + scene;
        PlayerPrefs.SetInt(key, level);
    }

    public int GetStars(string scene, int level)
    {
        // The level number is appended as text with no separator; e.g. scene "S" and level 3 give
        // "STARS_S3".
        string key = STARS_PREFIX + scene + level;
        return PlayerPrefs.GetInt(key, 0);
    }
	
	public void SetHighScore(string scene, int level, float score)
    {
        string key = HIGH_SCORE_PREFIX + scene + level;
        PlayerPrefs.SetFloat(key, score);
    }

    public float GetHighScore(string scene, int level)
    {
        string key = HIGH_SCORE_PREFIX + scene + level;
        return PlayerPrefs.GetFloat(key, 0);
    }
	
    public void SetStars(string scene, int level, int stars)
    {
        string key = STARS_PREFIX + scene + level;
        PlayerPrefs.SetInt(key, stars);
    }

    public bool GetBool(string key, bool defaultValue = true)
    {
        // -1 marks a missing key, since SetBool only stores 0 or 1, so defaultValue (true unless
        // given) applies until the first SetBool.
        int savedValue = PlayerPrefs.GetInt(key, -1);
        if (savedValue == -1)
        {
            return defaultValue;
        }
        else
        {
            return savedValue >= 1;
        }
    }

    public void SetBool(string key, bool val)
    {
        PlayerPrefs.SetInt(key, val ? 1 : 0);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    public void Delete()
    {
        // Erases every PlayerPrefs key, not only the ones this class builds.
        PlayerPrefs.DeleteAll();
    }
}
