/*
 * Application singleton that runs the game loop. Start sets 60 fps, resets the saved start score,
 * keeps this object across scene loads, caches the required components and raises E_StartUp.
 * Update shows an interstitial after 30 idle seconds and steps a state machine: Null clears the
 * flags, Menu finds tagged scene objects and sets up the round, WaitForStart and WaitForJump poll
 * clicks, Land becomes WaitForJump, and End raises E_GameOver and loops back to Null. After the
 * first accepted click, FixedUpdate moves the camera and background forward in z at a speed eased
 * toward the player's current target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Adding Game to an object in the editor also adds these five components.
/// </summary>
[RequireComponent(typeof(ObjectPool))]
[RequireComponent(typeof(Sound))]
[RequireComponent(typeof(StaticData))]
[RequireComponent(typeof(Atlas))]
[RequireComponent(typeof(Timer))]
public class Game : ApplicationBase<Game>
{
    [HideInInspector]
    public ObjectPool ObjectPool;
    [HideInInspector]
    public Sound Sound;
    [HideInInspector]
    public StaticData StaticData;
    [HideInInspector]
    public Atlas Atlas;
    [HideInInspector]
    public Timer Timer;
    [HideInInspector]
    public AdsType adsType;

    public GameState state;

    /// <summary>
    /// isGameStart is set by the first accepted click; isGameOver is set in the End state; the Null
    /// state clears both.
    /// </summary>
    private bool isGameStart = false;
    private bool isGameOver = false;

    private Player player;
    private Transform mainCamera;
    private Transform bg;
    private ItemManager itemManager;

    /// <summary>
    /// cameraSpeed is the live z speed that CameraChasing eases toward a goal; basicCameraSpeed is
    /// the level-based part of that goal.
    /// </summary>
    private float cameraSpeed = 0; 
    private float basicCameraSpeed = 0;
    private float disBetweenPlayerAndCamera = 0;

    void Start()
    {
        Application.targetFrameRate = 60;

        Saver.SetStartScore(0);
        DontDestroyOnLoad(this.gameObject);
        ObjectPool = Singleton<ObjectPool>.Instance;
        Sound = Singleton<Sound>.Instance;
        StaticData = Singleton<StaticData>.Instance;
        Atlas = Singleton<Atlas>.Instance;
        Timer = Singleton<Timer>.Instance;

        // StartUpCommand is registered under E_StartUp, and then that event is raised with no
        // data.
        RegisterController("E_StartUp", typeof(StartUpCommand));
        SendEvent("E_StartUp", null);

    }

    /// <summary>
    /// IsLoading starts true, so Click ignores every press until ChangeLoading(false) is called.
    /// </summary>
    private bool IsLoading = true;
    public void ChangeState(GameState st)
    {
        state = st;
    }

    public void ChangeLoading(bool loading = true)
    {
        IsLoading = loading;
    }

    float touchTime = 0;
    private float minCameraSpeed = 3;
    private float maxCameraSpeed = 12;
    void Update()
    {
        //检测游戏动作
        if (Input.touchCount == 0 && !Input.anyKey)
        {
            touchTime += Time.deltaTime;
            // At 60 fps this is about 1800 idle frames; the counter is reset after the ad, so an
            // idle player sees one every 30 seconds.
            if (touchTime >= 30)
            {
                Saver.ShowInterstitial("main");
                touchTime = 0;
            }
        }
        else
        {
            touchTime = 0;
        }

        // Each branch returns, so at most one state step runs per frame.
        if (state == GameState.Null)
        {
            isGameStart = false;
            isGameOver = false;
            ChangeState(GameState.Menu);
            return;
        }
        else if (state == GameState.Menu)
        {
            // FindGameObjectWithTag returns null when no object has the tag, so Menu needs objects
            // tagged Player, MainCamera, BG and ItemManager in the scene, or these lines throw.
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
            bg = GameObject.FindGameObjectWithTag("BG").transform;
            bg.GetComponent<Background>().Init();
            itemManager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
            // The integer Random.Range excludes its maximum, giving 0 to 9 with Col_Max 10;
            // ItemManager indexes col_target and col_target_change with this value, so both arrays
            // need at least Col_Max entries.
            DynamicData.Col_Index = Random.Range(0, DynamicData.Col_Max);
            // ItemManager handles EM_Item by running Init, which requests the first nine targets.
            SendEvent("EM_Item", null);
            if (Saver.GetSoundOpen())
            {
                Game.Instance.Sound.EffectVolume = 1;
                Game.Instance.Sound.BgVolume = 1;
            }
            else
            {
                Game.Instance.Sound.EffectVolume = 0;
                Game.Instance.Sound.BgVolume = 0;
            }
            // The camera starts fast at 28, and CameraChasing then eases it toward the
            // target-based speed.
            cameraSpeed = 28;
            basicCameraSpeed = minCameraSpeed;
            disBetweenPlayerAndCamera = 0;
            ChangeState(GameState.WaitForStart);

            return;
        }
        else if (state == GameState.WaitForStart)
        {
            Click();
            // Runs every frame until a click starts the game.
            player.WaitForStart();
            return;
        }
        else if (state == GameState.Run)
        {
            return;
        }
        else if (state == GameState.Land)
        {
            // Land lasts a single frame before jumps are accepted again.
            ChangeState(GameState.WaitForJump);
            return;
        }
        else if (state == GameState.Jump)
        {
            return;
        }
        else if (state == GameState.WaitForJump)
        {
            Click();
            return;
        }
        else if (state == GameState.End)
        {
            // E_GameOver is raised once; on the next frame the Null branch clears both flags,
            // which stops FixedUpdate's camera work, and Menu then rebuilds the round.
            isGameOver = true;
            SendEvent("E_GameOver", null);
            ChangeState(GameState.Null);            
            return;
        }

        else if (state == GameState.Null)
        {
            return;
        }

        return;
    }

    /// <summary>
    /// Once the game has started, clicks within 100 pixels of the top-left or top-right corner are
    /// ignored; mousePosition.y counts from the bottom, so on a 1920-pixel-tall screen a click at
    /// (50, 1850) is dropped. The first accepted click starts the game and also jumps.
    /// </summary>
    void Click()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (isGameStart)
            {
                if (Screen.height - Input.mousePosition.y < 100)
                {
                    if (Input.mousePosition.x < 100)
                    {
                        return;
                    }
                }
            }

            if (isGameStart)
            {
                if (Screen.height - Input.mousePosition.y < 100)
                {
                    if (Screen.width - Input.mousePosition.x < 100)
                    {
                        return;
                    }
                }
            }

            if (state == GameState.Pause)
            {
                return;
            }

            if (IsLoading)
            {
                return;
            }

            if (!isGameStart)
            {
                player.OnStart();
                isGameStart = true;
                SendEvent("E_GameStart", null);
            }

            player.Jump();
        }
    }


    void FixedUpdate()
    {
        if (!isGameStart)
        {
            return;
        }

        CameraMoving();

        CameraChasing();
    }

    /// <summary>
    /// Camera and background move by the same z step, so the background keeps its offset from the
    /// camera. Inside FixedUpdate, Time.deltaTime gives the fixed step: at speed 28 and a 0.02 s
    /// step, both move 0.56 units.
    /// </summary>
    void CameraMoving()
    {
        float newCamZ = mainCamera.transform.position.z + cameraSpeed * Time.deltaTime;
        float newBGZ = bg.transform.position.z + cameraSpeed * Time.deltaTime;
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, newCamZ);
        bg.transform.position = new Vector3(bg.transform.position.x, bg.transform.position.y, newBGZ);
    }

    /// <summary>
    /// If CurrentTarget is null it falls back to the first child of ItemManager, which must have at
    /// least one child. The base speed is LEVEL / 2.5 + 3, capped at 12: level 10 gives 7, and
    /// level 23 gives 12.2, clamped to 12. Each step moves speed 2 × deltaTime of the way to the
    /// goal, or 4% at a 0.02 s step.
    /// </summary>
    void CameraChasing()
    {
        if (isGameOver)
        {
            cameraSpeed = Mathf.Lerp(cameraSpeed, 1, Time.deltaTime * 2f);
            return;
        }

        if (player.CurrentTarget == null)
        {            
            player.CurrentTarget = itemManager.transform.GetChild(0);
        }

        basicCameraSpeed = DynamicData.LEVEL / 2.5f + minCameraSpeed;
        if (basicCameraSpeed >= maxCameraSpeed)
        {
            basicCameraSpeed = maxCameraSpeed;
        }
        // A positive distance means the target lies ahead of the camera.
        disBetweenPlayerAndCamera = player.CurrentTarget.transform.position.z - mainCamera.transform.position.z;
        // With the target more than 3 units behind the camera, speed is left unchanged.
        if (disBetweenPlayerAndCamera < -3)
        {
            return;
        }
        if (disBetweenPlayerAndCamera > 18)
        {
            cameraSpeed = Mathf.Lerp(cameraSpeed, 20 + 32, Time.deltaTime * 2f);
        }
        else
        {
            // For example, at level 0 with the target 10 units ahead, the goal speed is 3 + 10 =
            // 13.
            cameraSpeed = Mathf.Lerp(cameraSpeed, basicCameraSpeed + disBetweenPlayerAndCamera, Time.deltaTime * 2f);
        }
    }

    //消息广播
    public void SendEventHelper(string n, object e = null)
    {
        SendEvent(n, e);
    }

    /// <summary>
    /// E_ExitScene carries the index of the scene being left and is sent before the load.
    /// GameState.Init matches no branch in Update, so the state machine idles until another call
    /// changes state.
    /// </summary>
    public void LoadScene(int level)
    {
        SceneArgs args = new SceneArgs();
        args.SceneIndex = SceneManager.GetActiveScene().buildIndex;
        SendEvent("E_ExitScene", args);
        SceneManager.LoadScene(level, LoadSceneMode.Single);
        ChangeState(GameState.Init);
    }

    /// <summary>
    /// Unity calls this after a scene loads; E_EnterScene carries the new scene's build index.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        SceneArgs args = new SceneArgs();
        args.SceneIndex = level;
        SendEvent("E_EnterScene", args);
    }

    public void TimeBack(string time)
    {
        // long.Parse throws when the string is not a whole number or does not fit in a long, and
        // in that case Timer.Init is not reached.
        Timer.GameTime = long.Parse(time);
        Debug.Log("-----TimeBack  :" + time);
        Timer.Init();
    }
}
