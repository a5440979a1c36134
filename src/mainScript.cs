/*
 * Runs a one-scene 3D pool puzzle game from the cue ball's own MonoBehaviour. It loads saved
 * progress, finds the scene and UI objects by path in Start, and then each frame drives the menu
 * screens, the aiming cue and camera, the power meter and the win or fail checks. Menu moves go
 * through switchScreen or doThisAfterAnim, which only set targets; updateMenuSystem swaps the
 * screen or runs the named action once the shared button animation ends. A level begins in
 * startNewGame, which places balls from challengeArrays, and doToss then shows a notification that
 * leads into gameStartAfterToss. Each shot goes through hitTheBall, which predicts the first ball
 * contact so FixedUpdate can apply a scripted transfer of velocity, while the pocket callbacks
 * decide the result and gameCompleteEvent scores stars and saves with PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class mainScript : MonoBehaviour
{
	/// <summary>
	/// Class-level loop counter that the for loops throughout this class reuse instead of declaring
	/// a local index.
	/// </summary>
	private int i;
	private int j;
	public const int THIS_GAME_ID = 36;
	public static bool HD_VERSION;

	/// <summary>
	/// Set in Start to Screen.width / 480, so pixel thresholds in the touch code scale with screen
	/// width. On a 960-pixel-wide screen it is 2, so the 40-unit drift window for vertical camera
	/// swipes becomes 80 pixels.
	/// </summary>
	private float screenMul;
	private const float screenRefWidth = 480f;
	private bool iPadDevice = false;
	private Rect canvasSize;

	public static int startupCounter;
	
	/// <summary>
	/// Divisor in the horizontal aiming formula in Update, turning a pixel drag into degrees of cue
	/// yaw.
	/// </summary>
	private const float touchDividerPlatformWise = 20f;
	public LayerMask ballLineLayerMask;
	public LayerMask ballsLayerMask;
	private GameObject ballLineObj;
	private Transform ballLineObjTransform;
	private Renderer aimColRingObjRenderer;
	private Transform aimColRingObjTransform;
	private Transform aimDirectionStrikerObjTransform;
	private Transform aimDirectionTargetObjTransform;
	private GameObject aimDirectionStrikerObjMesh;
	private GameObject aimDirectionTargetObjMesh;

	private RaycastHit lineHit;
	private Vector3 rayReflectDir;
	private float guideTempAngle;

	/// <summary>
	/// cueX is the cue's yaw in degrees, wrapped into 0 to 360 each frame. cueY is an extra pitch
	/// that lifts the cue when something sits close behind it.
	/// </summary>
	private float cueX;
	private float cueY;
	private float touchCurX;
	private float touchCurY;
	private float prevY;
	private float startX;
	private float touchValueX;
	private Touch touchData;

	/// <summary>
	/// Vertical swipes move cameraYtarget in steps of 3, and Update clamps it between these two
	/// pitch values.
	/// </summary>
	private const float CAMERA_Y_MIN = 25f;
	private const float CAMERA_Y_MAX = 70f;

	

	private Quaternion camRotation;
	private float camVelocityY;
	private bool leftEasing;
	private bool rightEasing;
	private bool topCamera;
	private bool guideVisible = true;
	/// <summary>
	/// Screen size read when the component is created. Start uses it for the 4:3 check, and
	/// cameraMatrixInit uses it for the orthographic aspect.
	/// </summary>
	private float screenWidth = Screen.width;
	private float screenHeight = Screen.height;
	/// <summary>
	/// cameraY eases toward cameraYtarget through SmoothDampAngle and sets both the camera pitch
	/// and its pull-back distance.
	/// </summary>
	private float cameraY = 40f;
	private float cameraYtarget = 30f;
	private Vector3 camParentPosVel;
	private bool camCanRotate = true;
	private Vector3 camLocalPosVel = Vector3.zero;
	private Vector3 camLocalRotVel = Vector3.zero;
	/// <summary>
	/// Rest pose of the main-menu camera parent. After load, the menu sway in Update swings
	/// position and rotation around these values.
	/// </summary>
	private Vector3 menuCamDefaultPos = new Vector3(38f, 35f, -34f);
	private Vector3 menuCamDefaultRot = new Vector3(33f, 320f, 0f);
	private float cameraAnimSpeed;

	private Quaternion cueRotation;
	private Vector3 cuePosition;
	/// <summary>
	/// Always set equal to strikePowerVal (0 to 1) and pushes the cue back from the ball by 9.5 +
	/// 7.5 × (cueDistance / 2). For example, full power puts the cue 13.25 units behind the ball.
	/// </summary>
	private float cueDistance;
	public LayerMask tableSideLayerMask;

	private enum HAND_MODE
	{
		Right,
		Left
	}

	private HAND_MODE handMode;

	/// <summary>
	/// One flag per normal ball (indices 0 to 9). A ball is set to 1 the first time it is pocketed,
	/// so it adds to ballsPocketedInThisGame only once.
	/// </summary>
	private int[] ballsPottedArray = new int[10];
	private int selectedTable;
	/// <summary>
	/// Indexed by selectedTable, which cycles 0, 1, 2. It runs in parallel with tableSelectionTex,
	/// tableTextures and the two ambient colour arrays.
	/// </summary>
	private string[] tableNames = new string[]{"Green", "Blue", "Red"};
	public static string version = string.Empty;
	
	public static string gameNameString = "3D Pool Madness";
	public static bool soundEnabled = true;
	private static float musicVol;
	public static bool guideEnabled = true;
	private int selectedCue;
	/// <summary>
	/// Speed below which a ball counts as stopped. FixedUpdate zeroes the cue ball under it, and
	/// Update uses it to decide that every ball has come to rest.
	/// </summary>
	public static float BALL_STANDING_VEL = 0.1f;
	/// <summary>
	/// Multiplier on horizontal aiming speed. It is loaded from PlayerPrefs, and the settings
	/// slider snaps values near 1 to exactly 1.
	/// </summary>
	private float sensitivityValue;
	
	// InGame
	#region InGame

	const int TOTAL_LEVELS = 60;
	/// <summary>
	/// Index of the highest playable level. Level buttons up to and including this index are
	/// enabled. Winning the last level makes it equal TOTAL_LEVELS, which hides the current-level
	/// marker.
	/// </summary>
	private int levelsUnlocked;
	private int curLevel;
	private bool currentlyInGame;
	private float musicVolMultiplierMenu = 1f;
	private float musicVolMultiplierInGame = .7f;
	/// <summary>
	/// Time.time when play actually begins in gameStartAfterToss. Update counts the star-time
	/// countdown from here.
	/// </summary>
	private float gameStartTime;
	private bool gameWon;
	private int strikeCount;
	private bool gamePaused;
	private bool gameOver;
	private Vector3 ballStartPos;
	private bool ballIsStanding;
	private bool firstBallTouched;
	private bool cueBallPotted;
	/// <summary>
	/// Starts at 2 for each level. Every scratch takes one, and the level fails when it drops below
	/// 1.
	/// </summary>
	private int livesLeft = 2;
	private int ballsPocketedInThisGame;
	/// <summary>
	/// Stars earned in the level just won, from 1 to 3. It sets how many stars
	/// showLevelCompleteStarsInvoke reveals.
	/// </summary>
	private int curLevelStar;
	/// <summary>
	/// Stays true until the star-time countdown goes negative. Update then clears it and hides the
	/// timer, which costs the time star.
	/// </summary>
	private bool finishedBeforeStarTime = true;
	private string[] winStarTextArray = new string[]{"Awesome!", "Great!", "Very Good!", "Amazing!", "Radical!", "Excellent!", "Incredible!", "Brilliant!", "Remarkable!", "Genius!", "Outstanding!"};
	private string[] winNoStarTextArray = new string[]{"Okay!", "Good!", "Not Bad!", "Nice!", "Passable!", "Fine!", "All Right!", "Decent!"};
	private string[] failTextArray = new string[]{"Oh No!", "Failed!", "Nope!", "Oops!", "Ahem!", "Uh-oh!", "Whoops!", "Ooh!"};
	/// <summary>
	/// Per-level star time in seconds, with 60 entries indexed by curLevel. starShotsArray below
	/// holds the shot count that still earns the shots star.
	/// </summary>
	private readonly int[] starTimeArray = new int[]{32, 27, 32, 52, 22, 38, 35, 25, 38, 42, 25, 41, 31, 43, 31, 35, 32, 33, 40, 36, 31, 18, 27, 44, 50, 31, 16, 41, 23, 38, 40, 22, 45, 20, 25, 25, 20, 37, 32, 36, 44, 15, 26, 22, 38, 29, 20, 38, 50, 33, 33, 48, 38, 43, 50, 46, 53, 53, 38, 37};
	private readonly int[] starShotsArray = new int[]{5, 5, 7, 10, 5, 7, 5, 6, 6, 7, 6, 10, 7, 9, 5, 8, 6, 7, 7, 7, 6, 4, 6, 9, 10, 5, 4, 7, 5, 7, 8, 6, 10, 5, 7, 4, 4, 8, 9, 7, 7, 4, 6, 5, 9, 7, 5, 8, 10, 8, 8, 11, 8, 9, 10, 10, 11, 11, 10, 9};
	
	#endregion
	
	// SelectLevel
	#region SelectLevel

	private const int levelsInOneScreen = 15;
	private RectTransform levelSelContentRectTrans;
	/// <summary>
	/// The four level-select pages. Only the current page and its neighbours are kept active.
	/// levelGroupsLockedImgObjs is filled only for pages 1 to 3.
	/// </summary>
	private GameObject[] levelSelGroupsArray = new GameObject[4];
	private GameObject[] levelGroupsLockedImgObjs = new GameObject[4];
	private int levelSelCurScreen;
	private float levelSelVel;
	private bool levelSelTouchReleased = true;
	private Button[] levelSelBtnsArray = new Button[TOTAL_LEVELS];
	private Image[] levelSelStarsArray = new Image[TOTAL_LEVELS];
	private GameObject levelSelCurLevelIndicatorObj;
	private Transform levelSelCurLevelIndicatorTrans;
	/// <summary>
	/// Stars won per level (0 to 3). Each value indexes starsTexArray for the level button image,
	/// and the values are summed into totalStarsGained.
	/// </summary>
	private int[] starsGainedArray;

	#endregion
	
	// Stats
	#region Stats

	public static int totalStarsGained;
	public static int totalBallsPocketed;
	public static int totalGamesPlayed;
	/// <summary>
	/// totalTimePlayed is in whole seconds. timeAlreadySaved holds Time.time, in whole seconds, at
	/// the last save, so saveTotalTime adds only the span since then.
	/// </summary>
	private int totalTimePlayed;
	public static string totalTimeFormated;
	private int timeAlreadySaved;

	#endregion

	// Links
	#region Links

	public const string URL_FREE_GAME = "market://details?id=com.eivaagames.PoolMadness3D";
	public const string URL_PAID_GAME = "market://details?id=com.eivaagames.PoolMadness3DPlus";
	public const string URL_EG_WEBSITE = "http://www.eivaagames.com/";
	public const string URL_TWITTER = "https://twitter.com/eivaagames";
	public const string URL_YOUTUBE = "https://www.youtube.com/eivaagames";
	public const string URL_FB_PAGE = "fb://page/000000000000";
	public const string URL_GMG_STORE = "market://search?q=pub:TorvevanGames";
	private bool adsRemoved = false;
	
	#endregion


    private Transform thisTransform;
    private Rigidbody thisRigidbody;
    private GameObject cueBallMesh;
    private Transform cameraObjTransform;
    private Camera cameraObjCamera;
    private Transform camParentObjMainMenuTransform;
    private GameObject camParentObjInGame;
	private Transform camParentObjInGameTransform;
	private Transform cameraTopParentObjTransform;

    private Transform cueObjectTransform;
	private Transform cueParentObjTransform;
    /// <summary>
    /// Six cue models found under "cue/stick1" to "stick6". Only the one at selectedCue is switched
    /// on while aiming.
    /// </summary>
    private GameObject[] cuesObjArray = new GameObject[6];
    private GameObject cueShadowObj;
    private Transform cueShadowObjTransform;
    private Transform shadowObjTransform;
    private GameObject guideArrowObj;

    public Sprite[] tableSelectionTex;
    public Texture[] tableTextures;

    /// <summary>
    /// Balls found as "ballsParent/1" to "15". Indices 0 to 9 are the normal balls a level asks you
    /// to pocket, and indices 10 to 14 are the enemy balls whose pocketing fails it.
    /// </summary>
    private GameObject[] ballsArray = new GameObject[15];
    private Rigidbody[] ballsRigidbodyArray = new Rigidbody[15];
	private Vector3[] ballPositions;

	/// <summary>
	/// State for the predicted first contact. updateGuide and hitTheBall fill it when a shot is
	/// taken, and FixedUpdate and OnCollisionEnter read it while the cue ball rolls.
	/// </summary>
	private Vector3 lastTargetVector = new Vector3();
	private Vector3 cueBallReboundVector = new Vector3();
	private float velocityOnHit;
	private Vector3 aimColRingPosOnHit = new Vector3();
	private GameObject firstTargetBallToHit;
	private float angleOnHit;
	/// <summary>
	/// True only while a shot's SphereCast found a ball that has not yet been reached. FixedUpdate
	/// clears it once the scripted contact has been applied.
	/// </summary>
	private bool checkFixedUpdateBallTouch = false;
	private float cueBallToAimColRingDistanceOnHit;
	private Vector3 cueBallPosOnHit = new Vector3();
	/// <summary>
	/// Cleared by each shot and set once the scripted ball contact or the first rail response has
	/// run. It limits OnCollisionEnter's rail redirect to one per shot.
	/// </summary>
	private bool collidedWithSide;
	private GameObject musicObj;
    private static AudioSource thisAudioComponent;
	public static Transform railHitAudioTransform;
	public static AudioSource railHitAudioComponent;
	private GameObject notificationObj;
	private notificationScript notifScriptComp;
	private RectTransform leftSideBtnsParentRectTrans;
	private GameObject powerValDisplayObj;
	private Text powerValDisplayText;
	private const float MIN_STRIKE_POWER = 9.5f;
	private const float MAX_STRIKE_POWER = 17f;
	private float strikePowerVal;
	private RectTransform powerMetersParentRectTrans;
	private GameObject bottomBlinkingTextObj;
	private Text bottomBlinkingTextText;
	private bool powerMeterStart;
	private bool powerMeterDecrease;
	private Image powerMeterUpDownPowerFill;
	public LayerMask cueLayerMask;
	private AudioClip buttonClickSound;
	private static AudioClip cueballHitSound;
	private static AudioClip[] ballPocketSound;
	public static AudioClip[] ballHitSound;
	public static AudioClip railHitSound;
	private string alertOptionalTextPrefix = string.Empty;
	public AudioClip[] starSoundArray;
	public AudioClip crowdClappingSound1;
	public AudioClip levelFailedSound;
	private Text settingsHandModeText;
	private Image settingsTableImg;
	private Text settingsTableText;
	private Slider settingsSensitivitySlider;
	private Transform rackSelectedObjTrans;
	private Transform aiLevelSelectedObjTrans;
	private GameObject indivisualControlBtnObj;
	private Transform selectCueSelectedObjTrans;
	private Transform[] selectCueBtnObjsTrans = new Transform[6];
	public Sprite[] starsTexArray;
	private Text inGameTimeText;
	private Text inGameShotsText;
	private Text gmOverBigText;
	private GameObject gmOverParticleWonBigText;
	private Text gmOverSmallText;
	private GameObject[] gmOverStarsObjArray = new GameObject[3];
	private GameObject[] gmOverStarsParticleLoopObjArray = new GameObject[3];
	private GameObject gmOverStarsPlaceBgObj;
	private GameObject gmOverNextBtn;
	private GameObject gmOverFinalLevelParticles;
	private CanvasGroup gmOverButtonsParentCanvasGroup;
	private rateGameMsgScript rateGameMsgScriptComp;
	/// <summary>
	/// ortho and perspective are the two projections the camera blends between when it switches to
	/// or from the top view.
	/// </summary>
	private Matrix4x4 ortho;
	private Matrix4x4 perspective;
	private const float near = 5f;
	private const float far = 1000f;
	private const float orthoSize = 21;
	private float orthoAspect;
	public static Vector3 specLookAtPos;
	/// <summary>
	/// Timing and progress for levelComingAnim, which reveals a level's balls one at a time.
	/// </summary>
	private float blockAnimInvokeSpeed = 0.1f;
	private int blockAnimCounter;
	private int blockAnimTotalCount;
	/// <summary>
	/// Ambient equator and ground colours for each table, indexed by selectedTable in
	/// changeTableTexture.
	/// </summary>
	private Color[] ambientColorsEquator = new Color[]{new Color(0.78431374f, 0.8980392f, 0.69411767f, 1f),new Color(0.77254903f, 0.8666667f, 0.8901961f, 1f),new Color(0.85882354f, 0.8039216f, 0.77254903f, 1f)};
		
	private Color[] ambientColorsGround = new Color[]{new Color(0.7607843f, 1f, 0.40392157f, 1f),new Color(0.44313726f, 0.8862745f, 1f, 1f),new Color(1f, 0.77254903f, 0.6392157f, 1f)};

	private int starToShowCount;
	/// <summary>
	/// Maps each name in screensNameStringsArray to its index, so updateMenuSystem can find the
	/// matching canvas object in screensObjArray.
	/// </summary>
	private Hashtable screensNameArray;
	private string[] screensNameStringsArray = new string[]{"MainMenu", "SelectLevel", "About", "Settings", "Stats", "InGame", "Pause", "GameOver", "MessageBox", "Help", "SelectCue", "Rules"};
	private GameObject[] screensObjArray;
	public static bool bAnimateGui = true;
	/// <summary>
	/// btnAnimValue is the shared 0-to-1 progress of the screen transition. deltaTimeCustom comes
	/// from realtimeSinceStartup, so menus still animate while the game is paused with timeScale at
	/// 0.
	/// </summary>
	public static float btnAnimValue = 1f, dtTimeAtCurrentFrame = 0f, dtTimeAtLastFrame = 0f, deltaTimeCustom = 0f;
	private float btnAnimVel = 0f, btnAnimTarget = 0f, btnAnimCompleteCheckVal = 0f, gameNameTargetPos = 0f, gameNameVel = 0f;

	public static string curScreen;
	/// <summary>
	/// Holds "null" when no screen change is queued, and whatToDoAfterMenuAnim holds an empty
	/// string when no action is queued. updateMenuSystem checks these markers.
	/// </summary>
	private string screenToGoAfterMenuAnim = "null";
	private string whatToDoAfterMenuAnim = string.Empty;
	private string prevScreen;
	public static float gameNamePos = 1f;

	private int cheatTapCount;
	/// <summary>
	/// Stays true until the help screen is dismissed once. After that, startNewGame goes straight
	/// to InGame.
	/// </summary>
	private bool showHelpScreen = true;

	void Awake()
	{
		// Built from the application's version setting before any Start runs.
		version = "v" + Application.version;
	}

	void Start()
	{
		// Pausing sets timeScale to 0, so it is reset here to start at normal speed.
		Time.timeScale = 1f;
		useGUILayout = false;
		
		screenMul = Screen.width/screenRefWidth;

		GameObject.Find ("Canvas/About/BuyAdFreeGame").SetActive (false);



		
		// The order matters here. Saved data must load before the UI loops read starsGainedArray,
		// and the objects must be found before any method touches them.
		gameCenterInit();
		selectedCue = 0;
		loadSavedData();
		setInitialStrikePower();
		
		findGameObjectsAndComponents();
		findUIObjectsAndComponents();
		showPowerMeter(false);

		// Looks up each level button and its star image by path. Level i sits on page i / 15, so
		// for example level 31 is found under Group2.
		for(i=0; i<TOTAL_LEVELS; i++)
		{
			if(i < 4)
			{
				levelSelGroupsArray[i] = GameObject.Find("Canvas/SelectLevel/Parent/Content/Group" + i);
				if(i > 0)
				{
					levelGroupsLockedImgObjs[i] = GameObject.Find("Canvas/SelectLevel/Parent/Content/Group" + i + "/Locked");
				}
			}
			
			levelSelBtnsArray[i] = GameObject.Find("Canvas/SelectLevel/Parent/Content/Group" + (i/levelsInOneScreen) + "/" + i).GetComponent<Button>();
			levelSelStarsArray[i] =  GameObject.Find("Canvas/SelectLevel/Parent/Content/Group" + (i/levelsInOneScreen) + "/" + i  + "/Star").GetComponent<Image>();
		}
		levelSelContentRectTrans = GameObject.Find("Canvas/SelectLevel/Parent/Content").GetComponent<RectTransform>();
		levelSelCurLevelIndicatorObj = GameObject.Find("Canvas/SelectLevel/CurLevelIndicator");
		levelSelCurLevelIndicatorTrans = levelSelCurLevelIndicatorObj.transform;
		updateLevelSelectScreen();


		// Detects a 4:3 screen because floor(ratio × 100) equals 133, as with 1024 × 768. This
		// must run before switchControls, which uses iPadDevice to pick the meter offset.
		if(Mathf.Floor((screenWidth/screenHeight) * 100) == 133)
		{
			powerMetersParentRectTrans.localScale = new Vector3(0.5f, 0.5f, powerMetersParentRectTrans.localScale.z);
			iPadDevice = true;
		}


		// Attaches the camera to the menu parent at its rest pose and captures the perspective
		// matrix before any blend to orthographic.
		camParentObjMainMenuTransform.position = menuCamDefaultPos;
		camParentObjMainMenuTransform.eulerAngles = menuCamDefaultRot;
		cameraObjTransform.parent = camParentObjMainMenuTransform;
		cameraMatrixInit();
		BlendToMatrix(perspective, 5f);
		specLookAtPos = cameraObjTransform.position;
		// The cue ball's scene position is kept as its start point. It respawns here after a
		// scratch, and its y value is the height for placed balls.
		ballStartPos = thisTransform.position;

		hideCueAndGuide();
		placeBalls(false);
		switchControls();

		settingsHandModeText.text = handMode + " HANDED";
		settingsTableImg.sprite = tableSelectionTex[selectedTable];
		settingsTableText.text = tableNames[selectedTable];
		changeTableTexture();

		musicObj = GameObject.Find("music");
        thisAudioComponent = GetComponent<AudioSource>();
		railHitAudioTransform = GameObject.Find("railHitAudioObj").transform;
		railHitAudioComponent = GameObject.Find("railHitAudioObj").GetComponent<AudioSource>();
		buttonClickSound = Resources.Load<AudioClip>("Sounds/buttonClick");

		// The clips are static, so they stay loaded once set, and later Start calls skip loading
		// them again.
		if(cueballHitSound == null)
		{
			cueballHitSound = Resources.Load<AudioClip>("Sounds/cueballHit0");
		}
		if(ballPocketSound == null)
		{
			ballPocketSound = new AudioClip[2];
			ballPocketSound[0] = Resources.Load<AudioClip>("Sounds/ballPocket0");
			ballPocketSound[1] = Resources.Load<AudioClip>("Sounds/ballPocket1");
		}
		if(ballHitSound == null)
		{
			ballHitSound = new AudioClip[2];
			ballHitSound[0] = Resources.Load<AudioClip>("Sounds/ball-hit-1");
			ballHitSound[1] = Resources.Load<AudioClip>("Sounds/ball-hit-2");
		}
		if(railHitSound == null)
		{
			railHitSound = Resources.Load<AudioClip>("Sounds/rail-hit");
		}

		GameObject.Find("Canvas/Settings/SettingsBg/Group1/MusicSlider").GetComponent<Slider>().value = musicVol;
		// Needs musicObj, which was found just above, and the musicVol loaded earlier.
		setMenuMusicVol(musicVolMultiplierMenu);
		settingsSensitivitySlider.value = sensitivityValue;
		// Runs last because it deactivates every screen but MainMenu, and GameObject.Find cannot
		// locate objects under inactive parents.
		setupMenuSystem();
	}

	void findGameObjectsAndComponents()
	{
		thisTransform = transform;
		thisRigidbody = GetComponent<Rigidbody>();
		cueBallMesh = thisTransform.Find("ballMesh").gameObject;
		cameraObjTransform = GameObject.Find("camera").transform;
		cameraObjCamera = GameObject.Find("camera").GetComponent<Camera>();
		camParentObjMainMenuTransform = GameObject.Find("cameraMainMenuParent").transform;
		camParentObjInGame = GameObject.Find("cameraParent");
		camParentObjInGameTransform = camParentObjInGame.transform;
		cameraTopParentObjTransform = GameObject.Find("cameraTopParent").transform;

		cueObjectTransform = GameObject.Find("cue").transform;
		cueParentObjTransform = GameObject.Find("cueParent").transform;
		
		cueShadowObj = GameObject.Find("cueParent/cueShadow");
		cueShadowObjTransform = cueShadowObj.transform;

		// The shadow is looked up by this object's own name and path rather than through the
		// transform.
		shadowObjTransform = GameObject.Find(gameObject.name + "/shadow").transform;

		ballLineObj = GameObject.Find("ballLine");
		ballLineObjTransform = ballLineObj.transform;

		aimColRingObjRenderer = GameObject.Find("aimColRing").GetComponent<Renderer>();
		aimColRingObjTransform = GameObject.Find("aimColRing").transform;

		aimDirectionStrikerObjTransform = GameObject.Find("aimDirectionStriker").transform;
		aimDirectionTargetObjTransform = GameObject.Find("aimDirectionTarget").transform;
		aimDirectionStrikerObjMesh = GameObject.Find("aimDirectionStriker/aimDirectionLine");
		aimDirectionTargetObjMesh = GameObject.Find("aimDirectionTarget/aimDirectionLine");

		guideArrowObj = GameObject.Find("cueParent/guideArrow");
		
		for(i=0; i< ballsArray.Length; i++)
		{
			ballsArray[i] = GameObject.Find("ballsParent/" + (i+1));
			ballsRigidbodyArray[i] = ballsArray[i].GetComponent<Rigidbody>();
		}

		for(i=0; i< 6; i++)
		{
			cuesObjArray[i] = GameObject.Find("cue/stick" + (i+1));
			cuesObjArray[i].SetActive(false);
		}

		ballPositions = new Vector3[ballsArray.Length];
		for(i=0; i< ballsArray.Length; i++)
		{
			// Records each ball's scene position by its bare name, "1" to "15".
			ballPositions[i] = GameObject.Find("" + (i+1)).transform.position;
		}

		cueBallMesh.SetActive(false);
		shadowObjTransform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Finds the in-game, settings, cue-select and game-over UI elements by canvas path. It hides a
	/// few of them only after every lookup is done, because GameObject.Find cannot see inactive
	/// objects.
	/// </summary>
	void findUIObjectsAndComponents()
	{
		notificationObj = GameObject.Find("Canvas/InGame/Notification");
		notifScriptComp = notificationObj.GetComponent<notificationScript>();
		leftSideBtnsParentRectTrans = GameObject.Find("Canvas/InGame/LeftSideBtnsParent").GetComponent<RectTransform>();
		
		powerValDisplayObj = GameObject.Find("Canvas/InGame/PowerValDisplay");
		powerValDisplayText = GameObject.Find("Canvas/InGame/PowerValDisplay/Text").GetComponent<Text>();
		
		powerMetersParentRectTrans = GameObject.Find("Canvas/InGame/PowerMeters").GetComponent<RectTransform>();
		powerMeterUpDownPowerFill = GameObject.Find("Canvas/InGame/PowerMeters/Parent/UpDown/MeterBack/PowerFill").GetComponent<Image>();
		bottomBlinkingTextObj = GameObject.Find("Canvas/InGame/BottomBlinkingText");
		bottomBlinkingTextText = bottomBlinkingTextObj.GetComponent<Text>();
		
		settingsHandModeText = GameObject.Find("Canvas/Settings/SettingsBg/Group1/HandModeBtn/Text").GetComponent<Text>();
		settingsTableImg = GameObject.Find("Canvas/Settings/SettingsBg/Group1/TableBtn/Image").GetComponent<Image>();
		settingsTableText = GameObject.Find("Canvas/Settings/SettingsBg/Group1/TableBtn/Text").GetComponent<Text>();
		settingsSensitivitySlider = GameObject.Find("Canvas/Settings/SettingsBg/Group1/SensitivitySlider").GetComponent<Slider>();
		selectCueSelectedObjTrans = GameObject.Find("Canvas/SelectCue/Bg/Group/Selected").transform;

		for(i=0; i< 6; i++)
		{
			selectCueBtnObjsTrans[i] = GameObject.Find("Canvas/SelectCue/Bg/Group/" + i).transform;
		}
		
		inGameTimeText = GameObject.Find("Canvas/InGame/TimeDisplayText").GetComponent<Text>();
		inGameShotsText = GameObject.Find("Canvas/InGame/ShotsDisplayText").GetComponent<Text>();
		
		gmOverBigText = GameObject.Find("Canvas/GameOver/BG/BigText").GetComponent<Text>();
		gmOverParticleWonBigText = GameObject.Find("Canvas/GameOver/BG/BigText/ParticleWon");
		gmOverSmallText = GameObject.Find("Canvas/GameOver/BG/SmallText").GetComponent<Text>();
		
		gmOverStarsObjArray[0] = GameObject.Find("Canvas/GameOver/BG/Star0");
		gmOverStarsObjArray[1] = GameObject.Find("Canvas/GameOver/BG/Star1");
		gmOverStarsObjArray[2] = GameObject.Find("Canvas/GameOver/BG/Star2");
		
		gmOverStarsParticleLoopObjArray[0] = GameObject.Find("Canvas/GameOver/BG/Star0/Particle");
		gmOverStarsParticleLoopObjArray[1] = GameObject.Find("Canvas/GameOver/BG/Star1/Particle");
		gmOverStarsParticleLoopObjArray[2] = GameObject.Find("Canvas/GameOver/BG/Star2/Particle");
		
		gmOverStarsPlaceBgObj = GameObject.Find("Canvas/GameOver/BG/StarsPlaceBg");
		gmOverNextBtn = GameObject.Find("Canvas/GameOver/ButtonsParent/NextBtn");
		gmOverFinalLevelParticles = GameObject.Find("Canvas/GameOver/FinalLevelParticles");
		
		gmOverButtonsParentCanvasGroup = GameObject.Find("Canvas/GameOver/ButtonsParent").GetComponent<CanvasGroup>();
		
		rateGameMsgScriptComp = GameObject.Find("Canvas/RateGameMsg").GetComponent<rateGameMsgScript>();
		rateGameMsgScriptComp.disableMessage();

		notificationObj.SetActive(false);
		powerValDisplayObj.SetActive(false);
		bottomBlinkingTextObj.SetActive(false);
	}

	void loadSavedData()
	{
		// Counts app launches and saves the new count right away.
		startupCounter = PlayerPrefs.GetInt("startupCounter", 0);
		startupCounter++;
		PlayerPrefs.SetInt("startupCounter", startupCounter);

		levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked", 0);
		selectedCue = PlayerPrefs.GetInt("selectedCue", selectedCue);
		// Stored as an int, where 0 is Right and 1 is Left, the enum order.
		handMode = (HAND_MODE) PlayerPrefs.GetInt("handMode", 0);
		soundEnabled = PlayerPrefs.GetInt("soundEnabled", 1)==1 ? true:false;
		musicVol = PlayerPrefs.GetFloat("musicVol", 0.75f);
		sensitivityValue = PlayerPrefs.GetFloat("sensitivityValue", 1f);
		selectedTable = PlayerPrefs.GetInt("selectedTable", 0);
		guideEnabled = PlayerPrefs.GetInt("guideEnabled", 1)==1 ? true:false;
		starsGainedArray = PlayerPrefsX.GetIntArray("starsGainedArray", 0, TOTAL_LEVELS);

		totalStarsGained = PlayerPrefs.GetInt("totalStarsGained", 0);
		totalBallsPocketed = PlayerPrefs.GetInt("totalBallsPocketed", 0);
		totalGamesPlayed = PlayerPrefs.GetInt("totalGamesPlayed", 0);
		totalTimePlayed = PlayerPrefs.GetInt("totalTimePlayed", 0);
		totalTimeFormated = formatTime(totalTimePlayed);
	}
	
	void gameCenterInit()
	{
		GameObject.Find("Canvas/MainMenu/GameCenterBtn").SetActive(false);
	}
	
	/// <summary>
	/// Handles the Escape key and a tap on the Help screen by reacting to curScreen. A promo
	/// overlay that is open takes priority and is closed first.
	/// </summary>
	public void backButtonFunctions()
	{
		if(newGamePromo.promoActive)
		{
			GameObject.Find("Canvas/MoreGames").GetComponent<newGamePromo>().onClickMoreGamesClose();
			return;
		}
		
		switch(curScreen)
		{
			case "MainMenu":
				askCloseGame();
			break;
			case "SelectLevel":
				switchScreen("MainMenu");
				gameNameIn();
			break;
			case "About":
				switchScreen("MainMenu");
			break;
			case "Stats":
			case "Rules":
				switchScreen("MainMenu");
				gameNameIn();
			break;
			case "SelectCue":
				switchScreen("Settings");
			break;
			case "Settings":
				if(gamePaused)
				{
					switchScreen("Pause");
				}
				else
				{
					switchScreen("MainMenu");
					gameNameIn();
				}
				// Settings are written only when leaving the Settings screen this way.
				saveSettings();
			break;
			case "InGame":
				pauseGameFunction();
			break;
			case "Pause":
				switchScreen("InGame");
				// The unpause is queued through doThisAfterAnim, so time resumes only after the
				// transition back to InGame finishes.
				doThisAfterAnim("pauseUnpauseGame");
			break;
			case "GameOver":
				quitToMainMenu();
			break;
			case "MessageBox":
				messageBoxOnCancel();
			break;
			case "Help":
				// Dismissing help before play has begun reschedules doToss after 1 second,
				// cancelling any pending call first, so only one toss runs.
				showHelpScreen = false;
				if(!currentlyInGame)
				{
					CancelInvoke("doToss");
					Invoke("doToss", 1f);
				}
				
				if(gamePaused)
				{
					switchScreen("Pause");
				}
				else
				{
					switchScreen("InGame");
				}
			break;
		}
    }
	
	//------------------------------------------------------ select level functions >>
	private void updateLevelSelectScreen()
	{
		// Opens the page that holds the next level to play. For example, 32 unlocked gives page 2,
		// and 60 would give 4, which is capped to the last page, 3.
		levelSelCurScreen = levelsUnlocked / levelsInOneScreen;
		if(levelSelCurScreen > 3) levelSelCurScreen = 3;
		// The total is rebuilt from starsGainedArray on every refresh rather than kept as a
		// running sum.
		totalStarsGained = 0;
		 
		for(i=0; i<TOTAL_LEVELS; i++)
		{
			levelSelStarsArray[i].sprite = starsTexArray[starsGainedArray[i]];
			
			if(i <= levelsUnlocked)
			{
				levelSelBtnsArray[i].interactable = true;
			} 
			else 
			{
				levelSelBtnsArray[i].interactable = false;
			}
			
			totalStarsGained += starsGainedArray[i] ;
		}
		
		
		showHideCurLevelIndicator(true);
		
		// Activates only the current page and the pages on either side, so a swipe always reveals
		// a page that is already active.
		for(i=0; i<4; i++)
		{
			if(i != levelSelCurScreen) 
			{
				levelSelGroupsArray[i].SetActive(false);
			} 
			else
			{
				levelSelGroupsArray[i].SetActive(true);
			}
		}
				
		if((levelSelCurScreen+1) <= 3)
		{
			levelSelGroupsArray[levelSelCurScreen+1].SetActive(true);
		}
		if((levelSelCurScreen-1) >= 0)
		{
			levelSelGroupsArray[levelSelCurScreen-1].SetActive(true);
		}
	}
	
	/// <summary>
	/// Parents the marker to the button of the next level to play. Once levelsUnlocked reaches 60
	/// there is no such button, so the marker is hidden.
	/// </summary>
	public void showHideCurLevelIndicator(bool val)
	{
		if(val)
		{
			if(levelsUnlocked < TOTAL_LEVELS)
			{
				levelSelCurLevelIndicatorObj.SetActive(true);
				levelSelCurLevelIndicatorTrans.SetParent(levelSelBtnsArray[levelsUnlocked].transform, false);
			}
			else
			{
				levelSelCurLevelIndicatorObj.SetActive(false);
			}
		}
		else
		{
			levelSelCurLevelIndicatorObj.SetActive(false);
		}
	}
	//------------------------------------------------------ select level functions <<
	
	//------------------------------------------------------ game functions >>
	
	void FixedUpdate()
	{
		// The point halfway from the camera toward (0, 58, 0), recomputed every physics step.
		specLookAtPos = cameraObjTransform.position + (new Vector3(0, 58f, 0f) - cameraObjTransform.position).normalized*(Vector3.Distance(new Vector3(0, 58f, 0f), cameraObjTransform.position)/2);

		// Custom rolling friction on the cue ball: speeds above 4 keep 99.3% per step, and slower
		// speeds keep 97.2% and snap to zero below the standing speed. velocityOnHit decays the
		// same way, so the scripted contact uses the speed actually reached.
		if(thisRigidbody.velocity.magnitude > 4f)
		{ 
			thisRigidbody.velocity = thisRigidbody.velocity * 0.993f;
			velocityOnHit = velocityOnHit * 0.993f;
		}
		else if(thisRigidbody.velocity.magnitude > 0f)
		{
			thisRigidbody.velocity = thisRigidbody.velocity * 0.972f;
			velocityOnHit = velocityOnHit * 0.972f;

			if(thisRigidbody.velocity.magnitude < BALL_STANDING_VEL)
			{
				thisRigidbody.velocity = Vector3.zero;
			}
		}

		if(thisRigidbody.velocity.magnitude > BALL_STANDING_VEL)
		{
			// Spins the ball mesh about the horizontal axis crossing its motion, only for the
			// visual roll.
			cueBallMesh.transform.Rotate(thisRigidbody.velocity.z*1.6f, 0f, -thisRigidbody.velocity.x*1.6f, Space.World);
		}

		if(checkFixedUpdateBallTouch)
		{
			if(!firstBallTouched && !ballIsStanding)
			{
				// The contact fires once the cue ball has travelled within 0.3 of the predicted
				// contact distance. A real collision with the first target ball is therefore
				// replaced by the velocities set below.
				if(Vector3.Distance(thisTransform.position, cueBallPosOnHit) > (cueBallToAimColRingDistanceOnHit - 0.3f))
				{
					checkFixedUpdateBallTouch = false;
					firstBallTouched = true;
					playSoundFX(ballHitSound[UnityEngine.Random.Range(0,2)], Mathf.Clamp(thisRigidbody.velocity.magnitude/20f, 0.04f, 1f));
					// The target ball leaves along the line between centres at velocityOnHit ×
					// |1.05 − angle / 90|. A head-on hit (0°) gives 1.05 times the speed, and a
					// 45° cut gives 0.55 times.
					firstTargetBallToHit.GetComponent<Rigidbody>().velocity = lastTargetVector * (velocityOnHit * Mathf.Abs(1.05f - angleOnHit/90f));
					// The cue ball continues along the guide's rebound direction. A cut above 8°
					// keeps angle / 90 of the speed, so 45° keeps half. Near-straight hits use
					// angle / 17, so 4° keeps about 0.24.
					if(angleOnHit > 8f)
					{
						thisRigidbody.velocity = cueBallReboundVector * ((angleOnHit/90f) * velocityOnHit);
					}
					else
					{
						thisRigidbody.velocity = cueBallReboundVector * ((angleOnHit/17f) * velocityOnHit);
					}
					collidedWithSide = true;
				}
			}
		}
	}

    void Update()
    {
		// Menu animation runs every frame, even while paused or in game.
		updateMenuSystem();

		if(curScreen == "Help" && Input.GetMouseButtonUp(0))
		{
			backButtonFunctions();
		}

		if(curScreen == "SelectLevel")
		{
			touchEventLevelSelect();
		}

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			backButtonFunctions();
		}

		// All aiming, resting and camera-follow logic is skipped while paused or after the level
		// ends.
		if(!gamePaused && !gameOver)
		{
			if(ballIsStanding && currentlyInGame == true) 
			{
				powerMeterUpdate();
			}
			
			if(curScreen == "InGame")
			{
				// Fires once per shot, when the cue ball has slowed and had not been marked
				// standing. It then checks every active ball still in play (mass 0.6; pocketed
				// balls get 0.7), and one that is still moving cancels the rest state for this
				// frame.
				if(thisRigidbody.velocity.magnitude < BALL_STANDING_VEL && !ballIsStanding)
				{
					ballIsStanding = true;
					for(i=0; i< ballsArray.Length; i++)
					{
						if(ballsArray[i].activeSelf && ballsRigidbodyArray[i].mass == .6f) 
						{
							if(ballsRigidbodyArray[i].velocity.magnitude > BALL_STANDING_VEL)
							{
								ballIsStanding = false;
							}
						}
					}
					
					if(ballIsStanding)
					{
						// After a scratch, the cue ball returns to its start point only once every
						// ball is still.
						if(cueBallPotted)
						{
							thisTransform.position = ballStartPos;
							thisRigidbody.velocity = Vector3.zero;
						}
						cueParentObjTransform.position = thisTransform.position;
						if(currentlyInGame == true) 
						{
							guideShowHide(true);
							cuesObjArray[selectedCue].SetActive(true);
							cueShadowObj.GetComponent<Renderer>().enabled = true;
							showPowerMeter(true);
							thisRigidbody.velocity = Vector3.zero;
							thisRigidbody.angularVelocity = Vector3.zero;
						}
						cueBallPotted = false;
					}
				}
				
				if(Input.touchCount > 0)
				{
					touchData = Input.GetTouch(0);
					if(currentlyInGame == true) 
					{
						if(touchData.phase == TouchPhase.Began)
						{
							prevY = touchData.position.y;
							startX = touchData.position.x;
							touchValueX = 0f;
							leftEasing = false;
							rightEasing = false;
							if(!ballIsStanding) camCanRotate = true;
						}
						
						if(camCanRotate && touchData.phase == TouchPhase.Moved) 
						{
                            touchCurX = touchData.position.x;
                            touchCurY = touchData.position.y;

							leftEasing = false;
							rightEasing = false;

							if(touchData.deltaTime > 0f)
							{
								// Turns a drag into degrees of yaw: deltaX / screenMul / 20, times
								// the drag speed clamped to 1 to 1000 px/s and divided by 125,
								// clamped to ±10, then times sensitivity. For example, with
								// screenMul 2 and a 40-pixel move in 0.02 s, the speed clamps to
								// 1000, giving 1 × 8 = 8°.
								touchValueX = Mathf.Clamp(touchData.deltaPosition.x / screenMul / touchDividerPlatformWise * (Mathf.Clamp((touchData.deltaPosition.magnitude / touchData.deltaTime), 1f, 1000f)/125f), -10f, 10f) * sensitivityValue;
							}
							cueX += touchValueX;
							
							// Vertical swipes change the camera pitch only when the finger has
							// drifted less than 40 × screenMul horizontally from where it started.
							// Each 80-pixel vertical move steps the target by 3°.
							if(!topCamera && (startX - touchCurX) > ((-40f) * screenMul) && (startX - touchCurX) < (40f * screenMul))
							{
								if(touchCurY - prevY > 80f)
								{
									cameraYtarget -= 3f;
									prevY = touchCurY;
								}
								else if(touchCurY - prevY < -80f)
								{
									cameraYtarget += 3f;
									prevY = touchCurY;
								}

								if(cameraYtarget < CAMERA_Y_MIN) 
								{
									cameraYtarget = CAMERA_Y_MIN;
								}
								else if(cameraYtarget > CAMERA_Y_MAX) 
								{
									cameraYtarget = CAMERA_Y_MAX;
								}
							}
						}
						
						// Releasing during a fast drag (more than 0.5° per frame) leaves the cue
						// gliding in that direction.
						if(touchData.phase == TouchPhase.Ended)
						{
							if(touchValueX > 0.5f)
							{
								rightEasing = true;
								leftEasing = false;
							}
							else if(touchValueX < -0.5f)
							{
								leftEasing = true;
								rightEasing = false;
							}
						}
					}
				}
				
				// While gliding, touchValueX shrinks by a factor of 0.951 each frame. For example,
				// 2 drops to about 0.57 after 25 frames.
				if(rightEasing)
				{
					touchValueX = touchValueX * 0.951f;
					if(touchValueX < 0f)
					{
						touchValueX = 0f;
						rightEasing = false;
					}
				}
				else if(leftEasing)
				{
					touchValueX = touchValueX * 0.951f;
					if(touchValueX > 0f)
					{
						touchValueX = 0f;
						leftEasing = false;
					}
				}
				
				if(rightEasing || leftEasing) 
				{
					cueX += touchValueX;
				}

				if(cuesObjArray[selectedCue].activeSelf && Physics.Raycast(cueParentObjTransform.position, -cueParentObjTransform.forward, out lineHit, 100f, ballLineLayerMask))
				{
					// A ray cast backward from the cue raises the cue as something nears behind
					// it. Distance d, clamped to 0 to 22, gives (22 − d) / 22 × 15 degrees, so d =
					// 11 gives 7.5°, and 22 or more gives 0.
					cueY = ((22f - Mathf.Clamp(lineHit.distance, 0f, 22f))/22f) * 15f;
				}

				// Adding 3600 keeps the modulo positive for any yaw down to −3600, so for example
				// −10 becomes 350.
				cueX = (cueX + 3600) % 360;
				cueRotation = Quaternion.Euler (2f + cueY, cueX, 0f);
				cuePosition = cueRotation * new Vector3(0f, 0f, -(9.5f + 7.5f*(cueDistance/2))) + thisTransform.position;
				
				cueObjectTransform.rotation = cueRotation;
				cueObjectTransform.position = cuePosition;
				cueParentObjTransform.eulerAngles = new Vector3(0f, cueX, 0f);
				
				cameraY = Mathf.SmoothDampAngle(cameraY, cameraYtarget, ref camVelocityY, 0.3f);
				camRotation = Quaternion.Euler (cameraY, cueX, 0f);
				camParentObjInGameTransform.rotation = camRotation;
				
				if(cueShadowObj.GetComponent<Renderer>().enabled)
				{
					// The cue shadow slides back with power and stretches to the distance of the
					// table side behind it, clamped to 1 to 21.8.
					cueShadowObjTransform.SetLocalPositionZ(-cueDistance*3.5f);
					if(Physics.Raycast(cueParentObjTransform.position, -cueParentObjTransform.forward, out lineHit, 100f, tableSideLayerMask))
					{
						cueShadowObjTransform.SetScaleY(Mathf.Clamp(lineHit.distance + 2f, 1f, 21.8f));
					}
				}
				
				if(ballIsStanding) 
				{
					updateGuide();
				}

				if(currentlyInGame)
				{
					// The remaining star time in tenths of a second. For a 32-second level after
					// 5.3 seconds, that is 267, shown as "26.7". Once it goes negative, the timer
					// is hidden and the time star is lost.
					int _tempDisplayTime = (int)((starTimeArray[curLevel] - (Time.time - gameStartTime))*10f);
					if(finishedBeforeStarTime && _tempDisplayTime < 0)
					{
						finishedBeforeStarTime = false;
						inGameTimeText.gameObject.SetActive(false);
					}
					inGameTimeText.text = formatInGameTime(_tempDisplayTime);
				}
				else
				{
					// Before play starts, the full star time is shown.
					inGameTimeText.text = formatInGameTime(starTimeArray[curLevel]*10);
				}				
			}
			
			// How the camera moves depends on its current parent. In each case it eases toward
			// that parent's local origin, with an offset when in game.
			if(cameraObjTransform.parent == camParentObjMainMenuTransform)
			{
				cameraObjTransform.localPosition = Vector3.SmoothDamp(cameraObjTransform.localPosition, Vector3.zero, ref camLocalPosVel, 0.8f);
				setCameraLocalRotSmooth(0.4f);

				// After 1.5 seconds, the menu camera drifts on a slow sine and cosine path around
				// its rest pose.
				if(Time.timeSinceLevelLoad > 1.5f)
				{
					float _tempVal1 = Mathf.Sin(cameraAnimSpeed)*1.3f;
					float _tempVal2 = (Mathf.Cos(cameraAnimSpeed)*1.3f)*_tempVal1;
					camParentObjMainMenuTransform.eulerAngles = new Vector3(menuCamDefaultRot.x + _tempVal1, menuCamDefaultRot.y + _tempVal2, menuCamDefaultRot.z + _tempVal2);
					camParentObjMainMenuTransform.position = new Vector3(menuCamDefaultPos.x + _tempVal1, menuCamDefaultPos.y, menuCamDefaultPos.z + _tempVal2*1.8f);
					cameraAnimSpeed += 0.18f*Time.deltaTime;
				}
			}
			else if(cameraObjTransform.parent == camParentObjInGameTransform)
			{
				// The in-game camera backs off as it tilts down. For example, cameraY 40 puts it
				// at z = −10 − 16.7.
				cameraObjTransform.localPosition = Vector3.SmoothDamp(cameraObjTransform.localPosition, new Vector3(0f, 2f, -10f - cameraY/2.4f), ref camLocalPosVel, 0.3f);
				setCameraLocalRotSmooth(0.3f);
				
				// While balls roll, the camera stays centred where the shot was taken, and it
				// follows the cue ball again once everything is still.
				if(ballIsStanding && !cueBallPotted)
				{
					camParentObjInGameTransform.position = Vector3.SmoothDamp(camParentObjInGameTransform.position, thisTransform.position, ref camParentPosVel, 0.3f);
				}
				else
				{
					camParentObjInGameTransform.position = Vector3.SmoothDamp(camParentObjInGameTransform.position, cueBallPosOnHit, ref camParentPosVel, 0.3f);
				}
			}
			else if(cameraObjTransform.parent == cameraTopParentObjTransform)
			{
				cameraObjTransform.localPosition = Vector3.SmoothDamp(cameraObjTransform.localPosition, Vector3.zero, ref camLocalPosVel, 0.2f);
				setCameraLocalRotSmooth(0.2f);
			}
		}
    }

	/// <summary>
	/// Eases each local Euler angle toward about zero, leaving components at or below 0.0001
	/// unchanged. This settles the camera after it is moved to a new parent.
	/// </summary>
	void setCameraLocalRotSmooth(float timeVal)
	{
		Vector3 _tempVec3 = cameraObjTransform.localEulerAngles;
		if(cameraObjTransform.localEulerAngles.x > 0.0001f) _tempVec3.x = Mathf.SmoothDampAngle(cameraObjTransform.localEulerAngles.x, 0.00001f, ref camLocalRotVel.x, timeVal);
		if(cameraObjTransform.localEulerAngles.y > 0.0001f) _tempVec3.y = Mathf.SmoothDampAngle(cameraObjTransform.localEulerAngles.y, 0.00001f, ref camLocalRotVel.y, timeVal);
		if(cameraObjTransform.localEulerAngles.z > 0.0001f) _tempVec3.z = Mathf.SmoothDampAngle(cameraObjTransform.localEulerAngles.z, 0.00001f, ref camLocalRotVel.z, timeVal);
		cameraObjTransform.localEulerAngles = _tempVec3;
	}
	
	private float prevX;
	private float touchValue;

	/// <summary>
	/// Drags the level pages with the mouse or primary pointer. A release at least 10 × screenMul
	/// pixels from the start moves one page, within 0 to 3. Pages sit 1000 units apart, so page 2
	/// eases to x = −2000.
	/// </summary>
	void touchEventLevelSelect()
	{
		if(Input.GetMouseButtonDown(0))
		{
			prevX = Input.mousePosition.x;
			prevY = Input.mousePosition.y;
			touchCurX = startX = prevX;
			touchCurY = prevY;
			levelSelTouchReleased = false;
		}
		else if(Input.GetMouseButton(0))
		{
			touchCurX = Input.mousePosition.x;
			touchCurY = Input.mousePosition.y;
			touchValue = (prevX - touchCurX)/screenMul;
			prevX = touchCurX;
			levelSelTouchReleased = false;
		}
		else if(Input.GetMouseButtonUp(0) && !levelSelTouchReleased)
		{
			touchValue = 0;
			
			if((startX - touchCurX) >= (10f*screenMul))
			{
				if(levelSelCurScreen < 3)
				{
					levelSelCurScreen += 1;
				}
			}
			else if((startX - touchCurX) <= (-10f*screenMul))
			{
				if(levelSelCurScreen > 0)
				{
					levelSelCurScreen -= 1;
				}
			}
			
			levelSelTouchReleased = true;

			for(i=0; i<4; i++)
			{
				if(i != levelSelCurScreen) 
				{
					levelSelGroupsArray[i].SetActive(false);
				}
			}
					
			if((levelSelCurScreen+1) <= 3)
			{
				levelSelGroupsArray[levelSelCurScreen+1].SetActive(true);
			}
			if((levelSelCurScreen-1) >= 0)
			{
				levelSelGroupsArray[levelSelCurScreen-1].SetActive(true);
			}
		}

		if(levelSelTouchReleased)
		{
			levelSelContentRectTrans.SetAnchoredPositionX(Mathf.SmoothDamp(levelSelContentRectTrans.anchoredPosition.x, -(levelSelCurScreen*1000), ref levelSelVel, 0.11f));
		}
		else
		{
			// Dragging past the first or last page moves at a third of the finger's speed.
			if(levelSelCurScreen == 0  && touchValue < 0)
			{
				levelSelContentRectTrans.SetAnchoredPositionX(levelSelContentRectTrans.anchoredPosition.x - touchValue/3f);
			}
			else if(levelSelCurScreen == 3  && touchValue > 0)
			{
				levelSelContentRectTrans.SetAnchoredPositionX(levelSelContentRectTrans.anchoredPosition.x - touchValue/3f);
			}
			else
			{
				levelSelContentRectTrans.SetAnchoredPositionX(levelSelContentRectTrans.anchoredPosition.x - touchValue);
			}
		}
	}
	
	//------------------------------------------------------ game functions <<

	Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
	{
		// Blends the two matrices one element at a time over all 16 entries.
		Matrix4x4 mtx = new Matrix4x4();
		for (int x = 0; x < 16; x++)
			mtx[x] = Mathf.Lerp(from[x], to[x], time);
			
		return mtx;
	}

	/// <summary>
	/// Captures the camera's current perspective matrix and builds an orthographic one 42 units
	/// tall, with its width set by the screen aspect.
	/// </summary>
	void cameraMatrixInit()
	{
		perspective = cameraObjCamera.projectionMatrix;
		orthoAspect = screenWidth/screenHeight;
		ortho = Matrix4x4.Ortho(-orthoSize*orthoAspect, orthoSize*orthoAspect, -orthoSize, orthoSize, near, far);
	}

	/// <summary>
	/// Lerps the projection matrix each frame over the given duration in scaled time, then sets the
	/// destination exactly at the end.
	/// </summary>
	IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration)
	{
		float startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			cameraObjCamera.projectionMatrix = MatrixLerp(src, dest, (Time.time - startTime)/duration);
			yield return 1;
		}
		cameraObjCamera.projectionMatrix = dest;
	}

	Coroutine BlendToMatrix(Matrix4x4 targetMatrix, float duration)
	{
		// StopAllCoroutines ends any earlier blend, so only one runs at a time. It also stops any
		// other coroutine on this component.
		StopAllCoroutines();
		return StartCoroutine( LerpFromTo (cameraObjCamera.projectionMatrix, targetMatrix, duration));
	}

	
	
	//------------------------------------------------------ Power Meter & Related functions >>
	
	public void setStrikePowerVal_SetPower(float val)
	{
		strikePowerVal = val;
		// The int cast truncates the percentage, so 0.479 shows as "47%".
		powerValDisplayText.text = ((int) (100f * strikePowerVal)) + "%";
		cueDistance = strikePowerVal;
	}
	
	/// <summary>
	/// The first press starts the meter swinging, and the second press shoots with its current
	/// value.
	/// </summary>
	public void powerMeterOnBtnClick()
	{
		if(!powerMeterStart) 
		{
			powerMeterStart = true;
		}
		else
		{
			hitTheBall();
			powerMeterStart = false;
			powerMeterDecrease = false;
		}
	}	
	
	/// <summary>
	/// Power rises at 1 per second to 1, then falls back. If it reaches 0, the meter stops without
	/// a shot, so a full swing lasts about 2 seconds.
	/// </summary>
	void powerMeterUpdate()
	{
		if(powerMeterStart == true)
		{
			if(!powerMeterDecrease)
			{
				strikePowerVal += 1f * Time.deltaTime;
				if(strikePowerVal >= 1f)
				{
					powerMeterDecrease = true;
				}	
			}
			else
			{
				strikePowerVal -= 1f * Time.deltaTime;
				if(strikePowerVal <= 0f)
				{
					strikePowerVal = 0f;
					powerMeterDecrease = false;
					powerMeterStart = false;
				}
			}
			cueDistance = strikePowerVal;
			powerMeterUpDownPowerFill.fillAmount = strikePowerVal;
		}
	}

	void setInitialStrikePower()
	{
		strikePowerVal = 0f;
		cueDistance = strikePowerVal;
	}
	
	/// <summary>
	/// Showing the meter also resets power and the cue pull-back to 0, so a new aim starts from
	/// rest.
	/// </summary>
	void showPowerMeter(bool val)
	{
		if(val)
		{
			uiAnimatorPowerMeter.animTarget = 0f;
			strikePowerVal = 0f;
			cueDistance = strikePowerVal;
			powerMeterUpDownPowerFill.fillAmount = strikePowerVal;
		}
		else
		{
			uiAnimatorPowerMeter.animTarget = 1f;
		}
	}
	
	public void showPowerValDisplay(bool val)
	{
		if(val)
		{
			powerValDisplayObj.SetActive(true);
		}
		else
		{
			powerValDisplayObj.SetActive(false);
		}
	}
	//------------------------------------------------------ Power Meter functions <<
	//------------------------------------------------------ control functions >>
	
	void switchControls()
	{
		setInitialStrikePower();

		if(handMode == HAND_MODE.Right)
		{
			powerMetersParentRectTrans.anchorMin = new Vector2(1f, powerMetersParentRectTrans.anchorMin.y);
			powerMetersParentRectTrans.anchorMax = new Vector2(1f, powerMetersParentRectTrans.anchorMax.y);
			powerMetersParentRectTrans.pivot = new Vector2(0f, powerMetersParentRectTrans.pivot.y);
			uiAnimatorPowerMeter.targetPosX =  iPadDevice ? -70 : -130;

			leftSideBtnsParentRectTrans.anchorMin = new Vector2(0f, leftSideBtnsParentRectTrans.anchorMin.y);
			leftSideBtnsParentRectTrans.anchorMax = new Vector2(0f, leftSideBtnsParentRectTrans.anchorMax.y);
			leftSideBtnsParentRectTrans.pivot = new Vector2(1f, leftSideBtnsParentRectTrans.pivot.y);
			leftSideBtnsParentRectTrans.anchoredPosition = new Vector2(100f, leftSideBtnsParentRectTrans.anchoredPosition.y);
		}
		else
		{
			powerMetersParentRectTrans.anchorMin = new Vector2(0f, powerMetersParentRectTrans.anchorMin.y);
			powerMetersParentRectTrans.anchorMax = new Vector2(0f, powerMetersParentRectTrans.anchorMax.y);
			powerMetersParentRectTrans.pivot = new Vector2(1f, powerMetersParentRectTrans.pivot.y);
			uiAnimatorPowerMeter.targetPosX = iPadDevice ? 70 : 130;

			leftSideBtnsParentRectTrans.anchorMin = new Vector2(1f, leftSideBtnsParentRectTrans.anchorMin.y);
			leftSideBtnsParentRectTrans.anchorMax = new Vector2(1f, leftSideBtnsParentRectTrans.anchorMax.y);
			leftSideBtnsParentRectTrans.pivot = new Vector2(0f, leftSideBtnsParentRectTrans.pivot.y);
			leftSideBtnsParentRectTrans.anchoredPosition = new Vector2(-100f, leftSideBtnsParentRectTrans.anchoredPosition.y);
		}
	}
	
	//---------------------------------------------------- Power Meter & Related functions <<
	
	void doToss()
	{
		// Announces the level. When onNotificationComplete later runs with currentlyInGame still
		// false, it starts play.
		showNotification("Level - " + (curLevel+1) + "\nPocket the Red Balls\n" + livesLeft + " More Lives Left", 5f);	
		switchControls();
	}
	
	/// <summary>
	/// Starts the star-time clock, shows the cue and guide, and unfreezes the balls. The exception
	/// index 99 matches no ball, so all active balls are affected.
	/// </summary>
	void gameStartAfterToss()
	{
		gameStartTime = Time.time;
		currentlyInGame = true;
		cameraSwitchToTop(topCamera);
		cuesObjArray[selectedCue].SetActive(true);
		cueShadowObj.GetComponent<Renderer>().enabled = true;
		guideShowHide(true);
		setAllBallKinematic(false, 99);
		showPowerMeter(true);
	}
	
	void placeBalls(bool val)
	{
		if(val)
		{
			for(i=0; i< ballsArray.Length; i++)
			{
				if(ballsArray[i].activeSelf) ballsArray[i].SetActive(false);
			}

			// Level layouts come from challengeArrays as 2D points. x maps to world x and y to
			// world z at the cue ball's height. Normal balls fill indices from 0, and enemy balls
			// fill indices from 10.
			for(i=0; i< challengeArrays.normalPos[curLevel].Length; i++)
			{
				ballsRigidbodyArray[i].velocity = Vector3.zero;
				ballsArray[i].transform.position = new Vector3(challengeArrays.normalPos[curLevel][i].x, ballStartPos.y, challengeArrays.normalPos[curLevel][i].y); 	
				// Mass 0.6 marks a ball as in play for the rest check. Pocketing changes it to
				// 0.7.
				ballsRigidbodyArray[i].mass = .6f;
			}

			for(i=0; i< challengeArrays.enemyPos[curLevel].Length; i++)
			{
				ballsRigidbodyArray[10+i].velocity = Vector3.zero;
				ballsArray[10+i].transform.position = new Vector3(challengeArrays.enemyPos[curLevel][i].x, ballStartPos.y, challengeArrays.enemyPos[curLevel][i].y);
				ballsRigidbodyArray[10+i].mass = .6f;
			}

			// The balls stay inactive here, and startLevelComingAnim reveals them one by one.
			startLevelComingAnim();
		}
		else
		{
			for(i=0; i< ballsArray.Length; i++)
			{
				ballsArray[i].SetActive(false);
			}
		}
	}

	void startLevelComingAnim()
	{
		blockAnimTotalCount = challengeArrays.normalPos[curLevel].Length + challengeArrays.enemyPos[curLevel].Length;
		// Spaces the reveals so all balls appear about 1 second after a 0.1-second delay. For
		// example, 8 balls appear every 0.125 s.
		blockAnimInvokeSpeed = 1f/blockAnimTotalCount;
		blockAnimCounter = 0;

		CancelInvoke("levelComingAnim");
		InvokeRepeating("levelComingAnim", 0.1f, blockAnimInvokeSpeed);
	}
	
	void levelComingAnim()
	{
		// The counter covers normal balls first, then enemy balls. With 5 normal balls, a counter
		// of 6 activates ballsArray[11].
		if(blockAnimCounter < challengeArrays.normalPos[curLevel].Length)
		{
			ballsArray[blockAnimCounter].SetActive(true);
		}
		else
		{
			ballsArray[10+(blockAnimCounter-challengeArrays.normalPos[curLevel].Length)].SetActive(true);
		}
		
		blockAnimCounter++;
		if(blockAnimCounter == blockAnimTotalCount)
		{
			CancelInvoke("levelComingAnim");
		}
	}

	

	void gameCompleteEvent()
	{
		gmOverFinalLevelParticles.SetActive(false);

		if(gameWon)
		{
			// One star for winning, one for finishing within the star time, and one for using no
			// more shots than the level allows. For example, winning in time with 6 shots against
			// a limit of 5 gives 2.
			curLevelStar = 1;
			if(finishedBeforeStarTime) curLevelStar += 1;
			if(((starShotsArray[curLevel] - strikeCount) >= 0)) curLevelStar += 1;

			// Only a better result than the stored one is saved.
			if(curLevelStar > starsGainedArray[curLevel])
			{
				starsGainedArray[curLevel] = curLevelStar;
				PlayerPrefsX.SetIntArray("starsGainedArray", starsGainedArray);
			}

			// Winning the current frontier level unlocks the next one.
			if(curLevel >= levelsUnlocked)
			{
				levelsUnlocked = curLevel+1;
				PlayerPrefs.SetInt("levelsUnlocked", levelsUnlocked);
			}
			
			if(curLevelStar == 1)
			{
				gmOverBigText.text = winNoStarTextArray[UnityEngine.Random.Range(0, winNoStarTextArray.Length)];
			}
			else
			{
				gmOverBigText.text = winStarTextArray[UnityEngine.Random.Range(0, winStarTextArray.Length)];
			}
			
			if(curLevelStar == 3)
			{
				playSoundFX(crowdClappingSound1, 1f);
			}
			
			if(curLevel < TOTAL_LEVELS - 1)
			{
				gmOverSmallText.text = "LEVEL  " + (curLevel+1) + "  COMPLETE";
			}
			else
			{
				gmOverFinalLevelParticles.SetActive(true);
				gmOverSmallText.text = "YOU COMPLETED THE GAME";
			}
			gmOverParticleWonBigText.SetActive(true);
			
			gmOverStarsParticleLoopObjArray[0].SetActive(true);
			gmOverStarsParticleLoopObjArray[1].SetActive(true);
			gmOverStarsParticleLoopObjArray[2].SetActive(true);
			
			gmOverStarsObjArray[0].SetActive(false);
			gmOverStarsObjArray[1].SetActive(false);
			gmOverStarsObjArray[2].SetActive(false);
			gmOverStarsPlaceBgObj.SetActive(true);
			starToShowCount = 0;
			Invoke("showLevelCompleteStarsInvoke", 1f);
		}
		else
		{
			playSoundFX(levelFailedSound, 1f);
			gmOverBigText.text = failTextArray[UnityEngine.Random.Range(0, failTextArray.Length)];
			gmOverSmallText.text = "LEVEL  " + (curLevel+1) + "  FAILED";
			gmOverParticleWonBigText.SetActive(false);
			
			gmOverStarsObjArray[0].SetActive(false);
			gmOverStarsObjArray[1].SetActive(false);
			gmOverStarsObjArray[2].SetActive(false);
			gmOverStarsPlaceBgObj.SetActive(false);
		}
		
		// Next is offered only when the following level is unlocked and this is not the last
		// level.
		if(levelsUnlocked > curLevel && curLevel < TOTAL_LEVELS - 1)
		{
			gmOverNextBtn.SetActive(true);
		}
		else
		{
			gmOverNextBtn.SetActive(false);
		}
		
		switchScreen("GameOver");

		// Lifetime stats are updated and saved on every finish, whether won or lost.
		totalBallsPocketed += ballsPocketedInThisGame;
		PlayerPrefs.SetInt("totalBallsPocketed", totalBallsPocketed);
		saveTotalTime();
		totalGamesPlayed += 1;
		PlayerPrefs.SetInt("totalGamesPlayed", totalGamesPlayed);
		blurGameView(true);

		gmOverButtonsParentCanvasGroup.alpha = 0f;
		gmOverButtonsParentCanvasGroup.interactable = false;
		showGameOverBtnsInvoke();
	}

	void ShowInterstitialInvoke()
	{
	}

	void showGameOverBtnsInvoke()
	{
		gmOverButtonsParentCanvasGroup.alpha = 1f;
		gmOverButtonsParentCanvasGroup.interactable = true;
	}

	/// <summary>
	/// Reveals stars one at a time, 0.7 s apart (the first after 1 s), until curLevelStar stars
	/// show, playing each star's own sound.
	/// </summary>
	void showLevelCompleteStarsInvoke()
	{
		gmOverStarsObjArray[starToShowCount].SetActive(true);
		playSoundFX(starSoundArray[starToShowCount], 1f);
		starToShowCount++;
		if(starToShowCount < curLevelStar) Invoke("showLevelCompleteStarsInvoke", .7f);
	}

	void saveTotalTime()
	{	
		// Adds the whole seconds since the previous save. For example, a last save at 100 and
		// Time.time of 245.7 adds 145.
		totalTimePlayed += (int)Mathf.Floor(Time.time - timeAlreadySaved);
		timeAlreadySaved = (int)Time.time;
		PlayerPrefs.SetInt("totalTimePlayed", totalTimePlayed);
		totalTimeFormated = formatTime(totalTimePlayed);
	}
	
	void hitTheBall()
	{
		hitTheBall(strikePowerVal);
	}

	void hitTheBall(float shotPower)
	{
		strikeCount++;
		cueBallPosOnHit = thisTransform.position;
		aimColRingPosOnHit = aimColRingObjTransform.position;
		// Launch speed is 105 × power along the aim, so half power gives 52.5.
		thisRigidbody.velocity = cueParentObjTransform.forward * 105 * shotPower;

		// A sphere of radius 0.49, about the ball size, is cast along the aim to find the first
		// ball. Its speed, the cut angle (0 is head-on) and the distance to the aim ring are
		// stored for FixedUpdate's scripted contact.
		if(Physics.SphereCast(thisTransform.position, 0.49f, cueParentObjTransform.forward, out lineHit, 100f, ballsLayerMask))
		{
			checkFixedUpdateBallTouch = true;
			velocityOnHit = thisRigidbody.velocity.magnitude;
			firstTargetBallToHit = lineHit.collider.gameObject;
			angleOnHit = Vector3.Angle(cueParentObjTransform.forward, -lineHit.normal);
			cueBallToAimColRingDistanceOnHit = Vector3.Distance(cueBallPosOnHit, aimColRingPosOnHit);
		}
		else
		{
			checkFixedUpdateBallTouch = false;
		}
		// Takes the rebound direction from the striker arrow, which updateGuide orients only while
		// balls are standing.
		cueBallReboundVector = aimDirectionStrikerObjTransform.forward;

		playSoundFX(cueballHitSound, 1f);

		cuesObjArray[selectedCue].SetActive(false);
		cueShadowObj.GetComponent<Renderer>().enabled = false;
		guideShowHide(false);
		ballIsStanding = false;
		cueBallPotted = false;
		firstBallTouched = false;
		collidedWithSide = false;
		alertOptionalTextPrefix = string.Empty;

		// Shows the shots left for the shots star and hides the counter once none remain.
		inGameShotsText.text = (starShotsArray[curLevel] - strikeCount) + string.Empty;
		if((starShotsArray[curLevel] - strikeCount) < 1)
		{
			inGameShotsText.gameObject.SetActive(false);
		}
		showPowerMeter(false);
		hideBottomBlinkingText();
	}
	
	void updateGuide()
	{
		// Lays the aim line from the cue ball along the cue's yaw.
		ballLineObjTransform.position = new Vector3(thisTransform.position.x, ballLineObjTransform.position.y, thisTransform.position.z);
		ballLineObjTransform.rotation = Quaternion.Euler(270f, cueObjectTransform.rotation.eulerAngles.y, 0);
		
		// Casts the same 0.49 sphere as hitTheBall. The aim ring sits half a unit out along the
		// hit normal, where the cue ball's centre would be at contact.
		if(Physics.SphereCast(thisTransform.position, 0.49f, cueParentObjTransform.forward, out lineHit, 100f, ballLineLayerMask))
		{
			rayReflectDir = Vector3.Reflect(cueParentObjTransform.forward, lineHit.normal).normalized;
			aimColRingObjTransform.position = lineHit.point + lineHit.normal*0.5f;
			
			if(lineHit.collider.tag == "ballTag") //the ball got hit
			{
				aimDirectionStrikerObjTransform.position = lineHit.point + lineHit.normal*0.5f;
				aimDirectionStrikerObjTransform.forward = -lineHit.normal;

				guideTempAngle = Vector3.Angle(cueParentObjTransform.forward, -lineHit.normal);
				Vector3 _tempAngle = aimDirectionStrikerObjTransform.eulerAngles;
				
				// For a ball hit, the striker arrow starts along the line between centres. The
				// sign of the cross product tells which side the cut is on, and the arrow turns
				// 90° toward that side. Cuts under 5° turn proportionally, so 2.5° turns 45°.
				if(Vector3.Cross(-lineHit.normal, thisTransform.position - (lineHit.point - (lineHit.normal*0.5f))).y > 0f)
				{
					if(guideTempAngle <= 5f)
					{
						_tempAngle.y -= 90f * (guideTempAngle/5f);
					}
					else
					{
						_tempAngle.y -= 90f;
					}
				}
				else if(Vector3.Cross(-lineHit.normal, thisTransform.position - (lineHit.point - (lineHit.normal*0.5f))).y < 0f)
				{
					if(guideTempAngle <= 5f)
					{
						_tempAngle.y += 90f * (guideTempAngle/5f);
					}
					else
					{
						_tempAngle.y += 90f;
					}
				}

				aimDirectionStrikerObjTransform.eulerAngles = _tempAngle;
			}
			else 
			{
				// For a rail hit, the arrow follows the mirror reflection of the aim.
				aimDirectionStrikerObjTransform.position = lineHit.point + lineHit.normal*0.5f;
				aimDirectionStrikerObjTransform.forward = rayReflectDir;
			}
			// The target arrow starts at the hit ball's centre and points away along the line
			// between centres. Its direction becomes lastTargetVector for the scripted contact.
			aimDirectionTargetObjTransform.position = lineHit.point - lineHit.normal*0.5f;
			aimDirectionTargetObjTransform.forward = -lineHit.normal;
			lastTargetVector = aimDirectionTargetObjTransform.forward;
			
			ballLineObjTransform.SetScaleY(lineHit.distance - 0.45f);
		}
	}
	
	/// <summary>
	/// guideVisible records whether the guide should show, so resuming from pause can restore it.
	/// guideArrowObj follows guideEnabled. In every case hideFullGuide switches off the renderers
	/// of the aim line, ring and both direction meshes.
	/// </summary>
	void guideShowHide(bool val)
	{
		if(val) 
		{
			if(guideEnabled)
			{
				showGuide();
			}
			guideVisible = true;
		} 
		else
		{
			hideGuide();
			guideVisible = false;
		}
		hideFullGuide();
	}
	
	void showGuide()
	{
		guideArrowObj.SetActive(true);
		hideFullGuide();
	}
	
	void hideGuide()
	{
		guideArrowObj.SetActive(false);
		hideFullGuide();
	}
	
	void hideFullGuide()
	{
		ballLineObj.GetComponent<Renderer>().enabled = false;
		aimColRingObjRenderer.enabled = false;
		aimDirectionStrikerObjMesh.GetComponent<Renderer>().enabled = false;
		aimDirectionTargetObjMesh.GetComponent<Renderer>().enabled = false;
	}
	
	
	
	void hideCueAndGuide()
	{
		cuesObjArray[selectedCue].SetActive(false);
		cueShadowObj.GetComponent<Renderer>().enabled = false;
		guideShowHide(false);
	}
	
	/// <summary>
	/// Applies the chosen table's board texture and matching ambient colours.
	/// </summary>
	void changeTableTexture()
	{
		GameObject.Find("table/board").GetComponent<Renderer>().material.mainTexture = tableTextures[selectedTable];
		RenderSettings.ambientEquatorColor = ambientColorsEquator[selectedTable];
		RenderSettings.ambientGroundColor = ambientColorsGround[selectedTable];
	}
	
	/// <summary>
	/// The top view uses the top parent with a fast 0.5-second blend to orthographic. Otherwise the
	/// camera returns to the follow parent with a 5-second blend to perspective.
	/// </summary>
	void cameraSwitchToTop(bool val)
	{
		if(val) 
		{
			cameraObjTransform.parent = cameraTopParentObjTransform;

			BlendToMatrix(ortho, 0.5f);
		}
		else
		{
			cameraObjTransform.parent = camParentObjInGameTransform;

			BlendToMatrix(perspective, 5f);
		}
	}
	
	/// <summary>
	/// Inactive balls and the ball at the exception index are left unchanged.
	/// </summary>
	void setAllBallKinematic(bool val, int exception)
	{
		for(i=0; i< ballsArray.Length; i++)
		{
			if(exception != i && ballsArray[i].activeSelf) ballsRigidbodyArray[i].isKinematic = val;
		}
	}
	
	/// <summary>
	/// Sends text and timeout through static fields on notificationScript. Any queued prefix is
	/// added in front once, then cleared.
	/// </summary>
	void showNotification(string msg, float timeout = 3f)
	{
		notificationScript.notifText = alertOptionalTextPrefix + msg;
		notificationScript.timeout = timeout;
		notifScriptComp.showNotification();
		alertOptionalTextPrefix = string.Empty;
	}
	
	public void onNotificationComplete()
	{
		alertOptionalTextPrefix = string.Empty;

		if(!currentlyInGame)
		{
			gameStartAfterToss();
		}
	}
	
	void showBottomBlinkingText(string val)
	{
        bottomBlinkingTextObj.SetActive(true);
        bottomBlinkingTextText.text = val;
	}
	
	void hideBottomBlinkingText()
	{
		bottomBlinkingTextObj.SetActive(false);
	}
	
	/// <summary>
	/// Faces the cue and camera along yaw 0 with a 5° cue pitch.
	/// </summary>
	void resetCueAndCamDirection()
	{
		cueX = 0;
		cueRotation = Quaternion.Euler (5f, cueX, 0f);
		cuePosition = cueRotation * new Vector3(0f, 0f, -(9.5f + 7.5f*(cueDistance/2))) + thisTransform.position;
		cueObjectTransform.rotation = cueRotation;
		cueObjectTransform.position = cuePosition;
		cueParentObjTransform.eulerAngles = new Vector3(0f, cueX, 0);
		
		camRotation = Quaternion.Euler (cameraY, cueObjectTransform.rotation.eulerAngles.y, 0f);
		camParentObjInGameTransform.rotation = camRotation;
	}

	//-------------------------------------------- button functions from board & others
	private void pauseGameFunction()
	{
		switchScreen("Pause");
		pauseUnpauseGame();
	}
	
	/// <summary>
	/// Toggles pause. Pausing freezes time and blurs the view. Resuming reapplies the hand layout,
	/// power meter and guide before restoring timeScale.
	/// </summary>
	private void pauseUnpauseGame()
	{
		gamePaused = !gamePaused;
		
		if(gamePaused == true)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			showPowerMeter(false);
			blurGameView(true);
			Time.timeScale= 0f;
		}
		else // when resuming
		{
			switchControls();

			if(currentlyInGame == true) 
			{
				showPowerMeter(true);
			}
			
			if(guideEnabled) 
			{
				if(guideVisible) showGuide();
			}
			else 
			{
				hideGuide();
			}
			blurGameView(false);
			Time.timeScale= 1f;
		}
	}
	
	public void onClickLoadLevel(int lev)
	{
		showHideCurLevelIndicator(false);
		curLevel = lev;
		startNewGame();
	}
	
	/// <summary>
	/// Resets every per-level field and places the balls. play itself waits for doToss and the
	/// notification that follows.
	/// </summary>
	private void startNewGame()
	{
		setMenuMusicVol(musicVolMultiplierInGame);
		
		Time.timeScale = 1f;
		thisTransform.position = ballStartPos;
		thisRigidbody.velocity = Vector3.zero;
		cueParentObjTransform.position = thisTransform.position;
		cueBallMesh.SetActive(true);
		shadowObjTransform.gameObject.SetActive(true);
		cueBallPosOnHit = thisTransform.position;
		ballIsStanding = false;
		strikeCount = 0;
		livesLeft = 2;
		ballsPottedArray = new int[10];
		firstBallTouched = false;
		cueBallPotted = false;
		powerValDisplayObj.SetActive(false);
		showPowerMeter(false);
		hideBottomBlinkingText();
		hideCueAndGuide();
		notificationObj.SetActive(false);
		placeBalls(true);
		// A small random yaw of ±0.4° is applied on each start.
		cueX = UnityEngine.Random.Range(-0.4f, 0.4f);
		gamePaused = false;
		gameOver = false;
		currentlyInGame = false;
		ballsPocketedInThisGame = 0;
		inGameTimeText.gameObject.SetActive(true);
		inGameShotsText.gameObject.SetActive(true);
		inGameShotsText.text = starShotsArray[curLevel] + string.Empty;
		finishedBeforeStarTime = true;
		gmOverStarsParticleLoopObjArray[0].SetActive(false);
		gmOverStarsParticleLoopObjArray[1].SetActive(false);
		gmOverStarsParticleLoopObjArray[2].SetActive(false);

		// The camera is detached, the parent is turned, and then the camera is reattached. Because
		// changing the parent keeps world position, the camera then eases from its old view into
		// the new follow pose.
		if(cameraObjTransform.parent == camParentObjInGameTransform)
		{
			cameraObjTransform.parent = null;
		}
		resetCueAndCamDirection();
		cameraObjTransform.parent = camParentObjInGameTransform;
		BlendToMatrix(perspective, 5f);
		blurGameView(false);

		// The help screen appears until it has been dismissed once. Dismissing it schedules the
		// toss in backButtonFunctions.
		if(showHelpScreen)
		{
			switchScreen("Help");
		}
		else
		{
			switchScreen("InGame");
			CancelInvoke("doToss");
			Invoke("doToss", 2f);
		}
	}
	
	public void onClickPlayAgainBtn()
	{
		startNewGame();
	}
	
	public void onClickNextBtn()
	{
		curLevel++;
		startNewGame();
	}
	
	/// <summary>
	/// Losing app focus during live, unpaused play opens the pause screen.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			if(curScreen == "InGame")
			{
				if(!gamePaused)
				{
					if(!gameOver)
					{
						pauseGameFunction();
					}
				}
			}
		}
	}

	private void quitToMainMenu() 
	{
		// A finished level already saved its time in gameCompleteEvent, so the time is saved here
		// only when quitting mid-level.
		if(!gameOver) //not game completed but game exited
		{
			saveTotalTime();
		}

		gamePaused = false;
		gameOver = false;
		Time.timeScale = 1f;
		cameraObjTransform.parent = camParentObjMainMenuTransform;
		BlendToMatrix(perspective, 5f);
		placeBalls(false);
		cueBallMesh.SetActive(false);
		shadowObjTransform.gameObject.SetActive(false);
		hideCueAndGuide();
		hideBottomBlinkingText();
		setMenuMusicVol(musicVolMultiplierMenu);
		
		gmOverStarsParticleLoopObjArray[0].SetActive(false);
		gmOverStarsParticleLoopObjArray[1].SetActive(false);
		gmOverStarsParticleLoopObjArray[2].SetActive(false);

		updateLevelSelectScreen();
		blurGameView(false);
		switchScreen("MainMenu");
		gameNameIn();

		rateGameMsgScriptComp.askToRate();
	}
	//---------------------------------- Game play area collision
	
	void OnTriggerEnter(Collider collision)
	{
		// A cue ball entering the pocket trigger costs a life. cueBallPotted blocks repeat
		// triggers until the rest check in Update clears it.
		if(gameOver) return;
		
		if(!cueBallPotted)
		{
			if(collision.name == "holesTrigger")
			{
				cueBallPotted = true;
				playSoundFX(ballPocketSound[UnityEngine.Random.Range(0,2)], 1f);
				livesLeft--;
				if(livesLeft < 1)
				{
					gameWon = false;
					gameOver = true;
					gameCompleteEvent();
				}
				else
				{
					showNotification("Scratch!\n" + livesLeft + " More Life Left", 3f);
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(gameOver) return;
		
		// On the first rail or pocket-edge contact of a shot, the ball is snapped to the predicted
		// aim-ring point and sent along the guide's reflection at its current speed, so it follows
		// the drawn path.
		if(collision.collider.tag == "colSideTag" || collision.collider.tag == "colHoleTag")
		{
			if(!collidedWithSide) 
			{
				thisTransform.position = aimColRingPosOnHit;
				thisRigidbody.velocity = cueBallReboundVector * thisRigidbody.velocity.magnitude;
				collidedWithSide = true;
			}
			if(soundEnabled) 
			{
				// The rail sound plays only for hits within 80° of the wall normal. Its volume is
				// speed / 45, clamped to 0.06 to 1.
				if(railHitAudioComponent.isPlaying == false && Vector3.Angle(thisRigidbody.velocity, collision.contacts[0].normal) < 80f) 
				{
					railHitAudioTransform.position = thisTransform.position;
					railHitAudioComponent.volume = Mathf.Clamp(thisRigidbody.velocity.magnitude/45f, .06f, 1f);
					railHitAudioComponent.PlayOneShot(railHitSound);
				}
			}
		}
		
		if(collision.collider.tag == "ballTag")
		{
			// A ball struck after a rail bounce, with no predicted contact, still counts as the
			// first ball touched.
			if(!firstBallTouched && !checkFixedUpdateBallTouch){
				if(collidedWithSide && !ballIsStanding){
					firstBallTouched = true;
				}
			}

			if(thisRigidbody.velocity.magnitude > 0.05f && thisAudioComponent.isPlaying == false)
			{
				playSoundFX(ballHitSound[UnityEngine.Random.Range(0,2)], Mathf.Clamp(thisRigidbody.velocity.magnitude/20f, 0.06f, 1f));
			}
		}
	}

	/// <summary>
	/// ballName is 1-based. Mass 0.7 takes the ball out of the rest check. Names 1 to 10 are
	/// counted once each, and the level is won when the count equals the number of normal balls.
	/// Names 11 to 15 are enemy balls and fail the level at once.
	/// </summary>
	public void holesTriggerOnEnter(int ballName)
	{
		if(gameOver || curScreen != "InGame") return;
		ballsRigidbodyArray[ballName-1].mass = .7f;
		if(ballName < 11)
		{
			if(ballsPottedArray[ballName-1] != 1)
			{
				ballsPottedArray[ballName-1] = 1;
				ballsPocketedInThisGame++;
			}
			
			if(challengeArrays.normalPos[curLevel].Length == ballsPocketedInThisGame)
			{
				gameWon = true;
				gameOver = true;
				gameCompleteEvent();
			}
		}
		else
		{
			gameWon = false;
			gameOver = true;
			gameCompleteEvent();
		}
		
		playSoundFX(ballPocketSound[UnityEngine.Random.Range(0,2)], 1f);
	}
	
	void setupMenuSystem()
	{
		// Starts on MainMenu. Every other screen object is found and then deactivated.
		curScreen = screensNameStringsArray[0];
		prevScreen = screensNameStringsArray[0];
		screensNameArray = new Hashtable();
		screensObjArray = new GameObject[screensNameStringsArray.Length];
		
		for(i=0; i< screensObjArray.Length; i++)
		{
			screensNameArray.Add(screensNameStringsArray[i], i);
		    screensObjArray[i] = GameObject.Find ("Canvas/" + screensNameStringsArray[i]);

			if(i > 0)
			{
		    	screensObjArray[i].SetActive(false);
			}
		}
	}
	
	void updateMenuSystem()
	{
		dtTimeAtCurrentFrame = Time.realtimeSinceStartup;
		deltaTimeCustom = dtTimeAtCurrentFrame - dtTimeAtLastFrame;
		dtTimeAtLastFrame = dtTimeAtCurrentFrame; 

		// Animation waits 0.5 seconds after load before starting.
		if(Time.timeSinceLevelLoad > .5f)
		{
            if(curScreen != "InGame")
            {
				gameNamePos = Mathf.SmoothDamp(gameNamePos, gameNameTargetPos, ref gameNameVel, .15f, Mathf.Infinity, deltaTimeCustom);
            }

			// btnAnimValue runs from 0 toward 1 in real time. It counts as done within 0.05 of 1
			// (0.003 when heading to 0). It then snaps, runs the queued action by name, swaps the
			// active screen and sets the target back to 0, so the new screen animates in.
			btnAnimCompleteCheckVal = (btnAnimTarget == 1f ? .05f : .003f);
			
			if(Mathf.Abs(btnAnimValue - btnAnimTarget) >= btnAnimCompleteCheckVal)
			{
				bAnimateGui = true;
				btnAnimValue = Mathf.SmoothDamp(btnAnimValue, btnAnimTarget, ref btnAnimVel, .15f, Mathf.Infinity, deltaTimeCustom);
			}
			else if(Mathf.Abs(btnAnimValue - btnAnimTarget) > 0f)
			{
				bAnimateGui = false;
				btnAnimValue = btnAnimTarget;
				if(whatToDoAfterMenuAnim != string.Empty)
				{
					Invoke(whatToDoAfterMenuAnim, 0f);
				}
				
				if(screenToGoAfterMenuAnim != "null")
				{
					screensObjArray[(int)screensNameArray[curScreen]].SetActive(false);
					btnAnimTarget = 0f;
					curScreen = screenToGoAfterMenuAnim;
					screensObjArray[(int)screensNameArray[curScreen]].SetActive(true);
				}
				whatToDoAfterMenuAnim = string.Empty;
				screenToGoAfterMenuAnim = "null";
			}
		}
	}
	
	public void switchScreen(string targetScreen)
	{
		// When the value was left at 1, it restarts from 0 so the outgoing animation plays. The
		// target screen is applied only when updateMenuSystem finishes.
		if(btnAnimValue == 1f)
		{
			btnAnimValue = 0f;
		}
		btnAnimTarget = 1f;
		
		prevScreen = curScreen;
		screenToGoAfterMenuAnim = targetScreen;
	}
	
	void doThisAfterAnim(string action)
	{
		if(btnAnimValue == 1f)
		{
			btnAnimValue = 0f;
		}
		btnAnimTarget = 1f;
		
		whatToDoAfterMenuAnim = action;
	}
	
	/// <summary>
	/// Returns to the screen that was current at the last switchScreen, such as the one that opened
	/// a message box.
	/// </summary>
	void switchToPrevScreen()
	{
		if(btnAnimValue == 1f)
		{
			btnAnimValue = 0f;
		}
		btnAnimTarget = 1f;

		screenToGoAfterMenuAnim = prevScreen;
	}

	/// <summary>
	/// gameNamePos eases toward this target in updateMenuSystem while not in game: 0 shows the
	/// title and 1 moves it out.
	/// </summary>
	public void gameNameIn()
	{
		gameNameTargetPos = 0f;
	}

	public void gameNameOut()
	{
		gameNameTargetPos = 1f;
	}

	public void goToTorvevanGamesSite()
	{
		Application.OpenURL(URL_EG_WEBSITE);
	}
	
	public void goToFacebook()
	{
		Application.OpenURL(URL_FB_PAGE);
	}
	
	public void goToTwitter()
	{
		Application.OpenURL(URL_TWITTER);
	}
	
	public void goToYouTube()
	{
		Application.OpenURL(URL_YOUTUBE);
	}

	public void goToGameCenter()
	{
	}

	public void onClickBuyAdFreeGame()
	{
		Application.OpenURL(URL_PAID_GAME);
	}
	
	/// <summary>
	/// Shares one AudioSource, whose volume is set on each call, and does nothing while sound is
	/// off.
	/// </summary>
	public static void playSoundFX(AudioClip sClip, float vol)
	{
		if(soundEnabled) 
		{
			thisAudioComponent.volume = vol;
			thisAudioComponent.PlayOneShot(sClip);
		}
	}
	
	public void playButtonClickSound()
	{
		playSoundFX(buttonClickSound, 1f);
	}

	/// <summary>
	/// Seconds as hours, minutes and seconds, leaving out any part that is zero. For example, 3725
	/// gives "1h 2m 5s".
	/// </summary>
	string formatTime(int curTime)
	{
		if(curTime > 0)
		{
			int curTimeHour = curTime/3600;
			int curTimeMin = (curTime/60) % 60;
			int curTimeSec = curTime % 60;
			
			return(( curTimeHour>0 ? (curTimeHour + "h ") : string.Empty) 
				+ (curTimeMin>0 ? (curTimeMin + "m ") : string.Empty) 
				+ (curTimeSec>0 ? (curTimeSec + "s") : string.Empty));
		}
		else
		{
			// Zero or negative time gives this placeholder.
			return "- -";
		}
	}
	/// <summary>
	/// Input is in tenths of a second. For example, 754 gives "1:15.4", and 95 gives "9.5".
	/// </summary>
	string formatInGameTime(int curTime)
	{
		// Values under 600 tenths have no minute part.
		int curTimeTenths = curTime % 10;
		int curTimeSimple = (curTime/10);
		int curTimeMin = (curTimeSimple/60);
		int curTimeSec = (curTimeSimple % 60);
		
		return((curTimeMin>0 ? (curTimeMin + ":") : string.Empty) + curTimeSec + "." + curTimeTenths);
	}

	/// <summary>
	/// Looks up the blur effect on the camera by its component type name and switches it on or off.
	/// </summary>
	void blurGameView(bool val)
	{
		(cameraObjTransform.gameObject.GetComponent("BlurOptimized") as MonoBehaviour).enabled = val;
	}

	public void askResetStats()
	{
		messageBoxCancelYes("Are you sure you want to reset the Stats?", string.Empty, "callbackResetStats", new string[]{"CANCEL", "YES"});
	}

	public void askRestartGame()
	{
		messageBoxCancelYes("Are you sure you want to restart the game? Game progress will be lost.", string.Empty, "callbackRestart", new string[]{"CANCEL", "YES"});
	}

	public void askQuitGame()
	{
		messageBoxCancelYes("Are you sure you want to quit the game?", string.Empty, "callbackQuit", new string[]{"CANCEL", "YES"});
	}

	public void askResetGame()
	{
		messageBoxCancelYes("All your progress and settings will be reset. Are you sure you want to do this?\n(Requires Restart)", string.Empty, "callbackResetGame", new string[]{"CANCEL", "YES"});
	}

	void askCloseGame()
	{
		messageBoxCancelYes("Are you sure you want to close the game?", string.Empty, "callbackCloseGame", new string[]{"CANCEL", "YES"});
	}
	
	/// <summary>
	/// Fills the static fields of messageBoxScript and opens MessageBox. Callbacks are names of
	/// methods on this class, later run through Invoke, and an empty string means none.
	/// </summary>
	void messageBoxOk(string msg, string callback1)
	{
		messageBoxScript.msgText = msg;
		messageBoxScript.msgConfirmCallback1 = callback1;
		messageBoxScript.messageType = MESSAGE_TYPE.OK;
		switchScreen("MessageBox");
	}
	
	void messageBoxCancelYes(string msg, string callback1, string callback2, string[] btnsText)
	{
		messageBoxScript.msgText = msg;
		messageBoxScript.msgConfirmCallback1 = callback1;
		messageBoxScript.msgConfirmCallback2 = callback2;
		messageBoxScript.msgBtnsText[0] = btnsText[0];
		messageBoxScript.msgBtnsText[1] = btnsText[1];
		messageBoxScript.messageType = MESSAGE_TYPE.CANCEL_YES;
		switchScreen("MessageBox");
	}
	
	/// <summary>
	/// Cancel runs the first callback and Yes runs the second. Each then returns to the screen that
	/// opened the box.
	/// </summary>
	void messageBoxOnCancel()
	{
		if(messageBoxScript.msgConfirmCallback1 != string.Empty)
		{
			Invoke(messageBoxScript.msgConfirmCallback1, 0f); 
		}
		switchToPrevScreen();
	}
	
	public void messageBoxOnYes()
	{
		if(messageBoxScript.msgConfirmCallback2 != string.Empty)
		{
			Invoke(messageBoxScript.msgConfirmCallback2, 0f); 
		}
		switchToPrevScreen();
	}
	
	void callbackResetStats()
	{
		totalStarsGained = 0;
		totalBallsPocketed = 0;
		totalTimePlayed = 0;
		totalTimeFormated = "- -";
		totalGamesPlayed = 0;
		PlayerPrefs.SetInt("totalStarsGained", 0);
		PlayerPrefs.SetInt("totalBallsPocketed", 0);
		PlayerPrefs.SetInt("totalTimePlayed", 0);
		PlayerPrefs.SetInt("totalGamesPlayed", 0);
	}
	
	void callbackRestart()
	{
		startNewGame();
	}
	
	void callbackQuit()
	{
		quitToMainMenu();
	}
	
	/// <summary>
	/// Clears every saved key and zeroes the stats. Level progress and settings already in memory
	/// keep their values until the next launch reloads them.
	/// </summary>
	void callbackResetGame()
	{
		PlayerPrefs.DeleteAll();
		callbackResetStats();
	}

	void callbackCloseGame()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Only the setting and its label change here. The layout is applied the next time
	/// switchControls runs.
	/// </summary>
	public void onClickHandModeSelect()
	{
		if(handMode == HAND_MODE.Right)
		{
			handMode = HAND_MODE.Left;
		}
		else
		{
			handMode = HAND_MODE.Right;
		}

		settingsHandModeText.text = handMode + " HANDED";
	}

	public void onClickTableSelection()
	{
		// Cycles through the three tables, 0, 1, 2 and back to 0, and applies the choice at once.
		selectedTable++;
		if(selectedTable > 2) selectedTable = 0;

		settingsTableImg.sprite = tableSelectionTex[selectedTable];
		settingsTableText.text = tableNames[selectedTable];
		
		changeTableTexture();
	}
	
	public void onGuideEnabledToggle(bool val)
	{
		guideEnabled = val;
	}
	
	public void onSoundEnabledToggle(bool val)
	{
		soundEnabled = val;
	}

	public void onMusicSliderValueChange(float val)
	{
		musicVol = val;
		
		// While paused the in-game multiplier applies, and otherwise the menu one does.
		if(gamePaused)
		{
			setMenuMusicVol(musicVolMultiplierInGame);
		}
		else
		{
			setMenuMusicVol(musicVolMultiplierMenu);
		}
	}

	void saveSettings()
	{
		PlayerPrefs.SetInt("soundEnabled", (soundEnabled ? 1:0));
		PlayerPrefs.SetInt("guideEnabled", (guideEnabled ? 1:0));
		PlayerPrefs.SetInt("handMode", (int) handMode);
		PlayerPrefs.SetInt("selectedTable", selectedTable);
		PlayerPrefs.SetFloat("musicVol", musicVol);

		PlayerPrefs.SetFloat("sensitivityValue", sensitivityValue);
	}
	
	void setMenuMusicVol(float val)
	{
        // Volume is musicVol times the context multiplier. For example, 0.75 × 0.7 gives 0.525 in
        // game. Playback starts again whenever volume is above 0 and the music has stopped.
        musicObj.GetComponent<AudioSource>().volume = musicVol * val;
		
        if(musicVol > 0 && !musicObj.GetComponent<AudioSource>().isPlaying)
        {
            musicObj.GetComponent<AudioSource>().Play();
        }
	}
	
	public void onSensitivitySliderValueChange(float val)
	{
		// Values between 0.92 and 1.08 snap to exactly 1, and the slider is set to match.
		if(val < 1.08f && val > 0.92f)
		{
			settingsSensitivitySlider.value = 1f;
			sensitivityValue = 1f;
		}
		else
		{
			sensitivityValue = val;
		}
	}
	
	public void goToSelectCue()
	{
		switchScreen("SelectCue");
		selectCueSelectedObjTrans.SetParent(selectCueBtnObjsTrans[selectedCue], false);
	}
	
	/// <summary>
	/// The cue choice is saved right away, while other settings are saved when leaving Settings.
	/// </summary>
	public void onCueSelected(int val)
	{
		selectedCue = val;
		selectCueSelectedObjTrans.SetParent(selectCueBtnObjsTrans[selectedCue], false);
		PlayerPrefs.SetInt("selectedCue", selectedCue);
		playButtonClickSound();
	}

	public void onClickCheatBtn()
	{
		// Ten taps set levelsUnlocked to 65, past the last index. This enables every button, hides
		// the current-level marker and opens the last page. The tap count carries over between
		// calls.
		if(levelsUnlocked < (TOTAL_LEVELS - 1))
		{
			cheatTapCount++;
			if(cheatTapCount >= 10)
			{
				levelsUnlocked = TOTAL_LEVELS + 5;
				updateLevelSelectScreen();
				messageBoxOk("ALL LEVELS UNLOCKED!!!", string.Empty);
			}
		}
	}
}
