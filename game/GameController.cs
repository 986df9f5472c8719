/*
 * One persistent object drives the game's screen flow and its in-game event loop. ChangeScreen
 * records a target scene and starts a black or white fade. When the fade animator reaches
 * "out_wait", Update calls that scene's entry method (ReturnTitle, SelectCharacter, StartGame,
 * showResult, showEnding, ShowAlbum or RestartGame), sets the ad visibility and plays the fade
 * back in. During play, setEvent runs on each touch, Update then steps the event animator by state
 * name and applies heart gain or loss, and closeEvent either resumes play or leads to game over or
 * clear. showResult turns the rank into friendship points and stores unlock flags in PlayerPrefs,
 * which the next SelectCharacter reads back to open the matching unlock dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Central controller for the whole game: scene fades, the in-game event loop, the result screen,
/// unlock dialogs and ad visibility. Many fields are looked up lazily, in the first Update and in
/// ReturnTitle, so most methods assume one of those has already run.
/// </summary>
public class GameController : Singleton<GameController> {

	public GoogleAnalyticsV3 googleAnalytics;
	/// <summary>
	/// Shown by SelectCharacter and ReturnTitle, hidden by showEnding and SetAlbum.
	/// </summary>
	public NendUnityPlugin.AD.NendAdBanner nendAdBanner;
	/// <summary>
	/// The left and right icons are made visible only when the Ingame scene is entered; every other
	/// scene hides them.
	/// </summary>
	public NendUnityPlugin.AD.NendAdIcon	nendAdIconLeft;
	public NendUnityPlugin.AD.NendAdIcon	nendAdIconRight;
	/// <summary>
	/// Shown only when the Result scene is entered, as a row of three icons.
	/// </summary>
	public NendUnityPlugin.AD.NendAdIcon	nendAdIconResult;
	/// <summary>
	/// scene is the scene this controller last entered and gates closeEvent and the start
	/// countdown; nextScene is the target of the pending fade, read when the fade-out ends and
	/// again when the fade-in ends.
	/// </summary>
	private SceneController.GameScene scene;
	private SceneController.GameScene nextScene;

	/// <summary>
	/// Four event-screen rects in the order chara, odoroki, sekimen, CharaBack; ReturnTitle fills
	/// them and StartGame repositions them.
	/// </summary>
	private RectTransform[] eventCharacterRect			= new RectTransform[4];
	/// <summary>
	/// Row i holds the x and y base position of eventCharacterRect[i], captured once in
	/// ReturnTitle.
	/// </summary>
	private float[,]		eventCharacterRectData		= new float[4, 2];
	/// <summary>
	/// Index 0 is the plain character, 1 the odoroki image and 2 the sekimen image; setEvent swaps
	/// 1 and 2 between their success and failed sprites.
	/// </summary>
	private Image[]			characterImage				= new Image[3];
	/// <summary>
	/// Set through SetGameType before the Ingame fade. As an int it selects the stage (0-2, 3-5, 6
	/// and up) and, by remainder of 3, the character.
	/// </summary>
	private Data.GameType	gameType;
	private Image 			albumImage;
	private GameObject 		albumDialog1;
	private GameObject 		albumDialog2;
	private GameObject 		comboObject;
	private GameObject 		eventScreen;
	private GameObject 		pauseScreen;
	private GameObject 		pauseButton;
	private GameObject 		gameoverObject;
	private GameObject 		gameclearObject;
	private GameObject 		startObject;
	private GameObject 		successEffect;
	private GameObject 		failedEffect;
	private GameObject 		charaBack;
	private GameObject 		resultCharacterObject;
	private GameObject 		gameoverEffectObject;
	private GameObject 		successHeart;
	private GameObject 		failedHeart;
	private GameObject 		successHeartGauge;
	public 	GameObject 		fadeObject;
	private GameObject 		whiteFadeObject;
	private GameObject 		characterOpenDialog;
	public 	GameObject 		tutorialObject;
	/// <summary>
	/// Element 0 is the gauge inside the fill area and element 1 the one behind it; only element 0
	/// has its animator cached.
	/// </summary>
	private GameObject[]	failedHeartGauge		= new GameObject[2];
	private GameObject 		albumKeyObject;
	private GameObject 		endingTextBox;
	private GameObject 		eventPanel;
	/// <summary>
	/// Element 0 is the in-game backdrop and element 1 the event-screen background; StartGame gives
	/// both the same stage sprite.
	/// </summary>
	private Image[]			backgroundImage			= new Image[2];
	private GameObject 		TimeOverEvent;
	private	AnimationObject motokoBlack;
	private GameObject 		motokoKey;
	private GameObject 		motokoDialog;
	private Animator 		charaAnim;
	private Animator 		comboAnim;
	private Animator 		eventAnim;
	private Animator 		endingAnim;
	private Animator 		successHeartAnimator;
	private Animator 		failedHeartAnimator;
	private Animator 		failedHeartGaugeAnimator;
	private Animator 		timeoverAnim;
	private Animator 		motokoAnimation;
	private Image 			rankImage;
	private NumSprite 		numSprite;
	private NumSprite 		comboScript;
	private OpenCharacter 	openCharacter;
	private OpenCharacter 	openAlbum;
	private Animator 		whiteFadeAnimator;
	private Heart 			heartScript;
	private CharacterTouch 	leftcharacterScript;
	private CharacterTouch 	rightcharacterScript;
	private DialogGraphic	dialogGraphic;
	private DialogGraphic	tutorialDialog;
	private Animator 		ingameAnimation;
	private Animator 		fadeAnimator;
	private RectTransform 	eventBackgroundTransform;

	/// <summary>
	/// Base x and y of the event background, captured with the character rects so StartGame can
	/// apply the same vertical offset.
	/// </summary>
	private float[] 		eventBackgroundTransformData	= new float[2];
	/// <summary>
	/// Reused within one Update for the event, time-over and fade animators in turn, so each read
	/// must happen before the next overwrite.
	/// </summary>
	private AnimatorStateInfo animInfo;
	public Gauge	resultGauge;
	private bool	isAlbumAnim;
	/// <summary>
	/// True from setEvent until the normal branch of closeEvent; while it is true, new touches do
	/// not rebuild the event screen.
	/// </summary>
	public bool		isEvent;
	/// <summary>
	/// issuccess is the current touch's result and isLastSuccess the one before it; together they
	/// decide whether the combo grows or restarts.
	/// </summary>
	private bool	issuccess;
	private bool	isLastSuccess;
	/// <summary>
	/// Set by GameOver and GameClear but acted on only in closeEvent, so the ending plays after the
	/// current event text has been closed.
	/// </summary>
	private bool	isGameOver;
	private bool	isGameClear;
	/// <summary>
	/// isFade stays true from ChangeScreen until the fade-in reaches "in_wait"; isFadeBlack chooses
	/// which animator is polled.
	/// </summary>
	private bool	isFade;
	private bool	isFadeBlack;
	/// <summary>
	/// False during the start countdown and outside play; the main event loop in Update runs only
	/// while it is true and the game is not paused.
	/// </summary>
	public bool		isStarted;
	/// <summary>
	/// Guards the one-time setup in the first Update.
	/// </summary>
	private bool	isLoaded;
	[HideInInspector]
	public bool		isOpenAlbum;
	[HideInInspector]
	public bool		isalbum;
	/// <summary>
	/// Starts the unlock timer in Update; cleared when the timer ends and a dialog opens.
	/// </summary>
	private bool	isopen;
	public bool		isTimeover;
	/// <summary>
	/// -1 means no pending card; 0-5 select a card dialog sprite and map to new-icon slots 3-8.
	/// </summary>
	public int		openCharacterFlag;
	/// <summary>
	/// Counts touches in the current run; it sets the rank and scales both heart gain and loss.
	/// </summary>
	public int		touchCount;
	public EndingText 		endingText;
	public 	Image 		leftImage;
	public 	Image 		rightImage;
	public 	Image 		arm;
	public 	Image 		backarm;
	/// <summary>
	/// Seconds since the side characters last changed face; reset on each change and when an event
	/// closes.
	/// </summary>
	private float headUpWaitTime;
	/// <summary>
	/// Recomputed by SetRank on each touch and at StartGame; showResult may force it to B.
	/// </summary>
	private Data.RankData rank;
	[HideInInspector]
	public float	waitTime;
	/// <summary>
	/// True while a surprised face is shown; it is restored after half a second.
	/// </summary>
	private bool	isHeadUp;
	/// <summary>
	/// Seconds the unlock animation plays before its dialog opens; at the capped 24 frames per
	/// second, 2.5 is about 60 frames.
	/// </summary>
	public float	openMaxTime = 2.5f;
	/// <summary>
	/// Base for the per-character vertical offset that StartGame applies to the event screen.
	/// </summary>
	public float	eventCharacterYValue = 100;
	/// <summary>
	/// Counts up to openMaxTime while isopen is true; reset to 0 whenever an unlock starts.
	/// </summary>
	private float	openTime;
	/// <summary>
	/// Combo counter fed to comboScript and used as the index into data.comboBonusMagni.
	/// </summary>
	public int		combo;
	/// <summary>
	/// Set only through ActivePause; while true the in-game loop in Update is skipped.
	/// </summary>
	public bool		isPause;
	private ShowAlbumPicture albumPicture;
	/// <summary>
	/// Current tutorial step; see StartGame for its range.
	/// </summary>
	public	int		tutorialCount;
	[HideInInspector]
	public bool	isShake;
	/// <summary>
	/// Eleven slots mirrored from data.newData by SetNewIcon; both must hold at least 11 entries.
	/// </summary>
	public GameObject[] newIcon = new GameObject[11];
	//広告
	public GameObject	adScreen;
	/// <summary>
	/// One of these is picked at random for adIconImage on each visit to the select screen.
	/// </summary>
	public Sprite[]	 adIconSprites		= new Sprite[3];
	//広告画像
	public Image	adIconImage;
	/// <summary>
	/// Set by OnShowInterStitialAd; when true, showResult leaves the gauge still until an ad click
	/// or StartGauge.
	/// </summary>
	private bool isLoadedInterstitial;
	/// <summary>
	/// True on the result screen while the shown friendship level can still rise; read by
	/// OnClickInterstitialAd.
	/// </summary>
	private bool isUpGauge;
	//タイムオーバーの画像
	private Data	data;
	public Image	timeoverCharacter;
	public Image	timeoverBackGround;
	/// <summary>
	/// On the result screen exactly one of resultNext and resultEnding is active, chosen by whether
	/// that character's ending is unlocked.
	/// </summary>
	public GameObject resultNext;
	public GameObject resultEnding;
	//モトコ
	public	bool	openMotoko;
	//背景
	private bool	isChangeScreen;
	public 	Image	titleImage;
	public 	Image	titleBackground;
	public 	Image	selectBackground;
	public 	Image	resultBackground;
	/// <summary>
	/// BackGroundImage goes to only one of the title, select and result backgrounds at a time; each
	/// entry method clears the others to null.
	/// </summary>
	public  Image[] albumBackground	= new Image[2];
	public 	Sprite	BackGroundImage;
	public 	Sprite	albumBackgroundImage;
	/// <summary>
	/// Runs before the first Update; subscribing here means ad load and click results reach this
	/// object from the start.
	/// </summary>
	void Start()
	{
		// All timers here add Time.deltaTime, so they stay correct in seconds at this capped rate;
		// only the animation smoothness depends on it.
		Application.targetFrameRate = 24;

		//モトコ表示のフラグを折っておく
		PlayerPrefs.SetInt("isShowPendingMode", 1);
		Screen.fullScreen = false;

		isLoaded = false;
		// These handlers feed isLoadedInterstitial, which decides on the result screen whether the
		// gauge animation starts at once or waits for an ad click.
		NendUnityPlugin.AD.NendAdInterstitial.Instance.AdClicked += OnClickInterstitialAd;
		NendUnityPlugin.AD.NendAdInterstitial.Instance.AdLoaded += OnShowInterStitialAd;
		// Must be set before the first Update, which calls data.loadData during its one-time
		// setup.
		data	= Singleton<Data>.Instance;
	}

	/// <summary>
	/// Only the three failure codes and SUCCESS change the flag; any other status code leaves the
	/// previous value in place.
	/// </summary>
	public void OnShowInterStitialAd(object sender, NendUnityPlugin.AD.NendAdInterstitialLoadEventArgs args) {
		// Runs from the ad plugin's load event.
		switch(args.StatusCode) {
		case NendUnityPlugin.Common.NendAdInterstitialStatusCode.INVALID_RESPONSE_TYPE:
		case NendUnityPlugin.Common.NendAdInterstitialStatusCode.FAILED_AD_REQUEST:
		case NendUnityPlugin.Common.NendAdInterstitialStatusCode.FAILED_AD_INCOMPLETE:
			//読み込みに失敗した場合はフラグを下ろす
			isLoadedInterstitial = false;
			break;
		case NendUnityPlugin.Common.NendAdInterstitialStatusCode.SUCCESS:
			//読み込みに成功した場合はフラグを立てる
			isLoadedInterstitial = true;
			break;
		}
	}
	/// <summary>
	/// Click types 1 and 2 resume the result gauge, but only while it can still rise (isUpGauge)
	/// and no tutorial dialog covers the screen.
	/// </summary>
	public void OnClickInterstitialAd(object sender, NendUnityPlugin.AD.NendAdInterstitialClickEventArgs args) {
		// Runs from the ad plugin's click event; click types other than 1 and 2 are ignored.
		switch (args.ClickType) {
		case (NendUnityPlugin.Common.NendAdInterstitialClickType)1:
		case (NendUnityPlugin.Common.NendAdInterstitialClickType)2:
			if(isUpGauge && !tutorialObject.activeInHierarchy) {

				resultGauge.SetAnimation(true);
			}
			break;

		}
	}

	/// <summary>
	/// Each frame runs in order: first-frame setup, the in-game event loop or the start countdown,
	/// fade handling, then the unlock timer.
	/// </summary>
	void Update()
	{
		// One-time setup runs on the first frame instead of in Start, so data (assigned in Start)
		// is already set when loadData is called below.
		if (!isLoaded) 
		{
			// Taken from this same GameObject; the event loop below calls both this reference and
			// Singleton<Heart>.Instance.
			heartScript	= GetComponent<Heart>();

			//シーンをSingletonで管理してるので基本的なシーンは追加しておく
			Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Logo);
			//各オブジェクトを変数に格納
			openCharacter				= transform.FindChild ("scene/select/charapanel/key").GetComponent<OpenCharacter>();
			openAlbum					= transform.FindChild ("scene/album").GetComponent<OpenCharacter>();
			whiteFadeObject				= transform.FindChild ("scene/fade_white").gameObject;
			fadeObject					= transform.FindChild ("scene/fade").gameObject;
			fadeAnimator				= fadeObject.GetComponent<Animator>();
			whiteFadeAnimator			= whiteFadeObject.GetComponent<Animator>();
			endingTextBox				= transform.FindChild ("scene/ending/TextBox").gameObject;
			characterOpenDialog			= transform.FindChild ("scene/openCharacterDialog").gameObject;
			dialogGraphic				= characterOpenDialog.GetComponent<DialogGraphic>();
			resultCharacterObject		= transform.FindChild ("scene/result/character").gameObject;
			tutorialObject				= transform.FindChild ("scene/tutorial").gameObject;
			albumKeyObject				= transform.FindChild ("scene/select/album/key").gameObject;
			endingAnim					= transform.FindChild ("scene/ending").GetComponent<Animator>();
			tutorialDialog				= tutorialObject.GetComponent<DialogGraphic>();
			eventPanel					= transform.FindChild ("scene/select/eventPanel").gameObject;
			motokoBlack					= transform.FindChild ("scene/select/motoko").GetComponent<AnimationObject>();
			motokoAnimation				= transform.FindChild ("scene/select/motoko/Key").GetComponent<Animator>();
			motokoKey					= transform.FindChild ("scene/select/motoko/Key").gameObject;
			motokoDialog				= transform.FindChild ("scene/openMotokoDialog").gameObject;
			// openCharacterFlag is set to -1 just below so no card dialog is pending on the first
			// frame.
			isalbum						= false;
			//解放キャラ
			//0 : かみしろ
			//1 : かわじ
			//2 : くるす
			//3 : かみしろS
			//4 : かわじS
			//5 : くるすS
			openCharacterFlag			= -1;
			//スタートしたか
			isStarted					= false;
			//データロード
			data.loadData();
			// isShake starts false, so the plain wait state follows the text box until something
			// sets it.
			isShake						= false;
			//アルバムの処理
			isOpenAlbum					= false;
			//アルバム解放
			isopen						= false;
			isAlbumAnim					= false;

			//広告ロード
			isLoadedInterstitial		= false;

			//広告アイコン表示
			float ratio = Screen.height / 1136f;
			// ratio scales from a 1136-pixel reference height, e.g. a 568-pixel-tall screen gives
			// 0.5, a 60 top margin and a 55 icon size.
			nendAdIconLeft.Layout(new NendUnityPlugin.Layout.NendAdIconLayoutBuilder()
			                      .Orientation((NendUnityPlugin.Common.Orientation)2)
			                      .Gravity(0, (int)(NendUnityPlugin.Common.Gravity.TOP|NendUnityPlugin.Common.Gravity.LEFT))
			                      .MarginTop(0, 120 * ratio)
			                      .MarginLeft(0, 10)
			                      .TitleVisible(0, false)
			                      .Size(0, (int)(110 * ratio))
			                      .Unit(NendUnityPlugin.Layout.ComplexUnit.DP)
			                      );
			// Icons are laid out once and kept hidden; each scene change below decides which of
			// them to show.
			nendAdIconLeft.Hide();
			nendAdIconRight.Layout(new NendUnityPlugin.Layout.NendAdIconLayoutBuilder()
			                       .Orientation((NendUnityPlugin.Common.Orientation)2)
			                       .Gravity(0, (int)(NendUnityPlugin.Common.Gravity.TOP|NendUnityPlugin.Common.Gravity.RIGHT))
			                       .MarginTop(0, 120 * ratio)
			                       .MarginRight(0, 10)
			                       .TitleVisible(0, false)
			                       .Size(0, (int)(110 * ratio))
			                       .Unit(NendUnityPlugin.Layout.ComplexUnit.DP)
			                       );
			nendAdIconRight.Hide();
			// The result icon uses the builder's per-index form for three icons in one row at the
			// top right.
			nendAdIconResult.Layout(new NendUnityPlugin.Layout.NendAdIconLayoutBuilder()
			                        .Orientation((NendUnityPlugin.Common.Orientation)0)
			                        .Size(0, (int)(110 * ratio))
			                        .Size(1, (int)(110 * ratio))
			                        .Size(2, (int)(110 * ratio))
			                        .TitleVisible(0, false)
			                        .TitleVisible(1, false)
			                        .TitleVisible(2, false)
			                        .Gravity((int)(NendUnityPlugin.Common.Gravity.TOP|NendUnityPlugin.Common.Gravity.RIGHT))
			                        .MarginTop(10 * ratio)
			                        .MarginRight(10)
			                        .Unit(NendUnityPlugin.Layout.ComplexUnit.DP)
			                        );
			nendAdIconResult.Hide();
			//広告アイコン配置終了
			//GoogleAnalytics開始
			googleAnalytics.StartSession();
			//最初のフレームでやるやつを済んだとする
			isFade						= false;
			// Clearing both fade flags here leaves no fade running until the first ChangeScreen.
			isFadeBlack					= false;
			// Set last, so the setup above runs once.
			isLoaded 					= true;
			isPause						= false;
			Debug.Log("show NendIcon End");
		}

		//ここまで処理をスキップすればメインループ回りの処理には入ってこない
		if (isStarted && !isPause) 
		{

			// The event flow is driven by polling the event animator's current state each frame
			// and jumping to the next state by name, so renaming an animator state breaks this
			// chain.
			animInfo = eventAnim.GetCurrentAnimatorStateInfo(0);
			// The chain below runs in this order within one frame: Don_wait applies the heart
			// change, donwait_end slides the text box, waittextbox opens the chat, wait_slide_in
			// moves to the gauge, and end_heart_gauge waits for a click.
			if (isEvent) 
			{
				//キャラの再生が終わったら
				if (animInfo.shortNameHash == Animator.StringToHash ("Don_wait")) 
				{
					// Index into data.comboBonusMagni, capped at its last element; e.g. with 5
					// entries a combo of 7 uses index 4.
					int index;
					//成功ならコンボ数を増やす
					if (issuccess) 
					{
						// isLastSuccess holds the previous touch's result (set in setEvent), so
						// consecutive successes extend the combo and a success after a failure
						// restarts it at 1.
						comboObject.SetActive(true);
						// The combo display is shown only on success; a failure hides it below.
						comboAnim.Play("combo");
						Singleton<SoundPlayer>.Instance.PlaySE(2);
						if (isLastSuccess) 
						{
							combo++;
							comboScript.setValue(combo);
						}
						else 
						{
							combo = 1;
							comboScript.setValue(1);
						}

						//コンボエフェクトをつける
						if (combo > 4) 
						{
							// Combos of 5 and up play success3, 3 or 4 play success2, and 1 or 2
							// play success.
							successHeartAnimator.Play("success3");
						}
						else if (combo > 2) 
						{
							successHeartAnimator.Play("success2");
						}
						else 
						{
							successHeartAnimator.Play("success");
						}
						// On this tutorial step the gain is a fixed large amount instead of the
						// formula, and the next tutorial dialog opens.
						if(tutorialCount == 6) {
							heartScript.addHeart(100000);
							tutorialDialog.setSprite(5);
							tutorialObject.SetActive(true);
							Singleton<StateController>.Instance.SetIsTutorial(true);
							tutorialCount++;
						} else {
							//配列に登録した分を超えたら配列の最後を使って倍率を出す
							if(combo > data.comboBonusMagni.Count - 1) { 
								index = data.comboBonusMagni.Count - 1;
							} else {
								index = combo;
							}
							//回避成功時のハート処理
							heartScript.addHeart((data.successPoint + (data.successPoint * (touchCount * data.touchMagni))) * data.comboBonusMagni[index]);
							Debug.Log("獲得ポイント : " + (data.successPoint + (data.successPoint * (touchCount * data.touchMagni)) * data.comboBonusMagni[index]));
							Debug.Log("コンボボーナス : " + data.comboBonusMagni[index]);

						}
					} 
					else 
					{
						// After a success, a failure restarts the combo at 1; consecutive failures
						// increase it.
						Singleton<SoundPlayer>.Instance.PlaySE(3);
						comboObject.SetActive(false);
						if (isLastSuccess) 
						{
							combo = 1;
							comboScript.setValue(1);
						}
						else 
						{
							combo++;
							comboScript.setValue(combo+1);
						}
						//回避失敗時のハート処理
						//配列に登録した分を超えたら配列の最後を使って倍率を出す
						if(combo > data.comboBonusMagni.Count - 1) {
							index = data.comboBonusMagni.Count - 1;
						} else {
							index = combo;
						}
						// Loss uses the same shape as the gain but with failedPoint, so later
						// touches and the combo multiplier both make a failure cost more.
						heartScript.lostHeart((data.failedPoint + (data.failedPoint * (touchCount * data.touchMagni))) * data.comboBonusMagni[index]);
						Debug.Log("減少ポイント : " + (data.successPoint + (data.successPoint * (touchCount * data.touchMagni)) * data.comboBonusMagni[index]));
						Debug.Log("コンボボーナス : " + data.comboBonusMagni[index]);
					}
					// Leaving the Don_wait state right away makes this block run once per event,
					// not every frame.
					eventAnim.Play("Donwait");
					//鼓動！の音を再生して、回避ボタンを押せないようにする
					Singleton<SoundPlayer>.Instance.PlaySE(10);
					// The tutorial advances from step 5 to 6 here, so the next success takes the
					// step-6 branch above.
					if(tutorialCount == 5) {
						tutorialCount++;
					}
				}
				// Polled like the other states; each state plays the next one by name.
				if(animInfo.shortNameHash == Animator.StringToHash ("donwait_end")) {
					eventAnim.Play("eventslide_textbox");
				}
				if (animInfo.shortNameHash == Animator.StringToHash ("waittextbox")) 
				{

					// isShake chooses which wait state follows the text box slide; both continue
					// to the same left-click handling.
					if(!isShake) {
						eventAnim.Play("wait");
					} else {
						eventAnim.Play("eventin_shake_wait");
					}
					// Only the heart effect for the current result is turned on; setEvent has
					// already hidden the failed ones.
					if (issuccess) 
					{
						Singleton<SoundPlayer>.Instance.PlaySE(4);
						successHeart.SetActive(true);
						successHeartGauge.SetActive(true);

					} 
					else 
					{
						Singleton<SoundPlayer>.Instance.PlaySE(5);
						failedHeart.SetActive(true);
						for(int i = 0; i < 2;i++) {
							failedHeartGauge[i].SetActive(true);
						}
					}
					// The chat window opens here, and its end state is polled below to finish the
					// event.
					Singleton<EventChat>.Instance.OpenWindow();
					Singleton<Heart>.Instance.setHeartGuage();
				}
				//吹き出し表示
				if(animInfo.shortNameHash == Animator.StringToHash ("wait_slide_in")) 
				{
					// wait_slide_in moves straight to wait_heart_gauge, so it is also listed among
					// the clickable states.
					eventAnim.Play ("wait_heart_gauge");
				}
				//最後の左クリックをできるようにする
				if(animInfo.shortNameHash == Animator.StringToHash ("wait_heart_gauge") || animInfo.shortNameHash == Animator.StringToHash ("wait") || animInfo.shortNameHash == Animator.StringToHash ("wait_slide_in")) 
				{
					// A click ends the text early only in these wait states, and never once the
					// game is over or cleared, or while a tutorial dialog is open.
					if(Input.GetMouseButtonDown(0) && !isGameClear && !isGameOver && !tutorialDialog.isActiveAndEnabled) 
					{
						eventAnim.Play("end_heart_gauge");
						Singleton<EventChat>.Instance.setEnd(true);
						heartScript.stopAnimHeart();
					}
				}
				//テキストが流れ終わったら選択
				if(animInfo.shortNameHash == Animator.StringToHash ("wait_heart_gauge")) {
					// When the chat ends by itself, the gauge stage ends without a click.
					if(Singleton<EventChat>.Instance.checkIsEnd()) {
						eventAnim.Play("end_heart_gauge");
					}
				}
				//すべてが終わってるなら、クリックでアニメーションが戻る
				if(animInfo.shortNameHash == Animator.StringToHash ("end_heart_gauge")) 
				{
					// Closing requires the chat to have ended as well, so a click cannot skip past
					// unread text.
					if(Input.GetMouseButtonDown(0) && Singleton<EventChat>.Instance.checkIsEnd() && !tutorialDialog.isActiveAndEnabled) 
					{
						closeEvent();
					}
				}
			} 
			else {
				//イベントでないとき
				if(!tutorialDialog.isActiveAndEnabled) {
					//画面左下にいる女の子の首が動く処理
					headUpWaitTime += Time.deltaTime;
					//減少スピードを少しずつ速くする
					data.characterData.decreaseHeart = data.characterData.decreaseHeart + (data.characterData.decreaseAddHeart * Time.deltaTime);
					if(!isHeadUp) {
						// After headUpMin seconds a random side shows a surprised face; the sprite
						// depends on which side currently counts as success.
						if(headUpWaitTime > data.characterData.headUpMin) {
							//左右選択
							int LorR = UnityEngine.Random.Range(0, 2);
							// Random.Range(0, 2) gives 0 or 1. With 0 the side that is not the
							// success side gets the failed surprised sprite; with 1 the success
							// side gets the surprised sprite.
							if(LorR == 0 ) {
								if(!rightcharacterScript.isSuccess) {
									rightImage.sprite = data.failedOdorokiCharacter;
								} else {
									leftImage.sprite = data.failedOdorokiCharacter;
								}
							} else {
								if(rightcharacterScript.isSuccess) {
									rightImage.sprite = data.odorokiCharacter;
								} else {
									leftImage.sprite = data.odorokiCharacter;
								}
							}
							isHeadUp = true;
							headUpWaitTime = 0.0f;
						}
					} else {
						//0.5秒で首を戻す
						if(headUpWaitTime > 0.5) {
							// Both sides are restored together, since only one was changed.
							isHeadUp = false;
							rightImage.sprite = data.normalCharacter;
							leftImage.sprite = data.normalCharacter;
							headUpWaitTime = 0.0f;
						}
					}
				}
			}
			
			//イベントが終わったら
			if (animInfo.shortNameHash == Animator.StringToHash ("event_end")) 
			{
				// Runs in any phase of the loop, including after isEvent has been cleared.
				eventScreen.SetActive(false);
			}
			//ゲームクリア演出になったら
			if (isGameClear && animInfo.shortNameHash == Animator.StringToHash ("wait_clear")) 
			{
				// Called every frame while in wait_clear, but ChangeScreen ignores repeats until
				// the fade-out ends.
				ChangeScreen(SceneController.GameScene.Result, true);
			}
			// animInfo is reused here for the time-over animator; the event checks above must run
			// before this overwrites it.
			animInfo = timeoverAnim.GetCurrentAnimatorStateInfo(0);
			// Reached only after ShowGameover(false) has shown the time-over object, whose
			// animator ends in OverEnd.
			if(animInfo.shortNameHash == Animator.StringToHash ("OverEnd")) {
				ingameAnimation.Play("gameover");
				gameoverEffectObject.SetActive(true);
			}
		}

		//スタート演出が終わったらスタート
		else if(scene == SceneController.GameScene.Ingame && !isStarted) {
			// As the else branch of the started check, this countdown runs only in Ingame before
			// play has started.
			waitTime += Time.deltaTime;
			if(waitTime > data.startWaittime) {
				// Play begins when the wait passes data.startWaittime; the start banner is hidden
				// and the characters slide in.
				isStarted = true;
				waitTime = 0.0f;
				startObject.SetActive(false);
				charaAnim.Play("character_slide");
				Singleton<SoundPlayer>.Instance.PlaySE(6);

			}
		}

		//フェードに入っていたら
		if (isFade) 
		{
			//フェードアウトを持っているアニメーションを取得する
			if(isFadeBlack) {
				// Only the animator of the fade that ChangeScreen started is polled.
				animInfo = fadeAnimator.GetCurrentAnimatorStateInfo(0);
			} else {
				animInfo = whiteFadeAnimator.GetCurrentAnimatorStateInfo(0);
			}
			//フェードアウトが終わったら
			if (animInfo.shortNameHash == Animator.StringToHash ("out_wait")) 
			{
				Debug.Log("hide AD  wall news false");
				// The wall and news ad objects are hidden for every scene, and turned back on only
				// in the Select case.
				adScreen.transform.FindChild("wall").gameObject.SetActive(false);
				adScreen.transform.FindChild("news").gameObject.SetActive(false);
				//次のシーンチェンジ
				switch (nextScene) 
				{
				// Each case sets the state, sets ad icon visibility for the new scene, then calls
				// that scene's entry method.
				case SceneController.GameScene.Album:
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Album);
					nendAdIconLeft.Hide();
					nendAdIconRight.Hide();
					nendAdIconResult.Hide();
					// Album is entered with the other scene objects hidden before ShowAlbum fills
					// in its background.
					Singleton<HideAllObject>.Instance.HideObject();
					ShowAlbum();
					break;
				case SceneController.GameScene.Ending:
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Ending);
					showEnding();
					nendAdIconLeft.Hide();
					nendAdIconRight.Hide();
					nendAdIconResult.Hide();
					// Played after showEnding has loaded the ending data for the current gameType.
					endingAnim.Play("album_showImage");
					break;
				case SceneController.GameScene.Ingame:
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Ingame);
					nendAdIconLeft.Show();
					nendAdIconRight.Show();
					nendAdIconResult.Hide();
					StartGame();
					break;
				case SceneController.GameScene.Logo:
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Logo);
					nendAdIconLeft.Hide();
					nendAdIconRight.Hide();
					nendAdIconResult.Hide();
					// Logo reloads the level through RestartGame instead of entering a screen.
					RestartGame();
					break;
				case SceneController.GameScene.Result:
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Result);
					nendAdIconLeft.Hide();
					nendAdIconRight.Hide();
					nendAdIconResult.Show();
					showResult();
					break;
				case SceneController.GameScene.Select:
					adScreen.transform.FindChild("wall").gameObject.SetActive(true);
					adScreen.transform.FindChild("news").gameObject.SetActive(true);
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Select);
					nendAdIconLeft.Hide();
					nendAdIconRight.Hide();
					nendAdIconResult.Hide();
					SelectCharacter();
					break;
				case SceneController.GameScene.Title:
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.Title);
					nendAdIconLeft.Hide();
					nendAdIconRight.Hide();
					nendAdIconResult.Hide();
					// The title art is loaded from Resources on each return and released again
					// when SelectCharacter sets it to null.
					titleImage.sprite = Resources.Load<Sprite>("GraphicData/a_tittle/tat_01_tit00");
					ReturnTitle();
					break;
				}
				//ここで次フェードをしてる
				if(isFadeBlack) {
					// isChangeScreen is cleared as soon as the fade-in starts, so a new
					// ChangeScreen can be accepted while this fade is still fading in.
					fadeAnimator.Play("fadein");
					isChangeScreen = false;
				} else {
					whiteFadeAnimator.Play("fadein");
					isChangeScreen = false;
				}
			}
			//フェードインが終わったら
			if (animInfo.shortNameHash == Animator.StringToHash ("in_wait")) 
			{
				//フェードUIを非表示に
				if(isFadeBlack) {
					// The fade object is hidden only once its fade-in is done, so it covers the
					// scene swap completely.
					fadeObject.SetActive(false);
				} else {
					whiteFadeObject.SetActive(false);
				}
				//Endingならスタートトークを発車
				if(nextScene == SceneController.GameScene.Ending) {
					// The ending text starts only after the fade-in, so it does not run behind the
					// fade.
					endingText.StartText();
				}
				//フェードを落とす
				isFade = false;
			}
		}

		//アルバムをあけているなら
		if(isopen) {
			//オープン及びクリック出来ない時間が終わったら
			if (openTime < openMaxTime) 
			{
				// openTime counts up while the unlock animation plays; input meant for the select
				// screen waits until the timer ends.
				openTime += Time.deltaTime;
			} 
			else 
			{
				//イベント画面をしまう
				//アルバムじゃなく新キャラの場合の解放

				if(!isalbum) {
					// openMotoko: 0 not unlocked, 1 unlocked but not yet shown, 2 shown. Setting
					// it to 2 makes this dialog appear only once.
					if(PlayerPrefs.GetInt("openMotoko", 0) == 1) {
						// A pending motoko unlock (openMotoko 1) takes this branch before any card
						// dialog, so a pending card flag stays for a later visit.
						Singleton<StateController>.Instance.ChangeState(StateController.GameState.MotokoOpenDialog);
						PlayerPrefs.SetInt("openMotoko", 2);
						motokoDialog.SetActive(true);
						motokoBlack.showObject();
						motokoKey.SetActive(false);
						// New-icon slot 10 belongs to this unlock, slot 9 to the album, and slots
						// 3-8 to character cards.
						data.saveNew(10, true);
						SetNewIcon ();
						Singleton<SoundPlayer>.Instance.PlaySE(7);
						isopen = false;
						isalbum = false;
						eventPanel.SetActive(false);
					} else {
						// Uses the flag as the dialog sprite index before the flag is cleared
						// below.
						dialogGraphic.setSprite(openCharacterFlag);
						Singleton<StateController>.Instance.ChangeState(StateController.GameState.OpenCharacter);
						characterOpenDialog.SetActive(true);
						motokoBlack.showObject();
						// Character flags 0-5 map to new-icon slots 3-8, e.g. flag 2 marks slot 5.
						// The flag is then cleared in memory and in prefs so the card is not shown
						// twice.
						data.saveNew(openCharacterFlag + 3, true);
						SetNewIcon ();
						openCharacterFlag = -1;
						PlayerPrefs.SetInt("openCharacterFlag", -1);
						Singleton<SoundPlayer>.Instance.PlaySE(7);
						isopen = false;
						eventPanel.SetActive(false);
					}
				} 
				//アルバムの場合の解放
				else 
				{

					// The album branch saves that its animation was shown, so the next
					// SelectCharacter takes the dialog-only path.
					googleAnalytics.LogEvent("Tutorial", "Play", "Unlock Gallery", 0);
					isopen									= false;
					isalbum									= false;
					data.saveIsShowAlbumAnim();
					data.saveNew(9, true);
					SetNewIcon();
					// The last played gameType (saved in showResult) picks which ending dialog
					// opens; types in the same remainder-by-3 group share a character.
					int gameType = PlayerPrefs.GetInt("gameType", 0);
					Singleton<StateController>.Instance.ChangeState(StateController.GameState.OpenAlbumDialog);
					// A gameType outside 0-8 leaves the dialog sprite as it was.
					if(gameType == 0 || gameType == 3 || gameType == 6) {
						albumDialog1.GetComponent<DialogGraphic>().setSprite(0);
						googleAnalytics.LogEvent("Gallery", "Unlock", "kanbara Ending", 10);
					} else if(gameType == 1 || gameType == 4 || gameType == 7) {
						albumDialog1.GetComponent<DialogGraphic>().setSprite(1);
						googleAnalytics.LogEvent("Gallery", "Unlock", "Kawase Ending", 20);
					} else if(gameType == 2 || gameType == 5 || gameType == 8) {
						albumDialog1.GetComponent<DialogGraphic>().setSprite(2);
						googleAnalytics.LogEvent("Gallery", "Unlock", "Kurusu Ending", 30);
					}
					albumDialog1.SetActive(true);
					motokoBlack.showObject();
					Singleton<SoundPlayer>.Instance.PlaySE(7);
					Debug.Log ("false");
					eventPanel.SetActive(false);
				}
			}
		}
	}

	//キャラセット
	void setCharacter() {
		//Successがどっちなのかを考えて高い順がSuccessにする

		int left 	= UnityEngine.Random.Range (0, 2);
		//左がSuccessならSuccessScriptの数値を上げる
		if (left == 0) 
		{
			// Random.Range(0, 2) gives 0 or 1; 0 makes the right character the success side and 1
			// the left.
			leftcharacterScript.setSuccess(false);
			rightcharacterScript.setSuccess(true);
		} 
		else 
		{
			leftcharacterScript.setSuccess(true);
			rightcharacterScript.setSuccess(false);
		}
	}
	/// <summary>
	/// Called for each touch. The order matters: the previous result is copied into isLastSuccess
	/// before issuccess is overwritten, and the rank is recomputed from the new touchCount.
	/// </summary>
	public void setEvent(bool getSuccess, bool isLeft) 
	{
		// Touches during an open event still raise touchCount and overwrite issuccess, even though
		// the event screen is not rebuilt.
		touchCount++;
		SetRank ();
		isLastSuccess = issuccess;
		issuccess = getSuccess;
		// Pause is turned off and its button hidden for the whole event; closeEvent shows the
		// button again.
		ActivePause(false);
		pauseButton.SetActive(false);
		Singleton<StateController>.Instance.ChangeState(StateController.GameState.IngameEvent);
		// The event screen is set up only when no event is open.
		if (!isEvent) 
		{
			
			if (getSuccess) 
			{
				Singleton<EventChat>.Instance.setText(Data.EventType.success);
				characterImage[1].sprite = data.odorokiCharacter;
				characterImage[2].sprite = data.sekimenCharacter;
				successEffect.SetActive(true);
			} 
			else 
			{
				Singleton<EventChat>.Instance.setText(Data.EventType.failed);
				characterImage[1].sprite = data.failedOdorokiCharacter;
				characterImage[2].sprite = data.failedSekimenCharacter;
				failedEffect.SetActive(true);
			}

			// Failed hearts from a previous event are hidden before the new result is shown.
			failedHeart.SetActive(false);
			for(int i = 0; i < 2;i++) {
				failedHeartGauge[i].SetActive(false);
			}


			isEvent = true;
			// The success side is drawn again for each event, so the next touch cannot rely on the
			// last side.
			setCharacter();
			eventScreen.SetActive (true);
			// Steps 2 and 4 open a tutorial dialog here; after step 2 the count becomes 3, so the
			// step-4 check below does not fire in the same call.
			if(tutorialCount == 2) {
				tutorialDialog.setSprite(tutorialCount);
				tutorialObject.SetActive(true);
				Singleton<StateController>.Instance.SetIsTutorial(true);
				tutorialCount++;
			}
			if(tutorialCount == 4) {
				tutorialDialog.setSprite(tutorialCount);
				tutorialObject.SetActive(true);
				Singleton<StateController>.Instance.SetIsTutorial(true);
				tutorialCount++;
			}
			// The event screen and its background are mirrored horizontally to match the touched
			// side.
			if (!isLeft) {
				// A negative x scale mirrors the whole subtree, including the background.
				eventScreen.transform.localScale = new Vector3(-1, 1, 1);
				eventBackgroundTransform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			} else {
				eventScreen.transform.localScale = new Vector3(1, 1, 1);
				eventBackgroundTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
		}
	}
	/// <summary>
	/// Acts only once the event has reached "end_heart_gauge" in the Ingame scene; at other times
	/// it does nothing apart from resetting the drain rate.
	/// </summary>
	public void closeEvent() 
	{
		// Read separately from animInfo because this can be called from outside Update.
		AnimatorStateInfo closeAnimInfo = eventAnim.GetCurrentAnimatorStateInfo(0);
		// The drain rate is reset before any check, so the gradual speed-up starts from zero after
		// every event.
		data.characterData.decreaseHeart = data.characterData.decreaseFirstHeart;
		//イベント画面が流れきっていたら
		if (closeAnimInfo.shortNameHash == Animator.StringToHash ("end_heart_gauge") && scene == SceneController.GameScene.Ingame) 
		{
			//イベント画面が終わっていたら
			if(isGameOver) {
				// Game over takes priority over clear when both flags are set.
				ShowGameover(true);
				eventAnim.Play("event_GoCl");
				Singleton<SoundPlayer>.Instance.PlaySE(8);
				Singleton<SoundPlayer>.Instance.StopBGM();
			}
			else if(isGameClear) {
				ShowClear();
				eventAnim.Play("event_GoCl");
				Singleton<SoundPlayer>.Instance.PlaySE(9);
				Singleton<SoundPlayer>.Instance.StopBGM();
			} else {
				// The normal path resumes play: characters slide back, the event slides out and
				// isEvent is cleared so the next touch can open a new event.
				charaAnim.Play("character_slide");
				Singleton<SoundPlayer>.Instance.PlaySE(6);
				eventAnim.Play("eventslide_out");
				Singleton<EventChat>.Instance.CloseWindow();

				// Failed heart effects play their exit animations only after a failure.
				if(!issuccess) {
					failedHeartAnimator.Play("end_failed_heart");
					failedHeartGaugeAnimator.Play("failed_end_heart");
				}
				ActivePause(false);
				pauseButton.SetActive(true);

				isEvent = false;

			}
			// The state returns to Ingame on all three paths, including game over and clear.
			Singleton<StateController>.Instance.ChangeState(StateController.GameState.Ingame);
			//通常状態の画像に
			headUpWaitTime	= 0.0f;
			rightImage.sprite = data.normalCharacter;
			leftImage.sprite = data.normalCharacter;

			successEffect.SetActive(false);
			failedEffect.SetActive(false);
			successHeart.SetActive(false);
			successHeartGauge.SetActive(false);
			// Tutorial step 3 opens on the first event close after step 2 was shown.
			if(tutorialCount == 3) {
				tutorialDialog.setSprite(tutorialCount);
				tutorialObject.SetActive(true);
				Singleton<StateController>.Instance.SetIsTutorial(true);
				tutorialCount++;
			}
			//ハートゲージを消しておく
			failedHeartGauge[1].SetActive(false);
		}
	}


	//ゲームタイプセット
	public void SetGameType(Data.GameType gameType)
	{
		// Must be set before StartGame runs, since StartGame reads it for sprites, BGM, offsets
		// and the stage.
		this.gameType = gameType;
	}

	//ランクセット
	public void SetRank() {
		// Fewer touches give a better rank. The thresholds are checked in ascending order, e.g.
		// with an S limit of 10, 8 touches give S.
		if (touchCount <= data.characterData.sRankCount) {
			// touchCount is compared against ascending limits, so each limit must not be smaller
			// than the one before it.
			rank = Data.RankData.S;
		} else if (touchCount <= data.characterData.aRankCount) {
			rank = Data.RankData.A;
		} else if (touchCount <= data.characterData.bRankCount) {
			rank = Data.RankData.B;
		} else if (touchCount <= data.characterData.cRankCount) {
			rank = Data.RankData.C;
		} else {
			rank = Data.RankData.D;
		}
		Debug.Log (rank);
	}

	//ゲームランクゲット
	public Data.RankData GetRank()
	{
		// The rank of the current run; showResult uses it as the index into data.friendlyPoint.
		return rank;
	}

	//ゲームスタート
	public void StartGame(){

		//開始フラグを折る
		data.LoadCharacterSprite((int)gameType);
		selectBackground.sprite = null;
		rightImage.sprite = data.normalCharacter;
		leftImage.sprite = data.normalCharacter;
		charaBack.GetComponent<Image>().sprite = data.normalCharacter;
		characterImage[0].sprite = data.normalCharacter;
		timeoverCharacter.sprite = data.failedOdorokiCharacter;
		leftcharacterScript.isLeft = true;
		rightcharacterScript.isLeft = false;
		// ActivePause(false) below sets the same value again.
		heartScript.isTimeover = true;
		//シーンをSingletonで管理してるのでとりあえず追加
		Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Ingame);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Result);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ending);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Title);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Select);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Album);
		scene 					= SceneController.GameScene.Ingame;
		eventScreen.SetActive(false);
		setCharacter();
		isEvent 				= false;
		isGameOver 				= false;
		isGameClear 			= false;
		// touchCount resets before SetRank below, so the run starts at the best rank its limits
		// allow.
		touchCount 				= 0;
		comboScript.setValue(0);
		comboObject.SetActive (false);
		isLastSuccess 			= false;
		pauseScreen.SetActive(false);
		waitTime 				= 0.0f;
		HideGameover();
		SetRank ();
		startObject.SetActive(true);
		isStarted				= false;
		combo					= 0;
		ActivePause(false);
		isHeadUp 				= false;
		isTimeover				= false;

		// tutorialCount marks the tutorial step: 0 means the tutorial is finished, and steps 1-7
		// advance across StartGame, setEvent, Update, closeEvent and showResult.
		if (!data.tutorialData[(int)Data.TutorialType.tutorial]) {
			// The tutorial runs when the tutorial entry of data.tutorialData is false and starts
			// at step 1; the step-1 dialog opens near the end of this method.
			tutorialCount = 1;
		} else 
		{
			tutorialCount = 0;
		}
		TimeOverEvent.SetActive(false);
		pauseButton.SetActive(true);
		Singleton<EventChat>.Instance.LoadCharacterData((int)gameType);
		//opneMotoko = 0
		//open = 1
		//opened = 2

		ingameAnimation.Play("wait");
		// The heart is reset, then its maximum is set before its starting value.
		heartScript.InitHeart();
		heartScript.SetMaxHeart(data.characterData.maxHeart);
		heartScript.SetHeart(data.characterData.firstHeart);
		Debug.Log("最大ハート" + data.characterData.maxHeart);
		Debug.Log("初期ハート" + data.characterData.firstHeart);
		heartScript.setHeartGuage();
		Debug.Log("gametype : " + gameType);
		// BGM by gameType: 0-2 play track 1, 3-5 track 2, and 6 and up track 3; showResult uses
		// the same mapping.
		if((int)gameType <= 2) {
			Singleton<SoundPlayer>.Instance.PlayBGM(1);
		} else if((int)gameType <= 5) {
			Singleton<SoundPlayer>.Instance.PlayBGM(2);
		} else {
			Singleton<SoundPlayer>.Instance.PlayBGM(3);
		}
		
		// The vertical offset depends on the character (gameType % 3): remainder 1 gives
		// -eventCharacterYValue - 20 (-120 by default), remainder 2 gives +eventCharacterYValue +
		// 80 (180), and remainder 0 gives 0.
		float yValue = 0.0f;
		// e.g. with the default 100, remainder 1 gives -120 and remainder 2 gives 180.
		if ((int)gameType % 3 == 1) 
		{
			yValue = -eventCharacterYValue - 20;
		} 
		else if ((int)gameType % 3 == 2) 
		{
			yValue = eventCharacterYValue + 80;
		}
		// Positions are set from the base values captured in ReturnTitle, not from the current
		// ones, so repeated games do not add up offsets.
		for (int i = 0; i < 4; i++) 
		{
			// Base position plus offset; the x value is kept.
			eventCharacterRect[i].anchoredPosition = new Vector3(eventCharacterRectData[i, 0], eventCharacterRectData[i, 1] + yValue);
		}
		eventBackgroundTransform.anchoredPosition = new Vector3(eventBackgroundTransformData[0], eventBackgroundTransformData[1] + yValue);
		for (int i = 0; i < 2; i++) {
			// Stage by gameType: below 3 uses set a, below 6 set b, else set c for backgrounds,
			// the time-over background and both arm images.
			if((int)gameType < 3) {
				backgroundImage[i].sprite = data.LoadSprite("GraphicData/d_stage/st_00_bg_a");
				timeoverBackGround.sprite = data.LoadSprite("GraphicData/d_stage/st_00_bg_a");
				arm.sprite = Resources.Load<Sprite>("GraphicData/f_character/cha_pla_hand_000");
				backarm.sprite = Resources.Load<Sprite>("GraphicData/f_character/cha_pla_hand_000");
			} else if((int)gameType < 6) {
				backgroundImage[i].sprite = data.LoadSprite("GraphicData/d_stage/st_00_bg_b");
				timeoverBackGround.sprite = data.LoadSprite("GraphicData/d_stage/st_00_bg_b");
				arm.sprite = Resources.Load<Sprite>("GraphicData/f_character/cha_pla_hand_001");
				backarm.sprite = Resources.Load<Sprite>("GraphicData/f_character/cha_pla_hand_001");
			} else {
				backgroundImage[i].sprite = data.LoadSprite("GraphicData/d_stage/st_00_bg_c");
				timeoverBackGround.sprite = data.LoadSprite("GraphicData/d_stage/st_00_bg_c");
				arm.sprite = Resources.Load<Sprite>("GraphicData/f_character/cha_pla_hand_002");
				backarm.sprite = Resources.Load<Sprite>("GraphicData/f_character/cha_pla_hand_002");
			}
		}
		// Forces a collection after the sprite swaps, before play begins.
		System.GC.Collect();
		//チュートリアル用
		if (tutorialCount == 1) {
			// Step 1 opens the first tutorial dialog and moves to step 2, which setEvent shows on
			// the first touch.
			tutorialDialog.setSprite(tutorialCount);
			tutorialObject.SetActive(true);
			Singleton<StateController>.Instance.SetIsTutorial(true);
			tutorialCount++;
			Debug.Log ("tutorial");
		}
		Debug.Log("startgame");
		// The start animation plays while Update counts waitTime up to data.startWaittime.
		ingameAnimation.Play("Start");
		gameoverObject.SetActive(false);
		gameoverEffectObject.SetActive(false);
		failedHeart.SetActive(false);
		for(int i = 0; i < 2;i++) {
			failedHeartGauge[i].SetActive(false);
		}
		// Resets the face timer so the first surprised face waits a full headUpMin.
		headUpWaitTime = 0.0f;
	}

	//フェード演出 trueで黒フェード、falseで白フェード
	public void ChangeScreen(SceneController.GameScene nextScene, bool isBlack)
	{
		// Requests are ignored from the first one until its fade reaches "out_wait".
		if (!isChangeScreen) 
		{
			//黒フェードかどうか
			isFadeBlack = isBlack;
			// Only the chosen fade object is activated; Update polls the matching animator.
			if(isFadeBlack) {
				fadeObject.SetActive(true);
			} else {
				whiteFadeObject.SetActive(true);
			}
			isFade = true;
			isChangeScreen = true;
			// Stored last and read when the fade-out reaches out_wait.
			this.nextScene = nextScene;
		}
	}

	/// <summary>
	/// Entered after the fade, from the result screen or elsewhere; it rebuilds the select screen
	/// and replays any unlocks saved by showResult.
	/// </summary>
	public void SelectCharacter(){
		Debug.Log("selectCharacter");
		// Clearing isStarted stops the in-game loop in Update while this screen is shown.
		isStarted = false;
		heartScript.SetTimeover(false);

		// Starts loading the interstitial here so it can be ready when showResult calls Show.
		NendUnityPlugin.AD.NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");

		Debug.Log("selectcharacter設定");
		// Only the select background gets BackGroundImage; the others are nulled so one background
		// sprite is set at a time.
		selectBackground.sprite = BackGroundImage;
		resultBackground.sprite = null;
		titleBackground.sprite = null;
		albumBackground[0].sprite = null;
		albumBackground[1].sprite = null;

		// The int Range excludes its upper bound, so every index of adIconSprites can be chosen.
		int adIndex = UnityEngine.Random.Range(0, adIconSprites.Length);
		adIconImage.sprite = adIconSprites[adIndex];
		// Reloads saved data so ranks, clear data and album flags written on the result screen are
		// current.
		data.loadData();

		nendAdBanner.Show();
		//シーンをSingletonで管理してるのでとりあえず追加
		Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Select);
		Singleton<SoundPlayer>.Instance.PlayBGM(0);
		// Reads back the card flag saved by showResult; -1 when none is pending.
		openCharacterFlag			= PlayerPrefs.GetInt("openCharacterFlag", -1);
		isalbum 					= false;
		scene 						= SceneController.GameScene.Select;
		ActivePause(false);
		motokoBlack.transform.FindChild("out_character").gameObject.SetActive(false);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Result);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ingame);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ending);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Title);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Album);
		SetNewIcon();
		titleImage.sprite = null;
		Debug.Log("ランク画像設定");
		// Saved ranks 0-4 map to S-D; any other value shows voidGraphic.
		for (int i = 0; i < 9; i++) {
			// Ranks come from nine saved slots, one per selectable entry.
			switch(data.GetRank(i)) {
			case 0:
				Singleton<SceneController>.Instance.selectCharacter[i].sprite = Resources.Load<Sprite>("GraphicData/e_result/ma_02_ran00_S");
				break;
			case 1:
				Singleton<SceneController>.Instance.selectCharacter[i].sprite = Resources.Load<Sprite>("GraphicData/e_result/ma_02_ran01_A");
				break;
			case 2:
				Singleton<SceneController>.Instance.selectCharacter[i].sprite = Resources.Load<Sprite>("GraphicData/e_result/ma_02_ran02_B");
				break;
			case 3:
				Singleton<SceneController>.Instance.selectCharacter[i].sprite = Resources.Load<Sprite>("GraphicData/e_result/ma_02_ran03_C");
				break;
			case 4:
				Singleton<SceneController>.Instance.selectCharacter[i].sprite = Resources.Load<Sprite>("GraphicData/e_result/ma_02_ran04_D");
				break;
			default:
				Singleton<SceneController>.Instance.selectCharacter[i].sprite = data.voidGraphic;
				break;
			}
		}
		//モトコ演出
		//まだモトコをクリアしていないなら
		for (int i = 0; i < 9; i++) {
			// The loop stops at the first non-zero clearData entry, so the motoko key is handled
			// only when all nine entries are 0.
			if (data.clearData[i] == 0) {
				if (i == 8)
				{
					//モトコを解放してなかったら
					if (PlayerPrefs.GetInt("openMotoko", 0) == 1) {
						// openMotoko 1 starts the unlock timer with isalbum false; Update then
						// opens the motoko dialog.
						motokoAnimation.Play("keyOpen");
						isopen = true;
						isalbum = false;
						eventPanel.SetActive(true);
						openTime = 0.0f;
						motokoKey.SetActive(true);
						Singleton<SoundPlayer>.Instance.PlaySE(11);
						Singleton<StateController>.Instance.ChangeState(StateController.GameState.IngameEvent);
						googleAnalytics.LogEvent("Character", "Unlock", "Motoko Profile", 1);
						
					} else if (PlayerPrefs.GetInt("openMotoko", 0) == 2) {
						motokoKey.SetActive(false);
					} else {
						motokoKey.SetActive(true);
					}
				}
			} else {
				break;

			}
		}
		// isShowAlbumAnim == 1 means the album unlock animation was already played, so only
		// pending ending dialogs appear. Otherwise the unlock runs now and the pending flags 3-5
		// are cleared.
		if (data.showAlbumData[0] || data.showAlbumData[1] || data.showAlbumData[2]) {
			// Any of the first three album flags means at least one ending is unlocked.
			if(data.isShowAlbumAnim == 1) {
				// A pending unlock takes priority here, so the album dialog is not opened on the
				// same visit.
				if(PlayerPrefs.GetInt("openMotoko", 0) != 1) {
					OpenAlbumDialog();
				}
				transform.FindChild("scene/select/album").GetComponent<Animator>().Play("album_key_open");
			} else {
				eventPanel.SetActive(true);
				// Starting the timer with isalbum true leads Update to the album branch, which
				// opens albumDialog1 and saves that the animation was shown.
				isalbum 				= true;
				isopen					= true;
				openTime 				= 0.0f;
				transform.FindChild("scene/select/album").GetComponent<Animator>().Play("openAlbum");
				Singleton<StateController>.Instance.ChangeState(StateController.GameState.IngameEvent);
				// Pending ending dialogs are cleared here because the album dialog shown after the
				// animation covers them.
				data.saveShowAlbum(3, false);
				data.saveShowAlbum(4, false);
				data.saveShowAlbum(5, false);
			}
		} else {
			transform.FindChild("scene/select/album").GetComponent<Animator>().Play("album_key_wait");
		}
		// Keys for unlocked characters are handled by OpenCharacter.
		openCharacter.OpenKeyObject();
		//チュートリアル用
		if(!data.tutorialData[(int)Data.TutorialType.tutorial]) {
			// The select screen shows tutorial dialog 0 until the tutorial is saved as done.
			tutorialDialog.setSprite(0);
			tutorialObject.SetActive(true);
			Singleton<StateController>.Instance.SetIsTutorial(true);
		}
		endingTextBox.SetActive(true);
		//新キャラのカードの演出を表示
		if(openCharacterFlag != -1 && openCharacterFlag <= 5) {
			isopen = true;
			isalbum = false;
			eventPanel.SetActive(true);		
			openTime = 0.0f;
		}
	}
	/// <summary>
	/// showAlbumData[3..5] mark endings that still need a dialog, one per character. All three are
	/// cleared at the end, so each dialog shows once.
	/// </summary>
	public void OpenAlbumDialog() {
		// The last played gameType chooses which sprite and new icon are set, so a flag for
		// another character opens the dialog without them.
		int gameType = PlayerPrefs.GetInt("gameType", 0);
		if(data.showAlbumData[3]) {
			if(gameType == 0 || gameType == 3 || gameType == 6) {
				albumDialog2.GetComponent<DialogGraphic>().setSprite(0);
				data.saveNew(9, true);
				SetNewIcon();
			}
			Singleton<SoundPlayer>.Instance.PlaySE(7);
			albumDialog2.SetActive(true);
			motokoBlack.showObject();
			Singleton<StateController>.Instance.ChangeState(StateController.GameState.OpenAlbumDialog);
		}
		if(data.showAlbumData[4]) {
			if(gameType == 1 || gameType == 4 || gameType == 7) {
				albumDialog2.GetComponent<DialogGraphic>().setSprite(1);
				data.saveNew(9, true);
				SetNewIcon();
			}
			Singleton<SoundPlayer>.Instance.PlaySE(7);
			albumDialog2.SetActive(true);
			motokoBlack.showObject();
			Singleton<StateController>.Instance.ChangeState(StateController.GameState.OpenAlbumDialog);

		}
		if(data.showAlbumData[5]) {
			if(gameType == 2 || gameType == 5 || gameType == 8) {
				albumDialog2.GetComponent<DialogGraphic>().setSprite(2);
				data.saveNew(9, true);
				SetNewIcon();
			}
			Singleton<SoundPlayer>.Instance.PlaySE(7);
			albumDialog2.SetActive(true);
			motokoBlack.showObject();
			Singleton<StateController>.Instance.ChangeState(StateController.GameState.OpenAlbumDialog);
		}
		data.saveShowAlbum(3, false);
		data.saveShowAlbum(4, false);
		data.saveShowAlbum(5, false);

	}

	public void SetNewIcon() {
		// Copies each of the 11 newData flags to its icon.
		for(int i = 0; i < 11; i++) {
			if(data.newData[i]) {
				newIcon[i].SetActive(true);
			} else {
				newIcon[i].SetActive(false);
			}
		}
	}

	public void GameOver() {
		// Only queues the game-over text and flag; closeEvent shows the game-over screen once the
		// event is closed.
		Singleton<EventChat>.Instance.setText(Data.EventType.gameover);
		ActivePause (false);
		isGameOver = true;

	}

	/// <summary>
	/// Like GameOver, it sets the text and flag that closeEvent reads.
	/// </summary>
	public void GameClear() 
	{
		Singleton<EventChat>.Instance.setText(Data.EventType.clear);
		ActivePause (false);
		isGameClear = true;
	}

	public void showResult() 
	{
		//リザルト取得
		numSprite					= transform.FindChild("scene/result/count").GetComponent<NumSprite>();
		rankImage					= transform.FindChild("scene/result/ranktitle/rank").GetComponent<Image>();
		//リザルト背景
		resultBackground.sprite = BackGroundImage;
		// Shows the interstitial loaded in SelectCharacter; its load result sets
		// isLoadedInterstitial.
		NendUnityPlugin.AD.NendAdInterstitial.Instance.Show();
		isGameClear 				= false;
		scene 						= SceneController.GameScene.Result;

		// Saved so that the album dialogs, opened on a later visit to the select screen, know
		// which character was played last.
		PlayerPrefs.SetInt("gameType", (int)gameType);
		// The tutorial run always ends with rank B and marks the tutorial as done.
		if(tutorialCount == 7) {
			// Step 7 is the last tutorial step; tutorialCount returns to 0, which is also the
			// value StartGame uses when the tutorial is done.
			tutorialDialog.setSprite(6);
			tutorialObject.SetActive(true);
			Singleton<StateController>.Instance.SetIsTutorial(true);
			data.saveTutorial(Data.TutorialType.tutorial);
			tutorialCount = 0;
			rank = Data.RankData.B;
			googleAnalytics.LogEvent("Tutorial", "Play", "First Stage", 0);
		}
		// Any rank value outside S-D shows voidGraphic.
		switch (rank) {
		case Data.RankData.S:
			rankImage.sprite			= Resources.Load<Sprite>("GraphicData/e_result/re_02_ran00_S");
			break;
		case Data.RankData.A:
			rankImage.sprite			= Resources.Load<Sprite>("GraphicData/e_result/re_02_ran01_A");
			break;
		case Data.RankData.B:
			rankImage.sprite			= Resources.Load<Sprite>("GraphicData/e_result/re_02_ran02_B");
			break;
		case Data.RankData.C:
			rankImage.sprite			= Resources.Load<Sprite>("GraphicData/e_result/re_02_ran03_C");
			break;
		case Data.RankData.D:
			rankImage.sprite			= Resources.Load<Sprite>("GraphicData/e_result/re_02_ran04_D");
			break;
		default:
			rankImage.sprite			= data.voidGraphic;
			break;
		}
		// Same BGM mapping as StartGame, so the stage music continues on the result screen.
		if((int)gameType <= 2) {
			Singleton<SoundPlayer>.Instance.PlayBGM(1);
		} else if((int)gameType <= 5) {
			Singleton<SoundPlayer>.Instance.PlayBGM(2);
		} else {
			Singleton<SoundPlayer>.Instance.PlayBGM(3);
		}

		resultCharacterObject.GetComponent<Image>().sprite	= data.sekimenCharacter;
		// The rank is saved before the friendship update below.
		data.saveData(gameType, (int)rank);
		numSprite.setValue(touchCount);
		Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Result);
		gameclearObject.SetActive(false);
		ActivePause (false);
		// SetCountStop is turned on only for friendship level 2, and isUpGauge is cleared only at
		// level 3.
		resultGauge.SetCountStop(false);
		isUpGauge = true;
		// All three groups run the same steps: set up the gauge, save points, check for an unlock
		// and choose the next button. They differ in friendship index (0, 1, 2), PlayerPrefs key
		// and card flags.
		switch (gameType) {
		case Data.GameType.chara1:
		case Data.GameType.chara4:
		case Data.GameType.chara7:
			resultEnding.GetComponent<Image>().sprite = data.endingButtonGraphic[0];
			// The gauge graphic follows the level before this run's points are saved.
			resultGauge.SetGraphic(0, data.friendlyLevel[0]);
			// friendlyLevel runs from 0 to 3; at 3 the gauge is shown as full and cannot rise
			// (isUpGauge false).
			if(data.friendlyLevel[0] <= 2) {
				// For level 0-2 the gauge length is that level's threshold; level 3 uses the last
				// threshold before being set to 1 below.
				resultGauge.SetSize(0, data.friendlyUpPoint[0, data.friendlyLevel[0]]);
			} else {
				resultGauge.SetSize(0, data.friendlyUpPoint[0, 2]);
			}
			switch(data.friendlyLevel[0]) {
			case 0:
				resultGauge.SetValue(data.friendly[0]);
				// At level 0 the gauge shows the raw friendship value and animates by this rank's
				// points.
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[0, 1]);
				break;
			case 1:
				// The gauge shows progress within the current level, e.g. level 1 with 130
				// friendship and a first threshold of 100 shows 30.
				resultGauge.SetValue(data.friendly[0] - data.friendlyUpPoint[0, 0]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[0, 2]);
				break;
			case 2:
				resultGauge.SetCountStop(true);
				// At level 2 the first two thresholds are subtracted, and SetCountStop holds the
				// count.
				resultGauge.SetValue(data.friendly[0] - data.friendlyUpPoint[0, 0] - data.friendlyUpPoint[0, 1]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[0, 2]);
				break;
			case 3:
				// At level 3 the gauge is a full 1-of-1 bar and stays still.
				resultGauge.SetSize(0, 1);
				resultGauge.SetValue(1);
				isUpGauge = false;
				break;
			}
			// If no interstitial is loaded, the gauge starts at once; otherwise it waits for an ad
			// click or for StartGauge.
			if(data.friendlyLevel[0] <= 2 && !isLoadedInterstitial) {
				// Starts the gauge now because no ad will arrive to start it.
				resultGauge.SetAnimation(true);
			}
			// Points are saved after the gauge is set up, so the gauge animates from the old value
			// toward the new one.
			data.SaveFriendly(0, data.friendlyPoint[(int)GetRank()]);
			// Called after the points are saved, so the level checks below read the updated
			// friendship level.
			data.SetFriendly();

			// The level stored from the previous result makes each unlock fire only once, on the
			// run that first reaches the level.
			int oldLevel = PlayerPrefs.GetInt("oldKamiLevel", 0);
			if(data.friendlyLevel[0] <= 2) {
				// e.g. an old level of 0 and a new level of 1 set flag 0 for the first card; the
				// same level on a later run sets -1.
				if(oldLevel < data.friendlyLevel[0]) {
					switch(data.friendlyLevel[0]) {
					case 1:
						openCharacterFlag = 0;
						googleAnalytics.LogEvent("Character", "Unlock", "kanbara Private", 11);
						break;
					case 2:
						openCharacterFlag = 3;
						googleAnalytics.LogEvent("Character", "Unlock", "kanbara Swimsuit", 12);
						break;
					}
				} else {
					openCharacterFlag = -1;
				}
			}
			// With the ending unlocked, the ending button replaces the next button.
			if(data.showAlbumData[0]) {
				resultNext.SetActive(false);
				resultEnding.SetActive(true);
			} else {
				resultNext.SetActive(true);
				resultEnding.SetActive(false);
			}
			// The new level is stored, so the next result compares against it.
			PlayerPrefs.SetInt("oldKamiLevel", data.friendlyLevel[0]);
			break;
		case Data.GameType.chara2:
		case Data.GameType.chara5:
		case Data.GameType.chara8:
			// Same steps as the first group, using friendship index 1, the oldKawaLevel key and
			// card flags 1 and 4.
			resultEnding.GetComponent<Image>().sprite = data.endingButtonGraphic[1];
			resultGauge.SetGraphic(1, data.friendlyLevel[1]);
			if(data.friendlyLevel[1] <= 2) {
				resultGauge.SetSize(0, data.friendlyUpPoint[1, data.friendlyLevel[1]]);
			} else {
				resultGauge.SetSize(0, data.friendlyUpPoint[1, 2]);
			}
			switch(data.friendlyLevel[1]) {
			case 0:
				resultGauge.SetValue(data.friendly[1]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[1, 1]);
				break;
			case 1:
				resultGauge.SetValue(data.friendly[1] - data.friendlyUpPoint[1, 0]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[1, 2]);
				break;
			case 2:
				resultGauge.SetCountStop(true);
				resultGauge.SetValue(data.friendly[1] - data.friendlyUpPoint[1, 0] - data.friendlyUpPoint[1, 1]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[1, 2]);
				break;
			case 3:
				resultGauge.SetSize(0, 1);
				resultGauge.SetValue(1);
				isUpGauge = false;
				break;
			}
			if(data.friendlyLevel[1] <= 2 && !isLoadedInterstitial) {
				resultGauge.SetAnimation(true);
			}
			data.SaveFriendly(1, data.friendlyPoint[(int)GetRank()]);
			data.SetFriendly();

			oldLevel = PlayerPrefs.GetInt("oldKawaLevel", 0);
			if(data.friendlyLevel[1] <= 2) {
				if(oldLevel < data.friendlyLevel[1]) {
					switch(data.friendlyLevel[1]) {
					case 1:
						openCharacterFlag = 1;
						googleAnalytics.LogEvent("Character", "Unlock", "Kawase Private", 21);
						break;
					case 2:
						openCharacterFlag = 4;
						googleAnalytics.LogEvent("Character", "Unlock", "Kawase Swimsuit", 22);
						break;
					}
				} else {
					openCharacterFlag = -1;
				}
			}
			if(data.showAlbumData[1]) {
				resultNext.SetActive(false);
				resultEnding.SetActive(true);
			} else {
				resultNext.SetActive(true);
				resultEnding.SetActive(false);
			}
			PlayerPrefs.SetInt("oldKawaLevel", data.friendlyLevel[1]);
			break;
		case Data.GameType.chara3:
		case Data.GameType.chara6:
		case Data.GameType.chara9:
			// Same steps as the first group, using friendship index 2, the oldKuruLevel key and
			// card flags 2 and 5.
			resultEnding.GetComponent<Image>().sprite = data.endingButtonGraphic[2];
			resultGauge.SetGraphic(2, data.friendlyLevel[2]);
			if(data.friendlyLevel[2] <= 2) {
				resultGauge.SetSize(0, data.friendlyUpPoint[2, data.friendlyLevel[2]]);
			} else {
				resultGauge.SetSize(0, data.friendlyUpPoint[2, 2]);
			}
			switch(data.friendlyLevel[2]) {
			case 0:
				resultGauge.SetValue(data.friendly[2]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[2, 1]);
				break;
			case 1:
				resultGauge.SetValue(data.friendly[2] - data.friendlyUpPoint[2, 0]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[2, 2]);
				break;
			case 2:
				resultGauge.SetCountStop(true);
				resultGauge.SetValue(data.friendly[2] - data.friendlyUpPoint[2, 0] - data.friendlyUpPoint[2, 1]);
				resultGauge.SetAnimation(false, data.friendlyPoint[(int)GetRank()], data.friendlyUpPoint[2, 2]);
				break;
			case 3:
				resultGauge.SetSize(0, 1);
				resultGauge.SetValue(1);
				isUpGauge = false;
				break;
			}
			if(data.friendlyLevel[2] <= 2 && !isLoadedInterstitial) {
				resultGauge.SetAnimation(true);
			}
			data.SaveFriendly(2, data.friendlyPoint[(int)GetRank()]);
			data.SetFriendly();

			oldLevel = PlayerPrefs.GetInt("oldKuruLevel", 0);
			if(data.friendlyLevel[2] <= 2) {
				if(oldLevel < data.friendlyLevel[2]) {
					switch(data.friendlyLevel[2]) {
					case 1:
						openCharacterFlag = 2;
						googleAnalytics.LogEvent("Character", "Unlock", "Kurusu Private", 31);
						break;
					case 2:
						openCharacterFlag = 5;
						googleAnalytics.LogEvent("Character", "Unlock", "Kurusu Swimsuit", 32);
						break;
					}
				} else {
					openCharacterFlag = -1;
				}
			}
			PlayerPrefs.SetInt("oldKuruLevel", data.friendlyLevel[2]);
			if(data.showAlbumData[2]) {
				resultNext.SetActive(false);
				resultEnding.SetActive(true);
			} else {
				resultNext.SetActive(true);
				resultEnding.SetActive(false);
			}
			break;
		}
		// Saved so that SelectCharacter reads it back and shows the new card after leaving the
		// result screen.
		PlayerPrefs.SetInt("openCharacterFlag", openCharacterFlag);
		// openMotoko moves from 0 to 1 only when all nine clearData entries are 0, by the same
		// early-exit loop as in SelectCharacter.
		if(PlayerPrefs.GetInt("openMotoko", 0) == 0) {
			for(int i = 0; i < 9; i++) {
				if(data.clearData[i] == 0) {
					if(i == 8) {
						PlayerPrefs.SetInt("openMotoko", 1);
					}
				} else {
					break;
				}
			}
		}
		//フレンドリーゲージがMaxだったらAlbumflagを折り、AlbumAnimをした
		//SelectCharacterのアニメーションを呼ぶ
		for(int i  = 0; i < 3; i++) {
			// For each character at level 3, the pending dialog flag (i + 3) is set only if the
			// ending flag i was not yet set, so each ending queues its dialog once; flag i is then
			// set.
			if(data.friendlyLevel[i] >= 3) {
				//アルバムあけオープン用フラグ
				isOpenAlbum		= true;
				if(!Singleton<Data>.Instance.showAlbumData[i]) {
					Singleton<Data>.Instance.saveShowAlbum(i + 3, true);
				}
				Singleton<Data>.Instance.saveShowAlbum(i, true);
			}
		}
	}

	//ポーズするかどうかの処理
	public void ActivePause(bool isActive) {
		// heartScript.isTimeover is false while paused and true otherwise, so it tracks the pause
		// screen.
		if(isActive) {
			pauseScreen.SetActive(true);
			Singleton<StateController>.Instance.ChangeState(StateController.GameState.IngamePause);
			isPause = true;
			heartScript.isTimeover = false;
		} else {
			pauseScreen.SetActive(false);
			isPause = false;
			heartScript.isTimeover = true;
		}
	}

	//ステージのエンディング演出
	public void showEnding()
	{
		// Ending uses its own BGM and hides the banner.
		Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Ending);
		Singleton<SoundPlayer>.Instance.PlayBGM(4);
		nendAdBanner.Hide();
		// Maps the three gameType groups to friendship index 0, 1 or 2; -1 remains only if
		// gameType matches none of them.
		int friendlysNumber			= -1;
		switch(gameType) {
		case Data.GameType.chara1:
		case Data.GameType.chara4:
		case Data.GameType.chara7:
			friendlysNumber 		= 0;
			break;
		case Data.GameType.chara2:
		case Data.GameType.chara5:
		case Data.GameType.chara8:
			friendlysNumber 		= 1;
			break;
		case Data.GameType.chara3:
		case Data.GameType.chara6:
		case Data.GameType.chara9:
			friendlysNumber 		= 2;
			break;
		}
		// The ending data is chosen by the same friendship index.
		endingText.LoadEndingData(friendlysNumber);
		//フレンドリーゲージの設定
		//保存も行う
		if(data.friendlyLevel[friendlysNumber] > 2 && friendlysNumber != -1) {
			// Above level 2 the saved value is set to the sum of all three thresholds, e.g. 100 +
			// 200 + 300 = 600.
			data.SaveFriendlyValue(friendlysNumber, data.friendlyUpPoint[friendlysNumber, 0] + data.friendlyUpPoint[friendlysNumber, 1] + data.friendlyUpPoint[friendlysNumber, 2]);
		}
		ActivePause(false);

	}
	
	//アルバム表示
	public void ShowAlbum()
	{
		// Setting isalbum here keeps the album state while the album is open.
		isalbum = true;
		//アルバム背景
		albumBackground[0].sprite = albumBackgroundImage;
		albumBackground[1].sprite = albumBackgroundImage;
		selectBackground.sprite = null;
		scene = SceneController.GameScene.Album;
		Singleton<SoundPlayer>.Instance.PlayBGM(4);
		// albumPicture is assigned in ReturnTitle, so the title must be entered once before this
		// runs.
		albumPicture.ShowObject();
		endingTextBox.SetActive(false);
		Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Album);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Result);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ingame);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ending);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Title);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Select);
	}
	
	//渡されたアルバム写真で表示を変えている
	public void SetAlbum(Sprite sprite)
	{
		// Called from outside with the chosen picture; it changes the state to AlbumEnding and
		// hides the banner.
		albumImage.sprite 		= sprite;
		Singleton<StateController>.Instance.ChangeState(StateController.GameState.AlbumEnding);
		nendAdBanner.Hide();
	}

	//ゲームオーバー表示
	public void ShowGameover(bool isWindow)
	{
		// Both paths stop the character animation and hide the pause button.
		charaAnim.Play("wait");
		ActivePause(false);
		pauseButton.SetActive(false);
		//ウィンドウを非表示状態にしている
		if (isWindow) 
		{
			// isWindow true comes from closeEvent after an event; false shows the time-over event,
			// whose end Update detects.
			Singleton<EventChat>.Instance.CloseWindow();
			ingameAnimation.Play ("gameover");
		} 
		else 
		{

			TimeOverEvent.SetActive(true);
			comboObject.SetActive (false);
		}
	}
	//ゲームオーバー非表示
	public void HideGameover() 
	{
		// Called by StartGame to clear the previous run's game-over display.
		charaAnim.Play("wait");
		gameoverObject.SetActive(false);
	}
	//ゲームクリア表示
	public void ShowClear()
	{
		// Called from closeEvent; Update watches for wait_clear and then fades to Result.
		gameclearObject.SetActive(true);
		Singleton<EventChat>.Instance.CloseWindow();
		
	}
	//ゲームクリア非表示
	public void HideClear()
	{
		// Hides the clear display.
		gameclearObject.SetActive(false);
	}

	public void ReturnTitle() {
		// Entered from the title fade; besides setting the title scene, it looks up the in-game
		// objects and base positions that StartGame and setEvent need.
		Singleton<SoundPlayer>.Instance.PlayBGM(0);
		nendAdBanner.Show();
		titleBackground.sprite = BackGroundImage;
		//Object取得
		eventScreen 				= transform.FindChild("scene/Ingame/event").gameObject;
		startObject					= transform.FindChild("scene/Ingame/start").gameObject;
		charaAnim					= transform.FindChild("scene/Ingame/character").GetComponent<Animator>();
		eventAnim					= transform.FindChild("scene/Ingame/event").GetComponent<Animator>();
		pauseButton					= transform.FindChild("scene/Ingame/headder/pausebutton").gameObject;
		gameoverObject				= transform.FindChild("scene/Ingame/gameover").gameObject;
		gameclearObject				= transform.FindChild("scene/Ingame/clear").gameObject;
		leftcharacterScript			= transform.FindChild("scene/Ingame/character/left/Button").GetComponent<CharacterTouch>();
		rightcharacterScript		= transform.FindChild("scene/Ingame/character/right/Button").GetComponent<CharacterTouch>();
		comboObject					= transform.FindChild("scene/Ingame/headder/combo").gameObject;
		comboScript					= comboObject.GetComponent<NumSprite>();
		albumPicture 				= transform.FindChild ("scene/album").GetComponent<ShowAlbumPicture>();
		albumImage 					= transform.FindChild ("scene/album/picture").GetComponent<Image>();
		albumDialog1				= transform.FindChild ("scene/openAlbumDialog").gameObject;
		albumDialog2				= transform.FindChild ("scene/openAlbumCharacterDialog2").gameObject;
		characterImage[0]			= transform.FindChild("scene/Ingame/event/character/chara").GetComponent<Image>();
		characterImage[1]			= transform.FindChild("scene/Ingame/event/character/odoroki").GetComponent<Image>();
		characterImage[2]			= transform.FindChild("scene/Ingame/event/character/sekimen").GetComponent<Image>();
		successEffect				= transform.FindChild("scene/Ingame/event/successEffect").gameObject;
		failedEffect				= transform.FindChild("scene/Ingame/event/failedEffect").gameObject;
		ingameAnimation				= transform.FindChild("scene/Ingame").GetComponent<Animator>();
		gameoverEffectObject		= transform.FindChild("scene/Ingame/gameoverEffect").gameObject;
		comboAnim 					= comboObject.GetComponent<Animator>();
		successHeartAnimator		= successEffect.GetComponent<Animator>();
		successHeart				= transform.FindChild("scene/Ingame/headder/Slider/successHeart").gameObject;
		successHeartGauge			= transform.FindChild("scene/Ingame/headder/Slider/Fill Area/Fill/successGauge").gameObject;
		failedHeart					= transform.FindChild("scene/Ingame/headder/Slider/failedHeart").gameObject;
		failedHeartGauge[0]			= transform.FindChild("scene/Ingame/headder/Slider/Fill Area/Fill/failedGauge").gameObject;
		failedHeartGauge[1]			= transform.FindChild("scene/Ingame/headder/Slider/backgauge/failedGauge").gameObject;
		failedHeartAnimator			= failedHeart.GetComponent<Animator>();
		failedHeartGaugeAnimator	= failedHeartGauge[0].GetComponent<Animator>();
		eventBackgroundTransform	= transform.FindChild("scene/Ingame/event/background").GetComponent<RectTransform>();
		backgroundImage[0]			= transform.FindChild("scene/Ingame/back").GetComponent<Image>();
		backgroundImage[1]			= transform.FindChild("scene/Ingame/event/background").GetComponent<Image>();
		pauseScreen					= transform.FindChild("scene/Ingame/pause").gameObject;
		charaBack					= eventScreen.transform.FindChild("character/CharaBack").gameObject;
		eventCharacterRect[0] 		= transform.FindChild("scene/Ingame/event/character/chara").GetComponent<RectTransform>();
		eventCharacterRect[1] 		= transform.FindChild("scene/Ingame/event/character/odoroki").GetComponent<RectTransform>();
		eventCharacterRect[2] 		= transform.FindChild("scene/Ingame/event/character/sekimen").GetComponent<RectTransform>();
		eventCharacterRect[3] 		= transform.FindChild("scene/Ingame/event/character/CharaBack").GetComponent<RectTransform>();
		TimeOverEvent				= transform.FindChild("scene/Ingame/gameoverMotoko").gameObject;
		timeoverAnim				= TimeOverEvent.GetComponent<Animator>();
		// The time-over object starts hidden and is shown only by ShowGameover(false).
		TimeOverEvent.SetActive(false);
		//RectData取得
		for (int i = 0; i < 4; i++) 
		{
			// Base positions are read once here; StartGame adds its per-character offset to these
			// values.
			eventCharacterRectData[i, 0] = eventCharacterRect[i].anchoredPosition.x;
			eventCharacterRectData[i, 1] = eventCharacterRect[i].anchoredPosition.y;
		}
		// The event background base is captured like the character rects for StartGame's offset.
		eventBackgroundTransformData[0] 	= eventBackgroundTransform.anchoredPosition.x;
		eventBackgroundTransformData[1] 	= eventBackgroundTransform.anchoredPosition.y;
		//シーンをSingletonで管理してるのでとりあえず追加
		scene 								= SceneController.GameScene.Title;
		// Title is registered and every other scene, including Logo, is removed.
		Singleton<SceneController>.Instance.AddScene(SceneController.GameScene.Title);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Result);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ingame);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Select);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Ending);	
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Album);
		Singleton<SceneController>.Instance.DeleteScene(SceneController.GameScene.Logo);
		//ポーズ画面を落としておく
		ActivePause(false);
	}
	//リスタート
	public void RestartGame() 
	{
		// Reloads the Ingame scene, so this object's state starts over from Start.
		Application.LoadLevel("Ingame");
	}

	//ゲージスタート
	public void StartGauge() {
		// Starts the gauge when showResult left it waiting because an interstitial was loaded.
		resultGauge.SetAnimation(true);
	}

	//ゲームタイプのゲッター
	public Data.GameType getGameType() {
		// Returns the type set by SetGameType.
		return gameType;
	}
}
