using UnityEngine;
using System.Collections;
using System.Xml;

//
// Singleton

public sealed class SceneManager
{
    const int RESOURCES_LEVEL = 1; // Level dedicado a Resources

    #region Instance methods

    SceneManager()
    {
    }

    private static SceneManager instance = new SceneManager();

    public static SceneManager Inst
    {
        get
        {
            if (instance.scenes == null
                && Application.GetStreamProgressForLevel(RESOURCES_LEVEL) >= 1f)
            {
                instance.Init();
            }

            return instance;
        }
    }

    void Init()
    {
        scenes = new Hashtable();

        XmlDocument xmlDoc = new XmlDocument();

        TextAsset scenesAsset = (TextAsset)Resources.Load("GameData/scenes");
        xmlDoc.LoadXml(scenesAsset.text);


        // Vamos a crear listas ligadas de Escenas y listas ligadas de Niveles
        XmlNodeList xmlScenes = xmlDoc.SelectNodes("/scenes/scene");
        Scene prevScene = null;

        // Recorremos al reves
        for (int i = xmlScenes.Count - 1; i >= 0; --i)
        {
            XmlNode xmlScene = xmlScenes[i];

            Scene scene = new Scene(xmlScene.Attributes["name"].Value, prevScene);

            scenes.Add(scene.Name, scene);

            XmlNodeList xmlLevels = ((XmlElement)xmlScene).GetElementsByTagName("level");

            Level prevLevel = null;

            // Recorremos al reves
            for (int j = xmlLevels.Count - 1; j >= 0; --j)
            {
                XmlNode xmlLevel = xmlLevels[j];

                XmlAttribute xmlLevelTutorialAttr = xmlLevel.Attributes["tutorial"];

                string tutorial = xmlLevelTutorialAttr != null ? xmlLevelTutorialAttr.Value : null;

                string unityScene = xmlLevel.Attributes["unityScene"].Value;

                Level level = new Level(scene, unityScene, tutorial, j, prevLevel);

                scene.Add(level, 0);

                level.Stars = GameSave.Inst.GetStars(scene.Name, j);

                prevLevel = level;
            }

            scene.CurrentLevel = prevLevel;

            prevScene = scene;

        }

        mCurrentScene = prevScene;
        mFirstScene = mCurrentScene;

        xmlDoc = null;
    }

    public void SetCurrentLevel()
    {
        string currentLevel = Application.loadedLevelName;

        foreach (Scene scene in scenes.Values)
        {
            for (int i = 0; i < scene.LevelCount; ++i)
            {
                Level level = scene.GetLevel(i);

                if (level.UnityScene == currentLevel)
                {
                    mCurrentScene = scene;
                    mCurrentScene.CurrentLevel = level;
                    return;
                }
            }
        }
    }

    #endregion

    #region Accesors

    public Scene CurrentScene
    {
        get { return mCurrentScene; }
        set { mCurrentScene = value; }
    }

    #endregion

    #region Methods

    public void GoToNextLevel()
    {
        // Evitar que se pueda pasar de nivel antes de acabar el que se esta cargando
        if (SceneLoader.Inst.Loading) return;

        Level level = mCurrentScene.CurrentLevel.Next;

        if (level != null)
            GoToLevel(level);
        else
        {
            GoToMenu();
        }
    }

    public void ReloadCurrentScene()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    
    public void GoToCurrentLevel(bool useTransition = false)
    {
        // Evitar que se pueda pasar de nivel antes de acabar el que se esta cargando
        if (SceneLoader.Inst.Loading) return;

        if (useTransition)
            GoToTransition();
        else
            LoadScene(mCurrentScene.CurrentLevel.UnityScene);
    }

    public void GoToMenu()
    {
        GoToScene("MenuScreen");
    }

    public void GoToLevelSelect()
    {
        GoToScene("LevelSelectScreen");
    }

    public void GoToWin()
    {
        GoToScene("WinScreen");
    }
    public void GoToLose()
    {
        GoToScene("LoseScreen");
    }

    public void GoToEndingComic()
    {
        GoToScene("EndingComic");
    }

    private void GoToTransition()
    {
        // Evitar que se pueda pasar de nivel antes de acabar el que se esta cargando
        if (SceneLoader.Inst.Loading) return;

        //Obtener numero aleatorio por si hay mas de una transition screen
        int randomTransition = UnityEngine.Random.Range(1, 4);

        string transitionScreen = "Transition";
        if (randomTransition > 1)
            transitionScreen += randomTransition;

        GoToScene(transitionScreen);
    }

    public void GoToLevel(Level level)
    {
        // Evitar que se pueda pasar de nivel antes de acabar el que se esta cargando
        if (SceneLoader.Inst.Loading) return;

        mCurrentScene = level.Scene;
        mCurrentScene.CurrentLevel = level;

        if (level.Tutorial == null)
            GoToTransition();
        else
            GoToScene(level.Tutorial);
    }

    private void GoToScene(string scene)
    {
        // Evitar que se pueda pasar de nivel antes de acabar el que se esta cargando
        if (SceneLoader.Inst.Loading) return;

        LoadScene(scene);
    }

    public void GoToStory()
    {
        GoToScene("Comic");
    }

    public void Clear()
    {
        mCurrentScene = mFirstScene;
        mCurrentScene.SetFirstLevel();

        GameSave.Inst.Delete();
    }

    void LoadScene(string scene)
    {
        SceneLoader.Inst.Load(scene);
    }

    #endregion

    #region Loading Priority

    /// <summary>
    /// Maximo prioridad carga
    /// </summary>
    public void SetMaxLoadingPriority()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
    }

    /// <summary>
    /// Minima prioridad carga
    /// </summary>
    public void SetMinLoadingPriority()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    /// <summary>
    /// Restaurar prioridad carga
    /// </summary>
    public void RestoreLoadingPriority()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    #endregion

    #region Attributes

    // scenes, hashtable
    Hashtable scenes;

    Scene mCurrentScene;
    Scene mFirstScene;

    #endregion
}
