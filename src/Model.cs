#define X86
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AuxClasses;

public class Model : MonoBehaviour
{
    public Texture texture;
    public Material[] materials;

    public Texture[] Textures_TrueColor;
    public Texture[] Textures_Compressed;

    public static Model M;
    public static View view;
    public static GameObject scene;
    public static RotateScene rotateScene;
    public RotateDetector rotateDetector;
    public static Vector3 gravity;

    private GameObject worldBackground_go;
    private GameObject worldCircle_go;
    private GameObject worldBackground_go_Old;
    private GameObject worldCircle_go_Old;

    public LevelCompleteState levelCompleteState;
    public float playTime;
    public float playTime_Best;

    public static Color32 backGroundColor;
    public static int rotateSensor = 0;

    public static int TotalBallsToWin;//Общее количество шариков необходимое для победы
    public static Liquid liquid;
    public static GameObject LevelEditPanel;
    public GameObject _quad;

    public static Graph MyGraph; //Old Classes

    public tk2dTextMesh _ballsInBasket;
    public UITextField currentLevelTextField;

    public static Rigidbody rb_global_Joystick;   //Global_Joystick является родителем всех объектов, которые реагируют на joystick
    public float testtime;

    public float TotalTImer = 300f;
    private static int time;
    private static int time_best;
    private static int score;
    private static int score_best;
    private static Dictionary<string, int> cw;

    public static string PrefixLoadLevel = "Egypt/"; //Egypt/ UnderWater/ Ice/
    public static World world = World.Egypt;

    public static bool isEditor = false;
    public static bool gameStarted = false;
    public static IDictionary<int, int> timerStars = new Dictionary<int, int>();

    public static int CurrentLevel = 1;
    public static System.Collections.Generic.HashSet<Basket> AllBaskets = new HashSet<Basket>();

    public static System.Collections.Hashtable BallTypeHash = new System.Collections.Hashtable();

    public static WaitForFixedUpdate waitFixed = new WaitForFixedUpdate();
    public static WaitForSeconds waitSec_02 = new WaitForSeconds(0.2f);

    /// <summary>
    /// Special variable that stores the parsed level, in order to get rid of the extra Initialization operations.
    /// </summary>
    public static IDictionary<string, object> Levels = new Dictionary<string, object>();

    public static string CurrentLevelString
    {
        get
        {
            return CurrentLevel.ToString();
        }
        set
        {
            CurrentLevel = Convert.ToInt32(value);
        }
    }

    public static int Score_best
    {
        get
        {
            return score_best;
        }
        set
        {
            score_best = value;
        }
    }

    public static int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }

    public static int Time_best
    {
        get
        {
            return time_best;
        }
        set
        {
            time_best = value;
        }
    }

    public static int Time
    {
        get
        {
            return time;
        }
        set
        {
            time = value;
        }
    }

    void Start()
    {
        SaveLoadManager.LoadBuyedStars();
        Application.targetFrameRate = 60;

        EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += ReviewOpenMarket;
    }

    public void ReviewOpenMarket()
    {
        SaveLoadManager.BuyAndSaveStars("smallsp", 15);
    }

    void AlertButtonClickedEvent(string str)
    {
        if (str == "No")
            return;

        if (gameStarted)
        {
            StopGame();
            ClearLevel();
        }

        // boom! quit the app
        Application.Quit();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            EtceteraAndroid.showAlert("Exit", "Exit from game?", "Yes", "No");
        }
    }

    void Awake()
    {
        Texture_Egypt_Quality();

        Application.targetFrameRate = 60;
        M = this;
        scene = GameObject.FindGameObjectWithTag("Scene");
        rotateScene = scene.GetComponent<RotateScene>();
        rb_global_Joystick = GameObject.FindGameObjectWithTag("Global_Joystick").GetComponent<Rigidbody>();

        backGroundColor = new Color(255, 255, 255);

        TimerStarsReset();

        LoadGameBackground(World.Egypt);
    }

    public void BGColorReset()
    {
        backGroundColor.r = 255;
        backGroundColor.g = 255;
        backGroundColor.b = 255;
    }

    public void TimerStarsReset()
    {
        timerStars.Clear();

        timerStars.Add(1, 100);
        timerStars.Add(2, 80);
        timerStars.Add(3, 60);
        timerStars.Add(4, 50);
        timerStars.Add(5, 40);
    }

    public void LevelLoaded()
    {
        scene.BroadcastMessage("LevelLoaded", SendMessageOptions.DontRequireReceiver); //Костыль для синхронизации Scene с другими объектами
    }

    public void CalcCollisions()
    {
        if (IsRotateSensorFail())
        {
            LevelFail();
        }

        foreach (BallType b in Ball.collisionBalls.Keys)
        {
            if (b == BallType.BallMetall) { continue; }
            if (b == BallType.BallMagnet) { continue; }
            if (b == BallType.BallIce) { continue; }
            if (b == BallType.BallFire) { continue; }

            Graph gr = Ball.collisionBalls[b];
            gr.EdgeCount();
            if (gr.isDestroyed)
            {
                continue;
            }
            if (gr.Count > 1 && gr.Count == gr.BallsCount())
            { // Если мы снаружи объекта, то по условию выхода из цикла, Count будет равен BallsCount()
                foreach (Ball ball in gr.Nodes.Keys)
                {
                    StartCoroutine(ball.BlinkAndDestroyBalls());
                }
            }
        }

    }

    public void IsAllSimpleBallDestroyed()
    {
        if (IsRotateSensorFail())
        {
            LevelFail();
        }

        Int32 allSimpleBallsInLevelMinusDestroyedCount;
        Graph simpleBlueBall = Ball.collisionBalls[BallType.BallBlue];
        Graph simpleRedBall = Ball.collisionBalls[BallType.BallRed];
        Graph simpleGreenBall = Ball.collisionBalls[BallType.BallGreen];
        Graph simpleYellowBall = Ball.collisionBalls[BallType.BallYellow];
        Graph ballFire = Ball.collisionBalls[BallType.BallFire];
        Graph ballIce = Ball.collisionBalls[BallType.BallIce];
        Graph ballMetal = Ball.collisionBalls[BallType.BallMetall];
        Graph bubbleBalls = Ball.collisionBalls[BallType.BallBubble];

        if (M.levelCompleteState == LevelCompleteState.DissolveAllMetallBalls)
        {
            allSimpleBallsInLevelMinusDestroyedCount = ballMetal.BallsCount();
        }
        else if (M.levelCompleteState == LevelCompleteState.DestroyAllBubbles)
        {
            allSimpleBallsInLevelMinusDestroyedCount = bubbleBalls.BallsCount();
        }
        else
        {
            allSimpleBallsInLevelMinusDestroyedCount = simpleBlueBall.BallsCount() + simpleRedBall.BallsCount() + simpleGreenBall.BallsCount() + simpleYellowBall.BallsCount() + ballFire.BallsCount() + ballIce.BallsCount();
        }

        liquid.LiquidChange(TotalBallsToWin - allSimpleBallsInLevelMinusDestroyedCount);

        if ((TotalBallsToWin - allSimpleBallsInLevelMinusDestroyedCount) == TotalBallsToWin)
        {
            Invoke("LevelComplete", 0.9f);
        }

    }

    public void LevelComplete()
    {
        Messenger.Broadcast(GuiEvents.LevelCompleteAnimation);
        
        if (world == World.UnderWater)
        {
            Messenger.Broadcast(GuiEvents.LevelCompleteBringIn);
        }
        
        StopGame();
        playTime = (int)Mathf.Ceil(playTime);
    }

    public void LevelFail()
    {
        Invoke("LevelFail_Invoke", 0.04f);
    }

    private void LevelFail_Invoke()
    {
        StopGame();
        ClearLevel();
        playTime = (int)Mathf.Ceil(playTime);
        Messenger.Broadcast(GuiEvents.LevelFailBringIn);
    }

    public bool IsRotateSensorFail()
    {
        if (rotateSensor == 0) return false;
        float currentAngle = Mathf.DeltaAngle(0, View.sceneCameraTransform.eulerAngles.z);
        if (rotateSensor <= Mathf.Abs(currentAngle))
        {
            AudioManager.A.OnSound("detecorexplode", false, 1, 0.7f);
            return true;
        }
        return false;
    }

    //Корутина, которая происходит с задержкой информирует уровень об количестве шаров в корзинках
    public IEnumerator CalcBallsInBasket()
    {
        Boolean result = true;
        Int32 ballsInBaskets = 0;
        while (true)
        {
            yield return new WaitForSeconds(1);

            if (IsRotateSensorFail())
            {
                LevelFail();
                yield break;
            }

            foreach (Basket basket in AllBaskets)
            {
                result = result && basket.IsBasketFull();
                ballsInBaskets += basket.ballsInBacket.Count;
            }

            liquid.LiquidChange(ballsInBaskets); //Делаем жидкость выстой соответствующей количеству шаров в корзине

            if (result)
            {
                LevelComplete();
                yield break;
            }
            ballsInBaskets = 0;
            result = true;
        }
    }

    public void StartInvoke()
    {
        TotalBallsToWin = 0;
        if (M.levelCompleteState == LevelCompleteState.DissolveAllMetallBalls)
        {
            TotalBallsToWin = Ball.collisionBalls[BallType.BallMetall].BallsCount();
        }
        else if (M.levelCompleteState == LevelCompleteState.DestroyAllBubbles)
        {
            TotalBallsToWin = Ball.collisionBalls[BallType.BallBubble].BallsCount();
        }
        else
        {
            TotalBallsToWin = Ball.collisionBalls[BallType.BallBlue].BallsCount() + Ball.collisionBalls[BallType.BallRed].BallsCount() + Ball.collisionBalls[BallType.BallGreen].BallsCount() + Ball.collisionBalls[BallType.BallYellow].BallsCount() + Ball.collisionBalls[BallType.BallFire].BallsCount() + Ball.collisionBalls[BallType.BallIce].BallsCount();
        }

        liquid.InitLiquid(TotalBallsToWin);

        InvokeRepeating("CalcCollisions", 0.1f, 0.3f);
        InvokeRepeating("IsAllSimpleBallDestroyed", 0.1f, 0.3f);
    }

    public void StopInvoke()
    {
        CancelInvoke();
        StopAllCoroutines();
    }

    public void StartInvokeBaskets()
    {
        //Находим все корзинки
        Basket[] baskets = scene.transform.GetComponentsInChildren<Basket>();
        foreach (Basket b in baskets)
        {
            AllBaskets.Add(b);
        }
        TotalBallsToWin = 0;
        foreach (Basket b in AllBaskets)
        {
            TotalBallsToWin += b.basketBallCount;
        }

        liquid.InitLiquid(TotalBallsToWin);
        StartCoroutine("CalcBallsInBasket");
    }

    public void StopInvokeBaskets()
    {
        CancelInvoke();
        StopAllCoroutines();
    }

    public static void StartGame()
    {
        View.V.StartTimer();

        if (rotateSensor > 0)
        {
            M.rotateDetector.DetectorEnabled = true;
        }
        else
        {
            M.rotateDetector.DetectorEnabled = false;
        }

        scene.layer = 8; //перемещаем все обьекты на уровне в Scene

        M.FindAllBallsInScenes();
        scene.BroadcastMessage("StartGame", SendMessageOptions.DontRequireReceiver);
        M.InitLevelData();

        if (M.levelCompleteState == LevelCompleteState.DestroyAllSimpleBalls || M.levelCompleteState == LevelCompleteState.DissolveAllIceBalls || M.levelCompleteState == LevelCompleteState.DissolveAllFireBalls || M.levelCompleteState == LevelCompleteState.DissolveAllMetallBalls || M.levelCompleteState == LevelCompleteState.DestroyAllBubbles)
        {
            M.StartInvoke();
        }

        if (M.levelCompleteState == LevelCompleteState.RollUPBalls)
        {
            M.StartInvokeBaskets();
        }

        gameStarted = true;

        UnityEngine.Physics.gravity = -View.sceneCameraTransform.up * rotateScene.gravity;
    }

    public static void StopGame()
    {
        M.rotateDetector.DetectorEnabled = false;

        gameStarted = false;
        Messenger.Broadcast(GameEvents.StopGame, MessengerMode.DONT_REQUIRE_LISTENER);
        scene.BroadcastMessage("StopGame", SendMessageOptions.DontRequireReceiver);

        M.StopInvoke();
        M.StopInvokeBaskets();
    }

    public void _StartGame()
    {
        StartGame();
    }

    public void _StopGame()
    {
        StopGame();
    }

    public static void SelfDeserializeAll()
    {
        SaveLoadManager.DeSerializeBGColor();
        M.ChangeBackGroundColor();
        SaveLoadManager.DeSerializeTimerStars();
        SaveLoadManager.DeSerializeRotateSensor();
        scene.BroadcastMessage("DeSerialize", SendMessageOptions.DontRequireReceiver);
    }

    public void FindAllBallsInScenes()
    {
        Ball[] ballsInScene = scene.GetComponentsInChildren<Ball>();

        Ball.collisionBalls.Clear();

        Ball.collisionBalls[BallType.BallBlue] = new Graph();
        Ball.collisionBalls[BallType.BallRed] = new Graph();
        Ball.collisionBalls[BallType.BallGreen] = new Graph();
        Ball.collisionBalls[BallType.BallYellow] = new Graph();
        Ball.collisionBalls[BallType.BallMetall] = new Graph();
        Ball.collisionBalls[BallType.BallMagnet] = new Graph();
        Ball.collisionBalls[BallType.BallFire] = new Graph();
        Ball.collisionBalls[BallType.BallIce] = new Graph();
        Ball.collisionBalls[BallType.BallBubble] = new Graph();

        foreach (Ball b in ballsInScene)
        {
            switch (b.ballInfo.ballType)
            {
                case BallType.BallBlue:
                    Graph gb = Ball.collisionBalls[BallType.BallBlue];
                    gb.AddNode(b);
                    break;
                case BallType.BallRed:
                    Graph gr = Ball.collisionBalls[BallType.BallRed];
                    gr.AddNode(b);
                    break;
                case BallType.BallGreen:
                    Graph gg = Ball.collisionBalls[BallType.BallGreen];
                    gg.AddNode(b);
                    break;
                case BallType.BallYellow:
                    Graph gy = Ball.collisionBalls[BallType.BallYellow];
                    gy.AddNode(b);
                    break;
                case BallType.BallMetall:
                    Graph m = Ball.collisionBalls[BallType.BallMetall];
                    m.AddNode(b);
                    break;
                case BallType.BallIce:
                    Graph i = Ball.collisionBalls[BallType.BallIce];
                    i.AddNode(b);
                    break;
                case BallType.BallFire:
                    Graph f = Ball.collisionBalls[BallType.BallFire];
                    f.AddNode(b);
                    break;
                case BallType.BallBubble:
                    Graph bubble = Ball.collisionBalls[BallType.BallBubble];
                    bubble.AddNode(b);
                    break;
                default:
                    break;
            }
        }
    }

    public void ClearLevel()
    {
        View.V.ClearTimer();

        ParticleSystem[] particles = scene.transform.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in particles)
        {
            p.Clear(true);
            Destroy(p.gameObject);
        }

        MainPhysObject[] physObjects = scene.transform.GetComponentsInChildren<MainPhysObject>();

        View.sceneCameraTransform.localEulerAngles = Vector3.zero;

        foreach (MainPhysObject p in physObjects)
        {
            p.DeleteFromField();
        }

        AllBaskets.Clear();
        TotalBallsToWin = 0;

        backGroundColor.r = 255;
        backGroundColor.g = 255;
        backGroundColor.b = 255;
        ChangeBackGroundColor();

        rotateSensor = 0;

        View.SceneCamera.transform.rotation = Quaternion.Euler(Vector3.zero);

        Invoke("CalcMaxLastZOrder", 0.04f);
    }

    public bool CanGoToNextLevel()
    {
        if (CurrentLevel == 30)
            return false;

        foreach (LevelPack lp in LevelPack.levelPack_array)
        {
            lp.UpdateStarsPackInfo();
        }

        LevelPack currentLevelPack = LevelPack.GetLevelPackByLvlNumber(CurrentLevel + 1);
        if (currentLevelPack.isLevelPackClosed) return false;

        return true;
    }

    public void LoadLevel()
    {
        switch (MyController.touch_Down.collider_world.name)
        {
            case "NextLevelButton":
                CurrentLevelString = (CurrentLevel + 1).ToString();
                break;
            case "TestLevelButton":
                CurrentLevelString = CurrentLevel.ToString();
                isEditor = false;
                break;
            case "EditLevelButton":
                CurrentLevelString = CurrentLevel.ToString();
                isEditor = true;
                StopGame();
                break;
            case "RetryButton":
                CurrentLevelString = CurrentLevel.ToString();
                break;
            default:
                CurrentLevelString = MyController.touch_Down.collider_world.name;
                break;
        }

        StopGame();

        M.ClearLevel();

        StartCoroutine("LoadLevelInvoke");
    }

    public IEnumerator LoadLevelInvoke()
    {
        yield return new WaitForSeconds(0.05f);
        SaveLoadManager.LoadLevel();

        yield return new WaitForSeconds(0.08f);
        
        if (!isEditor)
        {
            yield return StartCoroutine( Tutorials.T.ShowTutorial(CurrentLevel));
        }

        if (!isEditor)
        {
            Invoke("_StartGame", 0.04f);
        }
        else
        {

            StopGame();
        }
        
        CalcMaxLastZOrder();

        Invoke("ChangeBackGroundColor", 3f);
    }

    public void CalcMaxLastZOrder()
    {
        LevelEditor.lastZOrder = 0;

        MainPhysObject[] physObjects = scene.transform.GetComponentsInChildren<MainPhysObject>();
        foreach (MainPhysObject p in physObjects)
        {
            if (p.transform.position.z < LevelEditor.lastZOrder)
            {
                LevelEditor.lastZOrder = p.transform.position.z;
            }
        }
    }

    public void InitLevelData()
    {
        HowToCompleteLevel();
    }

    private void HowToCompleteLevel()
    {
        levelCompleteState = LevelCompleteState.DestroyAllSimpleBalls;
        Ball[] balls = scene.GetComponentsInChildren<Ball>();

        foreach (Ball ball in balls)
        {
            switch (ball.ballInfo.ballType)
            {
                case BallType.BallBigFire:
                    levelCompleteState = LevelCompleteState.DissolveAllIceBalls;
                    break;
                case BallType.BallBigIce:
                    levelCompleteState = LevelCompleteState.DissolveAllFireBalls;
                    break;
                default:
                    break;
            }
        }

        if (Check_Only_MetalBall_And_BlackHole_On_Level())
        {
            levelCompleteState = LevelCompleteState.DissolveAllMetallBalls;
        }

        if (Check_Only_BubbleBall_On_Level())
        {
            levelCompleteState = LevelCompleteState.DestroyAllBubbles;
        }

        if (GameObject.FindGameObjectWithTag("Basket") != null)
        {
            levelCompleteState = LevelCompleteState.RollUPBalls;
        }
    }

    //Проверяем, не стал ли уровень уровнем с целью dissolveAllMetallBalls
    private Boolean Check_Only_MetalBall_And_BlackHole_On_Level()
    {
        Boolean result = false;

        if (Ball.collisionBalls[BallType.BallBlue].BallsCount() + Ball.collisionBalls[BallType.BallRed].BallsCount() + Ball.collisionBalls[BallType.BallGreen].BallsCount() + Ball.collisionBalls[BallType.BallYellow].BallsCount() + Ball.collisionBalls[BallType.BallFire].BallsCount() + Ball.collisionBalls[BallType.BallIce].BallsCount() == 0 && Ball.collisionBalls[BallType.BallMetall].BallsCount() > 0)
        {
            BallBlackHole[] blackholes = scene.GetComponentsInChildren<BallBlackHole>();
            if (blackholes.Length > 0)
            {
                result = true;
            }
        }

        return result;
    }

    //Проверяем, не стал ли уровень уровнем с целью DestroyAllBubbles
    private Boolean Check_Only_BubbleBall_On_Level()
    {
        Boolean result = false;

        if (Ball.collisionBalls[BallType.BallBlue].BallsCount() + Ball.collisionBalls[BallType.BallRed].BallsCount() + Ball.collisionBalls[BallType.BallGreen].BallsCount() + Ball.collisionBalls[BallType.BallYellow].BallsCount() + Ball.collisionBalls[BallType.BallFire].BallsCount() + Ball.collisionBalls[BallType.BallIce].BallsCount() + Ball.collisionBalls[BallType.BallMetall].BallsCount() == 0 && Ball.collisionBalls[BallType.BallBubble].BallsCount() > 0)
        {
            result = true;
        }

        return result;
    }

    private int FindBallOfType(BallType ballType)
    {
        int countType = 0;
        Ball[] ballsInScene = scene.GetComponentsInChildren<Ball>();

        foreach (Ball b in ballsInScene)
        {
            if (b.ballInfo.ballType == ballType)
            {
                countType++;
            }
        }

        return countType;
    }

    public void ChangeBackGroundColor()
    {
        GameObject[] _segmentsInMesh=null;
        switch (world)
        {
            case World.Egypt:
                _segmentsInMesh = GameObject.FindGameObjectsWithTag("BG_Color_Egypt");  //Получаем всех дочерних обьектов ground1
                break;
            case World.UnderWater:
                _segmentsInMesh = GameObject.FindGameObjectsWithTag("BG_Color_UnderWater");  //Получаем всех дочерних обьектов ground1
                break;
            case World.Ice:
                _segmentsInMesh = GameObject.FindGameObjectsWithTag("BG_Color_Ice");  //Получаем всех дочерних обьектов ground1
                break;
        }

        foreach (var backGround_Col in _segmentsInMesh)
        {
            MeshAlpha.SetColorForMesh(backGround_Col, backGroundColor);
        }
    }

    //Compress
    public void Texture_Egypt_Quality()
    {
        texture_trucolor = true;
#if X86
        texture_trucolor = false;
#endif
        Material material;
        Texture texture;

        //Ground
        material = Resources.Load("_Textures/background_2048 x 2048") as Material;

        if (texture_trucolor)
        {
            texture = Resources.Load("_Textures/background_2048 x 2048_truecolor") as Texture;
        }
        else
        {
            texture = Resources.Load("_Textures/background_2048 x 2048_RGBA5555") as Texture;
        }
        material.mainTexture = texture;

        //Egypt World_Select
        material = Resources.Load("_Textures/WorldSelect") as Material;

        if (texture_trucolor)
        {
            texture = Resources.Load("_Textures/WorldSelect_truecolor") as Texture;
        }
        else
        {
            texture = Resources.Load("_Textures/WorldSelect_RGBA5555") as Texture;
        }
        material.mainTexture = texture;
    }

    public static Boolean texture_trucolor = true;

    private void LoadEgyptStuff()
    {
        PrefixLoadLevel = "Egypt";
        worldBackground_go = (GameObject)Instantiate(Resources.Load("Egypt/EgyptBackGround"));
        worldBackground_go.name = "EgyptBackGround";
        worldCircle_go = (GameObject)Instantiate(Resources.Load("Egypt/bg_circle_egypt"));
        worldCircle_go.transform.parent = scene.transform;
        liquid = GameObject.Find("LiquidEgypt").GetComponent<Liquid>();
    }

    private void LoadUnderWaterStuff()
    {
        PrefixLoadLevel = "UnderWater";
        worldBackground_go = (GameObject)Instantiate(Resources.Load("UnderWater/UnderWatertBackGround"));
        worldBackground_go.name = "UnderWatertBackGround";
        worldCircle_go = (GameObject)Instantiate(Resources.Load("UnderWater/bg_circle_UnderWater "));
        worldCircle_go.transform.parent = scene.transform;
        liquid = GameObject.Find("LiquidUnderWater").GetComponent<Liquid>();
    }

    private void LoadIceStuff()
    {
        PrefixLoadLevel = "Ice";
        worldBackground_go = (GameObject)Instantiate(Resources.Load("Ice/IceBackGround"));
        worldBackground_go.name = "IceBackGround";
        worldCircle_go = (GameObject)Instantiate(Resources.Load("Ice/Ice_Circle"));
        worldCircle_go.transform.parent = scene.transform;
        liquid = GameObject.Find("LiquidIce").GetComponent<Liquid>();
    }

    /// <summary>
    /// Method that loads game buildrs
    /// </summary>
    /// <param name="world">String parameter, that serves as identifier of the world that should be loaded.</param>
    public void LoadGameBackground(World world)
    {
        CurrentLevel = 1;
        worldBackground_go_Old = worldBackground_go;
        worldCircle_go_Old = worldCircle_go;
        if (worldBackground_go_Old)
        {
            worldBackground_go_Old.transform.position = new Vector3(0f, 0f, 50f);
            worldCircle_go_Old.transform.position = new Vector3(0f, 0f, 60f);
        }

        worldBackground_go = null;
        worldCircle_go = null;
        switch (world)
        {
            case World.Egypt:
                LoadEgyptStuff();
                break;
            case World.UnderWater:
                LoadUnderWaterStuff();
                break;
            case World.Ice:
                LoadIceStuff();
                break;
        }
        Destroy(worldBackground_go_Old);
        Destroy(worldCircle_go_Old);

        if (worldBackground_go_Old)
        {
            Messenger.Broadcast(GameEvents.GameBackgroundWasLoaded);
        }
    }

    private void OnEnable()
    {
        Messenger<World>.AddListener(GameEvents.LoadGameBackground, LoadGameBackground);
    }

    private void OnDisable()
    {
        Messenger<World>.RemoveListener(GameEvents.LoadGameBackground, LoadGameBackground);
    }
}
