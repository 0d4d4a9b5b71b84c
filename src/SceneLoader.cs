/*
 * Shows a loading overlay while switching Unity scenes and survives the switch. Load disables
 * buttons, starts a looping tween that bobs the logo through BallPos, and fades in. Once the
 * target scene is fully streamed, it is loaded asynchronously, Game is unpaused and the fade
 * reverses. When alpha returns to 0 the component disables itself and ends loading.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SceneLoader : MonoBehaviour
{
	public static SceneLoader instance;
	
    public Texture loadingTexture;
    public GUIStyle loadingTextStyle;
    private bool mLoading;
    private Vector2 mPos;

    private Tweener tweener;
    private float mAlpha;
    private float mAlphaVel;
    
    private string loadingScene;
    private bool startedLoading;
	
	private int mDots;
	private const float DOT_TIME = 0.5f;
	private float mDotTime = DOT_TIME;
	
	public static SceneLoader Inst
    {
        get {
            // Reuses a SceneLoader placed in a scene or creates a hidden one, and keeps either
            // across scene loads.
            if (instance == null)
            {
               instance = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
               if (instance == null)
               {
                   // not scene object. Ie. This is not called from Startup scene
                   GameObject go = new GameObject("SceneLoading");
                   go.hideFlags = HideFlags.HideInHierarchy;
                   instance = go.AddComponent<SceneLoader>();
                   DontDestroyOnLoad(go);
               }
               else
               {
                    DontDestroyOnLoad(instance.gameObject);
               }
           }
            return instance;
        }
    }

    void Awake()
    {
		mPos = new Vector2();
        if (loadingTexture == null)
        {
            loadingTexture = Resources.Load("GUI/slamHeadLoading") as Texture;
        }
		
		// Disabled so Update and OnGUI stay idle until Load enables it.
		enabled = false;
		
		if (loadingTextStyle == null)		
		{
			loadingTextStyle = new GUIStyle();
			loadingTextStyle.alignment = TextAnchor.MiddleLeft;
        	loadingTextStyle.font = Resources.Load("loading") as Font;
			loadingTextStyle.normal.textColor = new Color(240.0f/255.0f, 120.0f/255.0f, 0);
		}
    }

    public bool Loading
    {
        get { return mLoading; }
    }

    public void Load(string scene)
    {
		// Ignored until the current load, fade-out included, has finished.
		if (mLoading) {
			return;
		}
		
        mLoading = true;
        enabled = true;
       
        // disable all GUI that are buttons
        GUIPlaneButton[] buttons = FindObjectsOfType(typeof(GUIPlaneButton)) as GUIPlaneButton[];	
        for (int i = 0; i < buttons.Length; i++) {
			buttons[i].SetEnabled(false);	
		}

        loadingScene = scene;
        startedLoading = false;
		
		if (tweener == null) {
            int paddingRight = 20;
            int paddingbottom = 10;
			mPos.x = Screen.width - loadingTexture.width - paddingRight;
            
            int bottomSlamHeadLogo = 50;
            // The logo starts 50 pixels above its low point; the yoyo tween moves it down and
            // back, each leg taking DOT_TIME seconds.
            mPos.y = Screen.height - loadingTexture.height - bottomSlamHeadLogo - paddingbottom;
            
            Vector2 endPos = new Vector2(mPos.x, mPos.y + bottomSlamHeadLogo);
			TweenParms parms = new TweenParms().Prop("BallPos", endPos).Ease(EaseType.EaseInSine).AutoKill(false)
	        .Loops(-1, LoopType.Yoyo);
	        tweener = HOTween.To(this, DOT_TIME, parms);

            // Alpha rises 10 per second, fading in over about 0.1 s; StartLoading negates this to
            // fade out.
            mAlphaVel = 10;
			mAlpha = 0;
        }

        mDots = 0;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (dt <= 0)
        {
            // Time.deltaTime is 0 at a time scale of 0, which would freeze the dots and fade, so a
            // 60 fps step is used instead.
            dt = 1.0f/60;
        }
        InternalUpdate(dt);
    }
	
	void InternalUpdate(float dt)
	{
		// animates dots
		mDotTime -= dt;
		// A loop rather than an if, so a long frame advances several dots; the count cycles 0, 1,
		// 2, 3, 0.
		while (mDotTime <= 0) {
			mDotTime += DOT_TIME;
			
			mDots++;
			if (mDots > 3) {
				mDots = 0;
			}
		}
		
		mAlpha += mAlphaVel * dt;
        // Reached only during the fade-out, since alpha starts at 0 and rises on the first frame
        // after Load.
        if (mAlpha <= 0)
        {
            enabled = false;
            mLoading = false;
            if (tweener != null)
            {
                tweener.Kill();
                tweener = null;
            }
        }
        else if (mAlpha > 1)
        {
            mAlpha = 1;
        }

        // startedLoading keeps the coroutine from starting twice while the load is in progress.
        if (mLoading && !startedLoading && Application.GetStreamProgressForLevel(loadingScene) >= 1)
        {
            startedLoading = true;
            StartCoroutine(StartLoading());
        }
	}

    private IEnumerator StartLoading()
    {
        yield return Application.LoadLevelAsync(loadingScene);
        Game.Inst.Paused = false;
        mAlphaVel = -mAlphaVel;
    }

    void OnGUI()
    {
        if (loadingTexture != null)
        {
            Color c = GUI.color;
            c.a = mAlpha;
            GUI.color = c;
            GUI.DrawTexture(new Rect(mPos.x, mPos.y, loadingTexture.width, loadingTexture.height), loadingTexture);
        }
        

		string txt = "Loading";
		for (int i = 0; i < mDots; i++) {
			txt += ".";	
		}

        int labelLeftPadding = 180;
        int labelBottomPadding = 90;
		GUI.Label(new Rect(Screen.width - labelLeftPadding, Screen.height - labelBottomPadding, 200, 50), txt, loadingTextStyle);
    }

    // This is called by the tweener
    public Vector2 BallPos
    {
        get
        {
            return mPos;
        }

        set
        {
            mPos = value;
        }
    }
}
