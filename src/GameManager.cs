/*
 * Runs the app's layout-based scene flow. A static instance registers one SceneReference per
 * Scenes value from controller singletons and starts with every layout root inactive.
 * LayoutTransition fades the screen to opaque, then releases the old layout and the shared
 * subsystems, triggers the interstitial and the rate dialog, activates the new layout, calls its
 * Init and fades back in. gLoading stays true until that fade-in completes, and Update only polls
 * input, Escape and the layout's Process while it is false. After each transition the small banner
 * is placed for the target scene, either from the interstitial-closed event or right away when no
 * interstitial shows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using DG.Tweening;


public class GameManager : MonoBehaviour
{
	
    // Singletons instances

    // GameManager Instance
    public static GameManager Instance;

    // Sprite for fade
    public SpriteRenderer fadeScreen;

    // Flag for pause
    public bool gPaused;

    // Flag for animation
    public bool gLoading;

    // Prefabs for layouts
    public Dictionary<Scenes, SceneReference> tLayouts;

    /// <summary>
    /// Holds a layout's root object and its optional lifecycle callbacks; a default-constructed
    /// instance has every member null, so Update's Process check skips it.
    /// </summary>
    public class SceneReference
    {
        public GameObject reference;
        public Callback Init;
        public Callback Release;
        public Callback Process;

        public SceneReference(GameObject _reference = null, Callback _Init = null, Callback _Release = null, Callback _Process = null)
        {
            reference = _reference;
            Init = _Init;
            Release = _Release;
            Process = _Process;
        }
    }

    // Current scene
    public Scenes gSceneName;

    // Current layout reference
    public SceneReference gLayout;

    /// <summary>
    /// None is the sentinel LayoutTransition uses to tell the very first transition apart, since no
    /// layout is active yet.
    /// </summary>
    public enum Scenes
    {
        None,
        Menu,
        Playground,
        Splash,
        HowToPlay,
    }

    // Scene transition time
    public float fadeTime;

    public bool firstInit;

    public AudioClip button_click;

    /// <summary>
    /// Used whenever the target scene has no entry in small_banner_override, which the constructor
    /// leaves empty.
    /// </summary>
    private AdmobAd.AdLayout small_banner_default_pos; 
    private Dictionary<Scenes, AdmobAd.AdLayout> small_banner_override;
    /// <summary>
    /// Checked against the scene being entered, while not_allowed_interstitial is checked against
    /// the scene being left.
    /// </summary>
    private List<Scenes> not_allowed_small_banner;
    private List<Scenes> not_allowed_interstitial;



    /// <summary>
    /// Leaving one of these scenes for a different scene shows the rate dialog.
    /// </summary>
    private List<Scenes> rate_me_after_end;
    /// <summary>
    /// fadeTime here is only a default for a public serialized field, which Unity may overwrite
    /// from the inspector after construction.
    /// </summary>
    public GameManager()
    {
        small_banner_default_pos = AdmobAd.AdLayout.Bottom_Centered;

        small_banner_override = new Dictionary<Scenes, AdmobAd.AdLayout>() { };


        not_allowed_small_banner = new List<Scenes>() { Scenes.Splash, Scenes.Menu };

        not_allowed_interstitial = new List<Scenes>() { Scenes.Splash };

        rate_me_after_end = new List<Scenes>() { Scenes.Playground };
        fadeTime = 0.5f;
    }


    /// <summary>
    /// Editor context-menu action that wipes every saved PlayerPrefs key.
    /// </summary>
    [ContextMenu("ClearPrefs")]
    private void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Stored by onScreenObscured because OnInterClosed, as an argument-free event handler, has no
    /// other way to know which scene the banner is for.
    /// </summary>
    private Scenes _target_scene;


    /// <summary>
    /// For example, Playground to Menu shows the dialog, while Menu to Playground or Playground to
    /// Playground does not.
    /// </summary>
    private void ShowRateMe(Scenes current, Scenes target)
    {
        if (current != target)
        {
            if (rate_me_after_end.Contains(current))
            {
                RateMePlugin.RateMeModule.Instance.ShowDialogue(true, false);
            }
        }
    }
    /// <summary>
    /// Called while the fade screen is fully opaque, just before the new layout starts.
    /// </summary>
    private void onScreenObscured(Scenes current_scene, Scenes target)
    {
        _target_scene = target;

        ShowBigBanner(current_scene);

        ShowRateMe(current_scene, target);

    }


    /// <summary>
    /// When the interstitial is disallowed or ShowFullscreenBanner returns false, OnInterClosed
    /// runs directly so the banner is still placed. Otherwise placement waits for the closed event;
    /// leaving Splash therefore repositions immediately.
    /// </summary>
    private void ShowBigBanner(Scenes current_scene)
    {
        bool good = false;

        if (!not_allowed_interstitial.Contains(current_scene))
        {
            good = ManagerGoogle.Instance.ShowFullscreenBanner();
        }

        if (!good)
        {
            OnInterClosed();
        }
    }


    /// <summary>
    /// Menu and Splash hide the small banner; any other scene moves it to its override or
    /// Bottom_Centered and then shows it.
    /// </summary>
    private void RepositionBanner(Scenes target_scene)
    {
        bool allowed = !not_allowed_small_banner.Contains(target_scene);

        if (allowed)
        {
            AdmobAd.AdLayout pos = small_banner_default_pos;
            if (small_banner_override.ContainsKey(target_scene))
            {
                pos = small_banner_override[target_scene];
            }

            ManagerGoogle.Instance.RepositionSmallBanner(pos);
            ManagerGoogle.Instance.ShowSmallBanner();
        }
        else
        {
            ManagerGoogle.Instance.HideSmallBanner();
        }

    }



    private void OnInterClosed()
    {

        RepositionBanner(_target_scene);
    }

    /// <summary>
    /// Subscription to the static event is paired with OnDisable so a disabled manager stops
    /// receiving it.
    /// </summary>
    void OnEnable()
    {
        ManagerGoogle.OnInterstitialClosed += OnInterClosed;
    }

    void OnDisable()
    {
        ManagerGoogle.OnInterstitialClosed -= OnInterClosed;
    }



    // Singlteton get/set
    private void Awake()
    {
        // Assigned in Awake so other scripts can reach the manager from their Start.
        Instance = this;
    }

    /// <summary>
    /// Init reads the controllers' Instance singletons, and Start follows every Awake; because
    /// gSceneName is None, the Splash transition activates at once without a fade-out.
    /// </summary>
    private  void Start() {
        Init();
        LayoutTransition(Scenes.Splash);

        GoogleAnalytics.Instance.LogEvent("StartApplication", "StartApplication");
    }


    // Return a random value from given enum
    public static T GetRandomEnum<T>()
    {
        System.Array values = System.Enum.GetValues(typeof(T));
        // The integer Range excludes its max, so each declared value, including None for Scenes,
        // can be returned.
        return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }


    // Add specified layout to dictionary
    private void AddLauyout(Scenes scene, BaseController layout)
    {
        // Dictionary.Add throws if the same scene is registered twice.
        tLayouts.Add(scene, new SceneReference(layout.self, layout.Init, layout.Release, layout.Process));
    }

    // Initialize game State at first time
    private void Init()
    {
        GTransitions.Init();

        // Init Audio Controller
        AudioController.Init();

        // Tween init
        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);

        // Create dictionary from layouts
        tLayouts = new Dictionary<Scenes, SceneReference>();
        AddLauyout(Scenes.Menu, MenuController.Instance);
        AddLauyout(Scenes.Playground, PlaygroundController.Instance);
        AddLauyout(Scenes.Splash, SplashController.Instance);

        PrepareLayouts();

        // No at this moment
        gSceneName = Scenes.None;
        // An empty reference rather than null, so Update's gLayout.Process check is safe before
        // any layout opens.
        gLayout = new SceneReference();

        InputManager.Instance.Init();

        ManagerGoogle.Instance.Init();

        // Initial state
        Time.timeScale = 1f;
        gPaused = false;


        Languages.Init();
    }



    // disable layouts
    private void PrepareLayouts()
    {
        // Every registered root starts inactive so only the layout activated by LayoutTransition
        // is visible.
        foreach ( KeyValuePair<Scenes, SceneReference> pair  in tLayouts )
        {
            SceneReference lay = pair.Value;
            lay.reference.SetActive( false );
        }
    }

    // Pause state
    public void Pause(bool pause)
    {
        gPaused = pause;
        // Update also forces timeScale back to 0 every frame while gPaused is set.
        Time.timeScale = gPaused ? 0 : 1;

        AudioController.Pause(pause);
    }


    // Exit to OS
    public void ExitGame()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }

    // Pause or Continue resume
    public void OnApplicationPause(bool pause)
    {
        // An OS resume never unpauses a player pause: with gPaused true and pause false, timeScale
        // stays 0.
        pause = gPaused || pause;
        Time.timeScale = pause ? 0 : 1;
    }


    public void OnApplicationQuit()
    {
        PlayerPrefs.Save();

        GoogleAnalytics.Instance.LogEvent("CloseApplication", "CloseApplication");
    }

    public void LayoutBack()
    {
        // Escape leaves Playground for Menu and quits from Menu; other scenes ignore it.
        if (gSceneName == Scenes.Playground)
        {
            // The fade runs on scaled time, so a paused round is resumed before it is left.
            Pause(false);
            LayoutTransition(Scenes.Menu);
        }
        else if (gSceneName == Scenes.Menu)
        {
            ExitGame();
        }
    }
    /// <summary>
    /// Opening fades alpha to 0 and deactivates the screen before the callback; closing activates
    /// the screen first so the fade to 1 is visible, with the callback firing at full opacity.
    /// </summary>
    public void SceneTransition(bool open, TweenCallback callback)
    {
        if (open == true)
        {
            TweenCallback FinishOpening = () =>
            {
                fadeScreen.gameObject.SetActive( false );
                if ( callback != null )
                    callback();
            };

            // When Fade ends - hide fade screen
            fadeScreen.DOFade( 0f, fadeTime ).OnComplete( FinishOpening );
        }
        else
        {
            fadeScreen.gameObject.SetActive( true );
            fadeScreen.DOFade( 1f, fadeTime ).OnComplete( callback ); 
        }
    }

    // Scene loader call intializators
    public void LayoutTransition(Scenes to)
    {
        // Set first so Update stops input and layout processing for the whole transition.
        gLoading = true;

        // prepare new layout
        Callback StartLayout = () => 
        {
            // The lookup happens when StartLayout runs, not when the delegate is created.
            SceneReference layout = tLayouts[to];

            // Set local state flags
            gSceneName = to;
            gLayout = layout;
            
            // Open layout
            layout.reference.SetActive( true );

            // Call on init after openning
            if ( layout.Init != null ) layout.Init();

            // Log analytics
            GoogleAnalytics.Instance.LogScreen(gSceneName.ToString());

            // gLoading is cleared only once the fade-in has finished.
            SceneTransition(true, () => { gLoading = false; });

        };

        // First layout
        Scenes from = gSceneName;

        // Is not first
        if (from != Scenes.None)
        {
            SceneReference layout = tLayouts[from];
            
            // when fade screen get opacity - release old layout
            SceneTransition( false, () =>
            {
                // Everything in this callback runs behind the opaque screen: release the old
                // layout and the shared subsystems, collect garbage, handle the ads, then start
                // the new layout.
                if ( layout.Release != null )
                    layout.Release();

                // Close layout
                layout.reference.SetActive( false );

                // Clear UI hanjede amount
                InputManager.Instance.Release();

                // Kill tweener transitions
                GTransitions.Release();


                AudioController.Release();

                // Call Garbage collect
                System.GC.Collect();


                onScreenObscured(from, to);

                // open new scene
                StartLayout();



            } );

        }
        else
        {
            // On the first transition there is nothing to release, so the new layout opens without
            // a fade-out.
            StartLayout();


        }

    }

    /// <summary>
    /// GTransitions updates even while loading, which keeps transition tweens advancing during
    /// scene changes.
    /// </summary>
    private void Update() {
        // Process transitions
        GTransitions.Update();

        // Pause game
        if (gPaused && Time.timeScale > 0)
        {
            Time.timeScale = 0;
        }

        // Do process while game is not loading
        if ( gLoading == false )
        {
            // Initialize swipes
            InputManager.Instance.Process();

            // On back button pressed go back to previous layout
            if ( Input.GetKeyDown( KeyCode.Escape ) ) 
                LayoutBack();

            // process local proccess for layout
            if ( gLayout.Process != null ) 
                gLayout.Process();
        }
    }
}
