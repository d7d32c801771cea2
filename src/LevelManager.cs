/*
 * Runs one level of a chain-drawing puzzle on a grid of squares. It builds the field from
 * GameControl's level data, then reads the pointer each frame to grow or shrink a chain of
 * same-colored items. On release it hands the chain to the FallingDown coroutine, which destroys
 * items, refills the field and repeats until nothing more can fall. The gameStatus setter is the
 * hub: assigning a GameState runs that state's work, and PrepareGame, InitLevel, CheckWinLose and
 * PreWinAnimationsCor move the level on by assigning further states. The board lives in
 * GameControl's squaresArray, indexed row * maxCols + col and read through GetSquare;
 * destroyAnyway holds the current chain, and DragBlocked keeps input out while a cascade or boost
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;


public class LevelManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Signature shared by all eight static state events below; handlers take no arguments.
    /// </summary>
    public delegate void GameStateEvents();
    /// <summary>
    /// Each event is raised by direct invocation with no null check, so at least one handler must
    /// be subscribed before the state that raises it is reached.
    /// </summary>
    public static event GameStateEvents OnMapState;
    public static event GameStateEvents OnEnterGame;
    public static event GameStateEvents OnLevelLoaded;
    public static event GameStateEvents OnMenuPlay;
    public static event GameStateEvents OnMenuComplete;
    public static event GameStateEvents OnStartPlay;
    public static event GameStateEvents OnWin;
    public static event GameStateEvents OnLose;

    /// <summary>
    /// Opens the dialog named Dialog_Help through Dialog_Manager; nothing here restarts the level.
    /// </summary>
    public void Call_Replay() {
        SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Help");
    }

    /// <summary>
    /// THIS and Instance both point at the same object and are assigned together in Awake; this
    /// class itself uses Instance for the pre-win coroutine and the limit-type test on release.
    /// </summary>
    public static LevelManager THIS;
    public static LevelManager Instance;
    /// <summary>
    /// Parents for the 20 pooled flowers and 20 pooled explosions made in Start, and for popup
    /// score labels.
    /// </summary>
    [SerializeField] private Transform tfFlower;
    [SerializeField] private Transform tfitemExpl;
    [SerializeField] private Transform tfCanvasScore;
    [SerializeField] private Transform GameField;
    public float squareWidth = 1.6f; //Width of Square
    public float squareHeight = 1.6f; //Height of Square
    /// <summary>
    /// Cleared at the start of every pass of the FallingDown loop.
    /// </summary>
    private List<List<Item>> combinedItems = new List<List<Item>>();
    /// <summary>
    /// The chain being drawn. Update appends items in drag order and pops the last one on
    /// backtrack, and FallingDown destroys and clears it. CheckIngredient and SetTypeByColor also
    /// add to it, which makes the cascade loop run another pass. Order matters: the last entry is
    /// the one that fires the gathered stripe effects.
    /// </summary>
    public List<Item> destroyAnyway = new List<Item>();
    /// <summary>
    /// scoreForCombo is paid per item for chains longer than three: with a chain of 5, each
    /// destroyed item gets PlusScore (5 - 3) * 10 = 20 at the default value.
    /// </summary>
    public int scoreForItem = 100;
    public int scoreForCombo = 10;
    public int scoreForBlock = 100;
    public int scoreForWireBlock = 100;
    public int scoreForWireBlockDamage = 20;
    public int scoreForSolidBlock = 100;
    public int scoreForThrivingBlock = 100;
    public int TargetScore = 1000;
    //current level
    public int currentLevel = 1;
    public int ExtraFailedMoves = 5;
    public int ExtraFailedSecs = 30;
    public GameObject itemPrefab;
    public GameObject squarePrefab;
    public GameObject blockPrefab;
    public GameObject wireBlockPrefab;
    public GameObject solidBlockPrefab;
    public GameObject undesroyableBlockPrefab;
    public GameObject thrivingBlockPrefab;
    /// <summary>
    /// Sized 20 to match the loops in Start that fill them; GetExplFromPool and GetFlowerFromPool
    /// treat a disabled SpriteRenderer as a free slot.
    /// </summary>
    public GameObject[] itemExplPool = new GameObject[20];
    public GameObject[] flowersPool = new GameObject[20];
    /// <summary>
    /// Replaced in PrepareGame by an array of NumIngredients entries once the level is loaded.
    /// </summary>
    public int[] ingrCountTarget = new int[4];
    /// <summary>
    /// Offset added to every square's local position in CreateSquare; PrepareGame reads it from the
    /// field right after moving the field to the origin, so it is (0, 0) at that point.
    /// </summary>
    public Vector2 firstSquarePosition;
    /// <summary>
    /// Set by CheckExtraPackage when empty; FallingDown waits 0.5 s if its nextType is not NORMAL
    /// and then clears it.
    /// </summary>
    public Item lastDraggedItem;
    public GameObject popupScore;
    public int FailedCost;
    /// <summary>
    /// Redrawn every frame in Update through the positions of the chained items.
    /// </summary>
    public Line line;
    /// <summary>
    /// When still false at the end of FallingDown, a thriving block may spread; FallingDown resets
    /// it to false afterward either way.
    /// </summary>
    public bool thrivingBlockDestroyed = false;
    /// <summary>
    /// Result list of GetMatches, rebuilt on every call; GetMatchesCor appends to whatever it
    /// currently holds.
    /// </summary>
    private List<List<Item>> newCombines;
    /// <summary>
    /// Set to true by GetMatchesCor after its scan finishes.
    /// </summary>
    private bool matchesGot;
    /// <summary>
    /// Raised while a StartAnimateIngredient flight runs; FallingDown skips its own CheckWinLose
    /// while it is set, and the flight runs the check when it lands.
    /// </summary>
    private bool ingredientFly;
    /// <summary>
    /// Indices read in this class: 0, 1 and 2 for combos over 4, 8 and 10, 3 for NoMatches and 4
    /// for Item_FieldRefresh.
    /// </summary>
    public GameObject[] TextEffects;
    /// <summary>
    /// Boost buttons locked and unlocked by the ActivatedBoost setter.
    /// </summary>
    public BoostIcon[] InGameBoosts;
    public bool levelLoaded;
    public Sprite doubleBlock;
    public Sprite doubleSolidBlock;
    public bool FacebookEnable;
    public bool PlayFab;
    public bool testByPlay;
    /// <summary>
    /// Timers of the bombs on the field, recorded at the end of FallingDown and reapplied in order
    /// by InitBombs; InitLevel clears it, so InitBombs sets no timers on a fresh level.
    /// </summary>
    private List<int> bombTimers = new List<int>();

    /// <summary>
    /// Public hook that raises OnMenuPlay; nothing else in this class raises it.
    /// </summary>
    public void MenuPlayEvent() {
        OnMenuPlay();
    }

    /// <summary>
    /// Input gate: while true, Update only redraws the line and TimeTick stops counting down. The
    /// state setter writes this field directly for Pause, Playing and GameOver instead of going
    /// through the property.
    /// </summary>
    private bool dragBlocked = false;
    public bool DragBlocked {
        get {
            return dragBlocked;
        }
        set {
            if(value == true) {
                List<Item> items = GetItems();
                foreach(Item item in items) {
                }
            }
            dragBlocked = value;
        }
    }

    /// <summary>
    /// Boost the player has armed; Update applies it to the square released under the pointer.
    /// </summary>
    private BoostIcon activatedBoost = null;
    public BoostIcon ActivatedBoost {
        get {
            return activatedBoost;
        }
        // Acts as a toggle. Null or the boost already armed clears it and unlocks every button; a
        // different boost becomes armed and SetBoostsItemview locks all the others. Example:
        // setting A arms A, setting A again disarms it, setting B while A is armed switches to B.
        set {
            if(null == value) {
                activatedBoost = null;
                UnLockBoosts();
            } else if(activatedBoost != value) {
                activatedBoost = value;
                SetBoostsItemview();
            } else {
                activatedBoost = null;
                UnLockBoosts();
            }
        }
    }

    /// <summary>
    /// Locks every button except the armed one. It compares against ActivatedBoost, so it must run
    /// after activatedBoost is stored, as the setter does.
    /// </summary>
    public void SetBoostsItemview() {
        foreach(BoostIcon boost in InGameBoosts) {
            if(boost != ActivatedBoost) {
                boost.LockBoost();
            } else {
                boost.UnLockBoost();
            }
        }
    }
    void UnLockBoosts() {
        foreach(BoostIcon boost in InGameBoosts) {
            boost.UnLockBoost();
        }
    }

    /// <summary>
    /// Keyboard shortcuts that work only while Playing: W jumps to PreWinAnimations, L sets the
    /// limit to 1, and Z, X, C and V activate boosts 0 to 3, so InGameBoosts needs four entries for
    /// those keys.
    /// </summary>
    private void Debug_Key() {
        if(gameStatus == GameState.Playing) {
            if(Input.GetKeyDown(KeyCode.W)) {
                gameStatus = GameState.PreWinAnimations;
            } else if(Input.GetKeyDown(KeyCode.L)) {
                SingletonMB<GameControl>.Instance.Limit = 1;
            } else if(Input.GetKeyDown(KeyCode.Z)) {
                InGameBoosts[0].ActivateBoost();
            } else if(Input.GetKeyDown(KeyCode.X)) {
                InGameBoosts[1].ActivateBoost();
            } else if(Input.GetKeyDown(KeyCode.C)) {
                InGameBoosts[2].ActivateBoost();
            } else if(Input.GetKeyDown(KeyCode.V)) {
                InGameBoosts[3].ActivateBoost();
            }
        }
    }

    /// <summary>
    /// Holds the boost whose effect was spawned on release, after ActivatedBoost has been cleared.
    /// </summary>
    private BoostIcon waitingBoost = null;
    public BoostIcon WaitingBoost {
        get {
            return waitingBoost;
        }
        set {
            waitingBoost = value;
        }
    }
    /// <summary>
    /// Index of the next vertex written into line; reset at the top of each Update.
    /// </summary>
    private int linePoint = 0;

    /// <summary>
    /// When false, PopupScore still adds the score but spawns no label.
    /// </summary>
    public bool showPopupScores = false;


    //сколько дополнительных предметов выдавать
    //за каждые (extraItemEvery) уничтоженных предметов
    private float extraItemEvery = 6.0f;
    /// <summary>
    /// Set in FallingDown to the chain length divided by extraItemEvery, e.g. 13 / 6 = 2, and reset
    /// to 0 at the end of FallingDown and in InitLevel. extraItemEvery is a float, so the modulo
    /// tests in Update and FallingDown compare with exactly 0: a count of 12 gives 12 % 6.0 = 0.
    /// </summary>
    private int nextExtraItems = 0;

    //горизонтальная/вертикальная полоса
    public GameObject stripesEffect;

    /// <summary>
    /// Turned on once the score reaches star1, star2 or star3; CheckStars plays each star sound
    /// only when the object first becomes active, and PrepareGame hides them again.
    /// </summary>
    public GameObject star1Anim;
    public GameObject star2Anim;
    public GameObject star3Anim;

    public GameObject snowParticle;

    /// <summary>
    /// Indexed by item color in PopupScore; scoresColorsOutline is read with the same index, so it
    /// needs at least as many entries.
    /// </summary>
    public Color[] scoresColors;
    public Color[] scoresColorsOutline;

    /// <summary>
    /// Backing field for gameStatus; the Map branch writes it directly so the setter's work is
    /// skipped.
    /// </summary>
    private GameState ThisGameStatus;

    /// <summary>
    /// Receives Animation_Target when the state becomes PlayFastAnimation.
    /// </summary>
    [SerializeField] private PrePlay Inst_PrePlay;
    /// <summary>
    /// State machine entry point. The new value is stored first and the matching branch runs after,
    /// so a branch that assigns another state (PrepareGame sets WaitForPopup, SetPreBoosts may set
    /// Playing) leaves that later state in place. PreFailed, PreFailedBomb and states without a
    /// branch only store the value.
    /// </summary>
    public GameState gameStatus {
        get {
            return ThisGameStatus;
        }
        set {
            ThisGameStatus = value;
            switch(value) {
                case GameState.PrepareGame:
                PrepareGame();
                break;
                case GameState.WaitForPopup:
                InitLevel();
                break;
                case GameState.PreFailedBomb:
                break;
                case GameState.PreFailed:
                break;
                case GameState.Map:
                // A positive OpenLevelTest preference skips the map: the flag is cleared and
                // saved, and the status becomes PrepareGame without running PrepareGame(), so
                // nothing is loaded in this call. Otherwise OnMapState is raised.
                if(PlayerPrefs.GetInt("OpenLevelTest") > 0) {
                    ThisGameStatus = GameState.PrepareGame;
                    PlayerPrefs.SetInt("OpenLevelTest", 0);
                    PlayerPrefs.Save();
                } else
                    OnMapState();
                break;
                case GameState.PlayFastAnimation:
                Inst_PrePlay.Animation_Target();
                break;
                case GameState.Pause:
                // Writes the field rather than DragBlocked; Update and TimeTick then see input as
                // blocked.
                dragBlocked = true;
                break;
                case GameState.PrepareBoosts:
                //обработка предварительных бонусов
                SetPreBoosts();
                break;
                case GameState.Playing:
                // Re-enables input and starts the TipsManager combine check every time Playing is
                // entered, including from ReGenLevel, RegenMatches and SetPreBoosts.
                GlobalData.GameMode = enGameMode.GamePlay;
                dragBlocked = false;
                StartCoroutine(TipsManager.THIS.CheckPossibleCombines());
                break;
                case GameState.GameOver:
                GlobalData.GameMode = enGameMode.GameStop;
                dragBlocked = true;

                // Fades the main music over 1.5, opens Dialog_Retry, then raises OnLose.
                AppMainManager.Instance.StopMainBGM(1.5f);

                SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Retry");
                OnLose();

                break;
                case GameState.PreWinAnimations:
                GlobalData.GameMode = enGameMode.GameStop;
                AppMainManager.Instance.StopMainBGM(1.5f);
                // Started through Instance, which Awake sets to this object.
                StartCoroutine(Instance.PreWinAnimationsCor());
                break;
                case GameState.Win:
                // OnMenuComplete is raised before the clear sound, the music change and
                // Dialog_Complete; OnWin is raised after them.
                OnMenuComplete();
                SingletonMB<AudioManager>.Instance._Play("SE_kirakira");
                AppMainManager.Instance.PlayMainBGM("SE_clear", 1.5f);
                SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Complete");
                OnWin();
                break;
            }
        }
    }

    /// <summary>
    /// Copies of GameControl's level settings, taken in InitGameData after LoadLevel; maxRows and
    /// maxCols bound every grid loop and the row * maxCols + col index.
    /// </summary>
    private int maxRows;
    private int maxCols;
    Target target;
    private int colorLimit;
    private int NumIngredients;
    [HideInInspector] public LIMIT limitType;
    int star1;
    int star2;
    int star3;
    /// <summary>
    /// Score a SCORE target needs; GetScoresOfTargetStars returns it.
    /// </summary>
    private int GameclearScore = 0;
    private bool ChainFlg = false;

    /// <summary>
    /// Copies the loaded level's settings into this object, so it must run after
    /// GameControl.LoadLevel, as PrepareGame does. GameclearScore becomes the threshold of the star
    /// count the level asks for; any other starsTargetCount leaves it 0, and a SCORE target then
    /// counts as reached at any score. PrepareStars runs last, once the star values are set.
    /// </summary>
    private void InitGameData() {
        maxRows = SingletonMB<GameControl>.Instance.maxRows;
        maxCols = SingletonMB<GameControl>.Instance.maxCols;
        target = SingletonMB<GameControl>.Instance.target;
        colorLimit = SingletonMB<GameControl>.Instance.colorLimit;
        NumIngredients = SingletonMB<GameControl>.Instance.NumIngredients;
        limitType = SingletonMB<GameControl>.Instance.limitType;
        star1 = SingletonMB<GameControl>.Instance.star1;
        star2 = SingletonMB<GameControl>.Instance.star2;
        star3 = SingletonMB<GameControl>.Instance.star3;
        GameclearScore = 0;
        switch(SingletonMB<GameControl>.Instance.starsTargetCount) {
            case CollectStars.STAR_1:
            GameclearScore = star1;
            break;
            case CollectStars.STARS_2:
            GameclearScore = star2;
            break;
            case CollectStars.STARS_3:
            GameclearScore = star3;
            break;
        }
        ProgressBarScript.Instance.PrepareStars();
    }

    /// <summary>
    /// Hides the field and destroys every square under it. Destroy takes effect at the end of the
    /// frame, so the old children still exist while PrepareGame builds the new field in the same
    /// frame.
    /// </summary>
    public void GamePlayInit() {
        GameField.gameObject.SetActive(false);
        foreach(Transform child in GameField) {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Sets both static handles before any Start runs and marks GameControl's levelLoaded false; it
    /// reads SingletonMB&lt;GameControl&gt;.Instance, so that instance must be reachable when this
    /// object wakes.
    /// </summary>
    private void Awake() {
        THIS = this;
        Instance = this;
        SingletonMB<GameControl>.Instance.levelLoaded = false;
    }

    /// <summary>
    /// Loads and starts the stage music for the saved stage level, fills both pools with 20 hidden
    /// objects each, then enters PrepareGame, which sets up the whole level through the state
    /// setter.
    /// </summary>
    private void Start() {
        AppMainManager.Instance.GamePlayBGMLoad(SingletonMB<PrefsManager>.Instance.Load_StageLevel());
        AppMainManager.Instance.LoadAudio(string.Empty, false);
        AppMainManager.Instance.PlayMainBGM(AppMainManager.StageBGM, 1.5f);

        for(int i = 0; i < 20; i++) {
            // Each explosion is loaded from the Resources path Prefabs/Effects/ItemExpl and starts
            // with its renderer off, which marks it free for GetExplFromPool.
            itemExplPool[i] = Instantiate(Resources.Load("Prefabs/Effects/ItemExpl"), tfitemExpl.position, Quaternion.identity) as GameObject;
            itemExplPool[i].transform.parent = tfitemExpl;
            itemExplPool[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        for(int i = 0; i < 20; i++) {
            // Flowers come from the flower prefab field; a disabled renderer marks each one free
            // for GetFlowerFromPool.
            flowersPool[i] = Instantiate(flower, tfFlower.position, Quaternion.identity) as GameObject;
            flowersPool[i].transform.parent = tfFlower;
            flowersPool[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        gameStatus = GameState.PrepareGame;
        // Ads are refreshed only when an AdsViewSeting instance exists.
        if(null != AdsViewSeting.Instance) AdsViewSeting.Instance.Ads_SceneRefresh();
    }
    /// <summary>
    /// Runs from the WaitForPopup branch. Squares must exist before GenerateNewItems(false) fills
    /// every enterable empty square at once, without falling. The timer, the bomb list and the
    /// targets are reset next, and the field is shown last, after GenerateLevel has started its
    /// entry slide.
    /// </summary>
    private void InitLevel() {
        currentLevel = GlobalData.StageLevel;
        GenerateLevel();
        GenerateNewItems(false);
        nextExtraItems = 0;
        bombTimers.Clear();
        RestartTimer();
        InitTargets();
        GameField.gameObject.SetActive(true);
    }


    /// <summary>
    /// Only for time-limited levels. Stopping and starting by name keeps a single TimeTick running,
    /// and StopCoroutine("TimeTick") can find only a coroutine that was started with the string
    /// overload.
    /// </summary>
    public void RestartTimer() {
        if(limitType == LIMIT.TIME) {
            StopCoroutine("TimeTick");
            StartCoroutine("TimeTick");
        }
    }
    /// <summary>
    /// Ticks once per second: while Playing with input free, it lowers the limit and runs
    /// CheckWinLose, then ends on Disable, GameOver or a limit at or below zero. Example: with 1
    /// second left, the next tick sets the limit to 0, CheckWinLose ends the level and the loop
    /// exits before waiting again. During Pause or a cascade the tick is skipped, but the loop
    /// keeps waiting.
    /// </summary>
    private IEnumerator TimeTick() {
        while(true) {
            if(gameStatus == GameState.Playing && DragBlocked == false) {
                SingletonMB<GameControl>.Instance.Limit--;
                CheckWinLose();
            }
            if(gameStatus == GameState.Disable ||
                SingletonMB<GameControl>.Instance.Limit <= 0 ||
                gameStatus == GameState.GameOver) {
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Target panels in the HUD; PrepareGame and InitTargets hide all five before InitTargets shows
    /// the one the level's target needs.
    /// </summary>
    public GameObject ingrObject;
    public GameObject blocksObject;
    public GameObject scoreTargetObject;
    public GameObject cageTargetObject;
    public GameObject bombTargetObject;
    /// <summary>
    /// Hides every panel, then shows the one matching target. COLLECT and ITEMS get slots built by
    /// GameControl.CreateCollectableTarget; BLOCKS shows its panel only when TargetBlocks is above
    /// zero; CAGES and BOMBS set their counter totals, and BOMBS also starts seeding bombs. A SCORE
    /// target shows only the score panel.
    /// </summary>
    private void InitTargets() {
        blocksObject.SetActive(false);
        ingrObject.SetActive(false);
        scoreTargetObject.SetActive(false);
        cageTargetObject.SetActive(false);
        bombTargetObject.SetActive(false);

        SingletonMB<GameControl>.Instance.istIngredientsGUIObjectDelete();
        if(target != Target.COLLECT && target != Target.ITEMS) {
            ingrObject.SetActive(false);
        } else if(target == Target.COLLECT || target == Target.ITEMS) {
            blocksObject.SetActive(false);
            SingletonMB<GameControl>.Instance.CreateCollectableTarget(ingrObject, target, false);
        }
        if(SingletonMB<GameControl>.Instance.TargetBlocks > 0 && target == Target.BLOCKS) {
            blocksObject.SetActive(true);
            blocksObject.GetComponent<TargetGUI>().text.GetComponent<Counter_>().totalCount = SingletonMB<GameControl>.Instance.TargetBlocks;
        } else if(target == Target.CAGES) {
            cageTargetObject.SetActive(true);
            cageTargetObject.GetComponent<TargetGUI>().text.GetComponent<Counter_>().totalCount = SingletonMB<GameControl>.Instance.TargetCages;
        } else if(target == Target.BOMBS) {
            StartCoroutine(InitBombs());
            bombTargetObject.SetActive(true);
            bombTargetObject.GetComponent<TargetGUI>().text.GetComponent<Counter_>().totalCount = SingletonMB<GameControl>.Instance.bombsCollect;
        } else if(target == Target.SCORE) {
            ingrObject.SetActive(false);
            blocksObject.SetActive(false);
            scoreTargetObject.SetActive(true);
            cageTargetObject.SetActive(false);
            bombTargetObject.SetActive(false);

        }
    }

    /// <summary>
    /// Tops the field up to bombsCollect bombs, counting both those on the field and those already
    /// collected. Example: bombsCollect 5, one bomb on the field and TargetBombs 2 gives 5 - 1 - 2
    /// = 2 new bombs; a zero or negative count converts nothing, because GetRandomItems returns an
    /// empty list for it. It first waits until TipsManager.gotTip is false and then one more
    /// second.
    /// </summary>
    private IEnumerator InitBombs() {
        yield return new WaitUntil(() => !TipsManager.THIS.gotTip);
        yield return new WaitForSeconds(1.0f);
        int bombsOnField = 0;
        List<Item> items = GetItems();
        foreach(Item item in items) {
            if(item.currentType == ItemsTypes.BOMB) {
                bombsOnField++;
            }
        }
        List<Item> itemsRand = GetRandomItems(SingletonMB<GameControl>.Instance.bombsCollect - bombsOnField - SingletonMB<GameControl>.Instance.TargetBombs);
        int i = 0;
        foreach(Item item in itemsRand) {
            // Saved timers from bombTimers are handed out in the order the bombs were recorded,
            // and ChangeType then applies the new type.
            item.nextType = ItemsTypes.BOMB;
            if(bombTimers.Count > 0)
                item.bombTimer = bombTimers[i];
            i++;
            item.ChangeType();
        }
    }

    /// <summary>
    /// Public hook that runs InitBombs again.
    /// </summary>
    public void RechargeBombs() {
        StartCoroutine(InitBombs());
    }

    /// <summary>
    /// Retry path for PrepareGame: waits 2 s and assigns PrepareGame again through the setter.
    /// </summary>
    private IEnumerator WaitPrepareGame() {
        yield return new WaitForSeconds(2.0f);
        gameStatus = GameState.PrepareGame;
    }
    /// <summary>
    /// Resets per-level state and loads the level, retrying every 2 s while GameControl is absent.
    /// Order matters: the old field is cleared, LoadLevel runs before InitGameData copies its
    /// values, and ingrCountTarget is sized from NumIngredients. Only then does WaitForPopup run
    /// InitLevel; OnEnterGame is raised after the field is built. Life_Spend(1) is called on each
    /// call that passes the null check.
    /// </summary>
    private void PrepareGame() {
        if(null == SingletonMB<GameControl>.Instance) {
            StartCoroutine("WaitPrepareGame");
            return;
        }
        SingletonMB<LIFEManager>.Instance.Life_Spend(1);
        ActivatedBoost = null;
        moveID = 0;
        selectedColor = -1;
        highlightedItems = new List<Item>();
        if(ProgressBarScript.Instance) ProgressBarScript.Instance.ResetBar();
        blocksObject.SetActive(false);
        ingrObject.SetActive(false);
        scoreTargetObject.SetActive(false);
        cageTargetObject.SetActive(false);
        bombTargetObject.SetActive(false);

        star1Anim.SetActive(false);
        star2Anim.SetActive(false);
        star3Anim.SetActive(false);

        GamePlayInit();
        // The field is moved to the origin before firstSquarePosition is read, so CreateSquare
        // places squares from a (0, 0) local offset.
        GameField.transform.position = Vector3.zero;
        firstSquarePosition = new Vector2(GameField.transform.position.x, GameField.transform.position.y);
        SingletonMB<GameControl>.Instance.LoadLevel();
        InitGameData();
        ingrCountTarget = new int[NumIngredients];
        gameStatus = GameState.WaitForPopup;
        OnEnterGame();
    }
    /// <summary>
    /// Spawns a flying copy of an item or square that counts toward a target and starts
    /// StartAnimateIngredient, which moves the copy to the HUD slot and lowers the counter. For
    /// each ingredient slot still above zero, a NORMAL item matches when its color equals
    /// collectItems[i] - 1, and an INGREDIENT item matches when its color equals i + 1000. A Square
    /// counts while TargetBlocks is above zero, and a BOMB item counts for a BOMBS target.
    /// </summary>
    public void CheckCollectedTarget(GameObject _item) {
        for(int i = 0; i < NumIngredients; i++) {
            if(SingletonMB<GameControl>.Instance.ingrTarget[i].count > 0 && _item.GetComponent<Item>() != null) {
                if(_item.GetComponent<Item>().currentType == ItemsTypes.NORMAL) {
                    // collectItems values are one above item colors: a slot holding 3 matches
                    // items of color 2.
                    if(_item.GetComponent<Item>().color == (int)SingletonMB<GameControl>.Instance.collectItems[i] - 1) {
                        GameObject newObj = new GameObject();
                        newObj.transform.position = _item.transform.position;
                        // Copies fly at half scale on the UI sorting layer, so they draw above the
                        // field.
                        newObj.transform.localScale = Vector3.one / 2;
                        SpriteRenderer cloneSprite = newObj.AddComponent<SpriteRenderer>();
                        cloneSprite.sprite = _item.GetComponent<Item>().Sprite_items[_item.GetComponent<Item>().color];
                        cloneSprite.sortingLayerName = "UI";
                        cloneSprite.sortingOrder = 1;
                        StartCoroutine(StartAnimateIngredient(newObj, i));
                    }
                } else if(_item.GetComponent<Item>().currentType == ItemsTypes.INGREDIENT) {
                    // Ingredient colors are offset by 1000, so slot 0 takes color 1000 and slot 1
                    // takes color 1001; the sprite is taken from the item's first child.
                    if(SingletonMB<GameControl>.Instance.ingrTarget[i].count > 0 && _item.GetComponent<Item>().color == i + 1000) {
                        GameObject newObj = new GameObject();
                        newObj.transform.position = _item.transform.position;
                        newObj.transform.localScale = Vector3.one / 2;
                        SpriteRenderer cloneSprite = newObj.AddComponent<SpriteRenderer>();
                        cloneSprite.sprite = _item.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
                        cloneSprite.sortingLayerName = "UI";
                        cloneSprite.sortingOrder = 1;
                        StartCoroutine(StartAnimateIngredient(newObj, i));
                    }
                }
            }
        }
        if(SingletonMB<GameControl>.Instance.TargetBlocks > 0 && _item.GetComponent<Square>() != null) {
            GameObject newObj = new GameObject();
            newObj.transform.position = _item.transform.position;
            newObj.transform.localScale = Vector3.one / 2;
            SpriteRenderer cloneSprite = newObj.AddComponent<SpriteRenderer>();
            cloneSprite.sprite = _item.GetComponent<SpriteRenderer>().sprite;
            cloneSprite.sortingLayerName = "UI";
            cloneSprite.sortingOrder = 1;
            // Block targets always fly to HUD slot 0.
            StartCoroutine(StartAnimateIngredient(newObj, 0));
        }
        if(target == Target.BOMBS && _item.GetComponent<Item>().currentType == ItemsTypes.BOMB) {
            GameObject newObj = new GameObject();
            newObj.transform.position = _item.transform.position;
            SpriteRenderer cloneSprite = newObj.AddComponent<SpriteRenderer>();
            cloneSprite.sprite = _item.GetComponent<Item>().sprRenderer.sprite;
            cloneSprite.sortingLayerName = "UI";
            cloneSprite.sortingOrder = 1;
            // Bomb copies fly at a quarter of their scale.
            newObj.transform.localScale /= 4.0f;
            StartCoroutine(StartAnimateIngredient(newObj, 0));
        }
    }
    /// <summary>
    /// Returns the first pooled explosion whose renderer is off, turns the renderer on and
    /// schedules HideDelayed to free it after a second; returns null when all 20 are in use, so
    /// callers must check for null.
    /// </summary>
    public GameObject GetExplFromPool() {
        for(int i = 0; i < itemExplPool.Length; i++) {
            if(itemExplPool[i].GetComponent<SpriteRenderer>().enabled == false) {
                itemExplPool[i].GetComponent<SpriteRenderer>().enabled = true;
                StartCoroutine(HideDelayed(itemExplPool[i]));
                return itemExplPool[i];
            }
        }
        return null;
    }
    /// <summary>
    /// True while any pooled flower still shows its renderer; PreWinAnimationsCor polls it until
    /// every flower has landed.
    /// </summary>
    public bool CheckFlowerStillFly() {
        for(int i = 0; i < flowersPool.Length; i++) {
            if(flowersPool[i].GetComponent<SpriteRenderer>().enabled == true) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Unlike GetExplFromPool, it does not enable the renderer, so two calls made before the caller
    /// starts a flight return the same object; returns null when every flower is visible.
    /// </summary>
    public GameObject GetFlowerFromPool() {
        for(int i = 0; i < flowersPool.Length; i++) {
            if(flowersPool[i].GetComponent<SpriteRenderer>().enabled == false) {
                return flowersPool[i];
            }
        }
        return null;
    }
    /// <summary>
    /// After one second, stops the Animator if one is present, sets its color parameter to 10, and
    /// hides the renderer, which returns the object to the pool.
    /// </summary>
    private IEnumerator HideDelayed(GameObject gm) {
        yield return new WaitForSeconds(1.0f);
        if(gm.GetComponent<Animator>()) {
            gm.GetComponent<Animator>().SetTrigger("stop");
            gm.GetComponent<Animator>().SetInteger("color", 10);
        }
        gm.GetComponent<SpriteRenderer>().enabled = false;
    }


    /// <summary>
    /// Number of HUD ingredient slots: the size of ingrTarget for COLLECT, the length of
    /// collectItems for ITEMS, and 0 for any other target; each loop adds 1 per element.
    /// </summary>
    public int GetActualIngredients() {
        int ingrs = 0;
        if(target == Target.COLLECT) {
            for(int i = 0; i < SingletonMB<GameControl>.Instance.ingrTarget.Count; i++) {
                ingrs += 1;
            }
        } else if(target == Target.ITEMS) {
            for(int i = 0; i < SingletonMB<GameControl>.Instance.collectItems.Length; i++) {
                ingrs += 1;
            }
        }
        return ingrs;
    }
    /// <summary>
    /// Sum of the counts still needed across all ingredient slots; CheckWinLose treats 0 as the
    /// collect goal met.
    /// </summary>
    public int GetRestIngredients() {
        int ingrs = 0;
        for(int i = 0; i < SingletonMB<GameControl>.Instance.ingrTarget.Count; i++) {
            ingrs += SingletonMB<GameControl>.Instance.ingrTarget[i].count;
        }
        return ingrs;
    }

    /// <summary>
    /// Flies a sprite copy to HUD slot i and then destroys it. The slot array holds the Ingr0,
    /// Ingr1 and further children for COLLECT and ITEMS, or the single blocks or bomb panel for
    /// BLOCKS and BOMBS. The remaining count drops before the flight starts, while for BOMBS
    /// TargetBombs rises only on arrival; CheckWinLose then runs if the state is still Playing.
    /// </summary>
    private IEnumerator StartAnimateIngredient(GameObject item, int i) {
        ingredientFly = true;
        {
            GameObject[] ingr = new GameObject[GetActualIngredients()];
            if(target == Target.COLLECT || target == Target.ITEMS) {
                for(int j = 0; j < NumIngredients; j++) {
                    if(ingrObject.transform.Find("Ingr" + j) != null) ingr[j] = ingrObject.transform.Find("Ingr" + j).gameObject;
                }
            } else if(target == Target.BLOCKS || target == Target.BOMBS) {
                ingr = new GameObject[1];
            }

            if(target == Target.BLOCKS) {
                ingr[0] = blocksObject.transform.gameObject;
            } else if(target == Target.BOMBS) {
                ingr[0] = bombTargetObject.transform.gameObject;
            }
            // X reaches the target at curve time 0.4 and Y reaches it at 0.5, with a random rise
            // or drop at 0.2, which gives an arc. The copy has no parent, so its localPosition is
            // its world position and can be mixed with the slot's world position.
            AnimationCurve curveX = new AnimationCurve(new Keyframe(0, item.transform.localPosition.x), new Keyframe(0.4f, ingr[i].transform.position.x));
            AnimationCurve curveY = new AnimationCurve(new Keyframe(0, item.transform.localPosition.y), new Keyframe(0.5f, ingr[i].transform.position.y));
            curveY.AddKey(0.2f, item.transform.localPosition.y + UnityEngine.Random.Range(-2.0f, 0.5f));
            float startTime = Time.time;
            Vector3 startPos = item.transform.localPosition;
            // Curve time advances at speed per second until it reaches 0.5, so the flight lasts
            // 0.5 / speed: about 0.83 s at 0.6 and 1.25 s at 0.4.
            float speed = UnityEngine.Random.Range(0.4f, 0.6f);
            float distCovered = 0;
            if(SingletonMB<GameControl>.Instance.ingrTarget.Count > 0)
                if(SingletonMB<GameControl>.Instance.ingrTarget[i].count > 0)
                    SingletonMB<GameControl>.Instance.ingrTarget[i].count--;
            while(distCovered < 0.5f) {
                distCovered = (Time.time - startTime) * speed;
                item.transform.localPosition = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0.0f);
                item.transform.Rotate(Vector3.back, Time.deltaTime * 1000.0f);
                // Steps once per FixedUpdate, so the arc advances with physics ticks.
                yield return new WaitForFixedUpdate();
            }
            if(target == Target.BOMBS) SingletonMB<GameControl>.Instance.TargetBombs++;
            Destroy(item);

            if(gameStatus == GameState.Playing) {
                CheckWinLose();
            }
            ingredientFly = false;
        }
    }

    /// <summary>
    /// Decides the end of a level from the limit, the target counters and the score. With the limit
    /// used up, the flag named win is set whenever the target is unmet, or, for targets other than
    /// SCORE, when the score is below star1; that flag leads to GameOver, and otherwise a met
    /// target leads to PreWinAnimations. With limit left, only a met target is checked, and it goes
    /// straight to PreWinAnimations without the star1 test. Example: BLOCKS cleared at 0 moves with
    /// a score under star1 gives GameOver.
    /// </summary>
    public void CheckWinLose() {
        if(SingletonMB<GameControl>.Instance.Limit <= 0) {
            //End Game or end anim
            bool win = false;
            // Clamped to 0 before any state change, so later reads of the limit see no negative
            // value.
            SingletonMB<GameControl>.Instance.Limit = 0;
            if(target == Target.BLOCKS && SingletonMB<GameControl>.Instance.TargetBlocks > 0) {
                win = true;
            } else if(target == Target.CAGES && SingletonMB<GameControl>.Instance.TargetCages > 0) {
                win = true;
            } else if(target == Target.BOMBS && SingletonMB<GameControl>.Instance.TargetBombs < SingletonMB<GameControl>.Instance.bombsCollect) {
                win = true;
            } else if(target == Target.ITEMS && GetRestIngredients() > 0) {
                win = true;
            } else if(target == Target.COLLECT && GetRestIngredients() > 0) {
                win = true;
            } else if(target == Target.SCORE && GameControl.Score < GetScoresOfTargetStars()) {
                win = true;
            }
            // Once the limit is gone, every target except SCORE also needs at least star1 points.
            if(GameControl.Score < star1 && target != Target.SCORE) {
                win = true;
            }
            if(win) {
                gameStatus = GameState.GameOver;
            } else if(GameControl.Score >= star1 && target == Target.BOMBS && SingletonMB<GameControl>.Instance.TargetBombs >= SingletonMB<GameControl>.Instance.bombsCollect) {
                gameStatus = GameState.PreWinAnimations;
            } else if(target == Target.BLOCKS && SingletonMB<GameControl>.Instance.TargetBlocks <= 0) {
                gameStatus = GameState.PreWinAnimations;
            } else if(target == Target.CAGES && SingletonMB<GameControl>.Instance.TargetCages <= 0) {
                gameStatus = GameState.PreWinAnimations;
            } else if(target == Target.ITEMS && GetRestIngredients() <= 0) {
                gameStatus = GameState.PreWinAnimations;
            } else if(target == Target.COLLECT && GetRestIngredients() <= 0) {
                gameStatus = GameState.PreWinAnimations;
            }
            // For SCORE, the flag stays false once the score reaches GetScoresOfTargetStars, so
            // this separate test is what starts the win.
            if(target == Target.SCORE && GameControl.Score >= GetScoresOfTargetStars()) {
                gameStatus = GameState.PreWinAnimations;
            }
        } else {
            //check target for this level
            bool win = false;
            if(target == Target.BLOCKS && SingletonMB<GameControl>.Instance.TargetBlocks <= 0) {
                win = true;
            } else if(target == Target.CAGES && SingletonMB<GameControl>.Instance.TargetCages <= 0) {
                win = true;
            } else if(target == Target.BOMBS && SingletonMB<GameControl>.Instance.TargetBombs >= SingletonMB<GameControl>.Instance.bombsCollect) {
                win = true;
            } else if(target == Target.ITEMS && GetRestIngredients() <= 0) {
                win = true;
            } else if(target == Target.COLLECT && GetRestIngredients() <= 0) {
                win = true;
            } else if(target == Target.SCORE && GameControl.Score >= GetScoresOfTargetStars()) {
                win = true;
            }
            if(win == true) {
                gameStatus = GameState.PreWinAnimations;
            }
        }
    }

    /// <summary>
    /// Returns the threshold chosen in InitGameData from starsTargetCount.
    /// </summary>
    public int GetScoresOfTargetStars() {
        return GameclearScore;
    }

    /// <summary>
    /// Plays the end-of-level sequence, then assigns Win. It gives one life back unless lives are
    /// already at their maximum and shows PreCompleteBanner for 3 s. Flowers are sent from the
    /// Limit HUD object, and every remaining non-NORMAL item is destroyed one at a time with a
    /// cascade after each. Stars, completion and any higher high score are saved before the state
    /// change. PopupScore doubles points during PreWinAnimations, so scores from this phase count
    /// twice.
    /// </summary>
    public IEnumerator PreWinAnimationsCor() {
        if(!SingletonMB<LIFEManager>.Instance.Lifes_MaxOver) {
            SingletonMB<LIFEManager>.Instance.Life_Add(1, false);
        }

        GameObject.Find("Canvas").transform.Find("PreCompleteBanner").gameObject.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        GameObject.Find("Canvas").transform.Find("PreCompleteBanner").gameObject.SetActive(false);
        Vector3 limitPos = GameObject.Find("Limit").transform.position;
        yield return new WaitForSeconds(1.0f);
        // Moves-limited levels turn leftover moves into flowers, capped at 8; time-limited levels
        // always get 3. Example: 11 moves left sends 8 flowers and lowers the limit to 3, and the
        // limit is then set to 0.
        int countFlowers = limitType == LIMIT.MOVES ? Mathf.Clamp(SingletonMB<GameControl>.Instance.Limit, 0, 8) : 3;
        List<Item> items = GetRandomItems(limitType == LIMIT.MOVES ? Mathf.Clamp(SingletonMB<GameControl>.Instance.Limit, 0, 8) : 3);

        for(int i = 1; i <= countFlowers; i++) {
            if(limitType == LIMIT.MOVES) {
                SingletonMB<GameControl>.Instance.Limit--;
            }
            GameObject flowerParticle = GetFlowerFromPool();
            // Flowers are drawn on the UI sorting layer, so they appear over the field while they
            // fly.
            flowerParticle.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
            flowerParticle.GetComponent<Flower>().StartFly(limitPos, true);
            yield return new WaitForSeconds(0.5f);
        }
        SingletonMB<GameControl>.Instance.Limit = 0;
        while(CheckFlowerStillFly()) {
            yield return new WaitForSeconds(0.3f);
        }
        // Destroy extra items
        while(GetAllExtraItems().Count > 0) {
            // The extra-item list is rebuilt on each pass because every destroy and cascade
            // changes the field. DragBlocked is set here, and FallingDown clears it at its end,
            // which tells the inner wait that the cascade is over.
            Item extraItem = GetAllExtraItems()[0];
            extraItem.DestroyItem(false, string.Empty, false, true);
            DragBlocked = true;
            yield return new WaitForSeconds(0.1f);
            FindMatches();
            yield return new WaitForSeconds(1f);
            while(DragBlocked) yield return new WaitForFixedUpdate();

        }
        yield return new WaitForSeconds(1f);
        while(DragBlocked) {
            yield return new WaitForSeconds(0.2f);
        }

        // Saved only after every cascade has ended, so GameControl.Stars and Score include the
        // end-of-level points.
        SingletonMB<PrefsManager>.Instance.Save_LevelStarsCount(currentLevel, GameControl.Stars);
        SingletonMB<PrefsManager>.Instance.Save_StageComplete(currentLevel, 1);
        if(GameControl.Score > SingletonMB<PrefsManager>.Instance.Load_LevelHiScore(currentLevel)) {
            SingletonMB<PrefsManager>.Instance.Save_LevelHiScore(currentLevel, GameControl.Score);
        }
        gameStatus = GameState.Win;
    }

    /// <summary>
    /// Stripe types of the chained items, in drag order. Update adds and removes entries along with
    /// the chain; FallingDown and DestroyGatheredExtraItems read the list before it is cleared.
    /// </summary>
    List<ItemsTypes> gatheredTypes = new List<ItemsTypes>();
    /// <summary>
    /// Positions from which FallingDown released flowers during this move; cleared at its end.
    /// </summary>
    List<Vector3> startPosFlowers = new List<Vector3>();
    public List<GameObject> friendsAvatars = new List<GameObject>();

    /// <summary>
    /// Fires the stripe effects gathered in the chain from the given item, which FallingDown passes
    /// as the chain's last item. With two or more entries, both lines are cleared first, and then
    /// each entry clears its own line again; any entry that is not HORIZONTAL_STRIPPED clears the
    /// column. Example: [horizontal] clears the row only, while [horizontal, vertical] clears row
    /// and column, then each once more.
    /// </summary>
    private void DestroyGatheredExtraItems(Item item) {
        //if more then 1 - destroy h&v by default
        if(gatheredTypes.Count > 1) {
            item.DestroyHorizontal(false);
            item.DestroyVertical(false);
        }
        //if single extra - destroy appropriate line
        foreach(ItemsTypes type in gatheredTypes) {
            if(type == ItemsTypes.HORIZONTAL_STRIPPED) {
                item.DestroyHorizontal(false);
            } else {
                item.DestroyVertical(false);
            }
        }
    }
    /// <summary>
    /// Each frame redraws the chain line; then, unless input is blocked, it opens pause on Escape
    /// and handles the pointer while Playing. Holding the button grows or backtracks the chain.
    /// Releasing it applies an armed boost to the square under the pointer, then either starts a
    /// cascade for a chain of three or more or drops the chain.
    /// </summary>
    private void Update() {
        linePoint = 0;
        // The vertex count follows the chain length, while the point index advances only for live
        // items.
        line.SetVertexCount(destroyAnyway.Count);
        foreach(Item item in destroyAnyway) {
            if(item != null) {
                line.AddPoint(item.transform.position, linePoint);
                linePoint++;
            }
        }
        if(DragBlocked) return;
        if(Input.GetKeyUp(KeyCode.Escape) && gameStatus == GameState.Playing) {
            SingletonMB<AudioManager>.Instance._Play("SE_button");
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Pause");
        }
        try {
            if(gameStatus == GameState.Playing) {
                if(Input.GetMouseButton(0)) {
                    // OnStartPlay is raised on every frame the button is held during play, not
                    // once per touch.
                    OnStartPlay();
                    // Only colliders on the Item layer are hit here; the release branch below
                    // probes the Default layer for squares.
                    Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), 1 << LayerMask.NameToLayer("Item"));
                    if(col != null) {
                        Item item = col.gameObject.GetComponent<Item>();
                        if(item.currentType != ItemsTypes.INGREDIENT) {
                            if(null == ActivatedBoost) {
                                // A chain keeps a single color: the first touched item sets
                                // selectedColor, which stays until release resets it to -1.
                                if(selectedColor == -1 || selectedColor == item.color) {
                                    // extraCageAddItem can drop below 0 after backtracking, so it
                                    // is floored at 0 before the new item counts.
                                    if(extraCageAddItem < 0) extraCageAddItem = 0;
                                    selectedColor = item.color;
                                    if(!DragBlocked) {
                                        if(gameStatus == GameState.Playing) {
                                            if(stopSliding == false) {
                                                if(destroyAnyway.Count > 0) {
                                                    // Distance from the last chained item; touching that
                                                    // same item keeps the previous offset.
                                                    if(destroyAnyway[destroyAnyway.Count - 1].gameObject != item.gameObject) {
                                                        Vector2 firstItemPos = destroyAnyway[destroyAnyway.Count - 1].transform.position;
                                                        Vector2 secondItemPos = item.transform.position;
                                                        offset = Vector2.Distance(firstItemPos, secondItemPos);
                                                    }
                                                }
                                                // Only new items within 2 units of the last one
                                                // join. With the 1.6 spacing and the 0.9 drop of odd
                                                // columns, an adjacent diagonal square lies about
                                                // 1.84 away and a square two rows off lies 3.2 away,
                                                // so only neighbours pass when the field is
                                                // unscaled.
                                                if(destroyAnyway.IndexOf(item) < 0 && offset < 2.0f) {
                                                    destroyAnyway.Add(item);
                                                    // There are six move sounds: the sound index is the
                                                    // chain length clamped to 1..6, minus one.
                                                    int soundStep = Mathf.Clamp(destroyAnyway.Count, 1, 6);
                                                    SoundBase.Instance.PlaySound(SoundBase.Instance.SE_Move[soundStep - 1]);
                                                    // At every extraItemEvery + extraCageAddItem items,
                                                    // the new item lights up. If it sits in a cage, the
                                                    // step grows by one instead, which moves the light
                                                    // to the next item. Example: a caged 6th item raises
                                                    // the step to 7, and the 7th item then lights if it
                                                    // is free.
                                                    if(destroyAnyway.Count % (extraItemEvery + extraCageAddItem) == 0 && item.square.cageHP <= 0) {
                                                        item.SetLight();
                                                    } else if(destroyAnyway.Count % (extraItemEvery + extraCageAddItem) == 0 && item.square.cageHP > 0) {
                                                        extraCageAddItem++;
                                                    }
                                                    if(item.currentType == ItemsTypes.HORIZONTAL_STRIPPED) {
                                                        gatheredTypes.Add(item.currentType);
                                                    } else if(item.currentType == ItemsTypes.VERTICAL_STRIPPED) {
                                                        gatheredTypes.Add(item.currentType);
                                                    }

                                                    HighlightManager.SelectItem(item);
                                                    item.square.SetActiveCage(true);
                                                    item.AwakeItem();
                                                } else {
                                                    // Touching an item already in the chain acts only
                                                    // when it is the second-to-last: the last item is
                                                    // removed, and its stripe entry, cage glow and
                                                    // highlight are undone.
                                                    if(destroyAnyway.IndexOf(item) > -1) {
                                                        //if cage should glow -> cancel it
                                                        if(destroyAnyway.Count % (extraItemEvery + extraCageAddItem) == 0 && item.square.cageHP > 0) {
                                                            extraCageAddItem--;
                                                        }
                                                        //deselect previous item if we connect with it
                                                        if(destroyAnyway.Count > 1 && destroyAnyway[destroyAnyway.Count - 2] == item) {
                                                            if(destroyAnyway[destroyAnyway.Count - 1].currentType == ItemsTypes.HORIZONTAL_STRIPPED) {
                                                                gatheredTypes.Remove(gatheredTypes[gatheredTypes.Count - 1]);
                                                            } else if(destroyAnyway[destroyAnyway.Count - 1].currentType == ItemsTypes.VERTICAL_STRIPPED) {
                                                                gatheredTypes.Remove(gatheredTypes[gatheredTypes.Count - 1]);
                                                            }

                                                            destroyAnyway[destroyAnyway.Count - 1].SleepItem();
                                                            destroyAnyway[destroyAnyway.Count - 1].square.SetActiveCage(false);
                                                            HighlightManager.DeselectItem(destroyAnyway[destroyAnyway.Count - 1], item);
                                                            destroyAnyway.Remove(destroyAnyway[destroyAnyway.Count - 1]);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }


                        }
                    }
                } else if(Input.GetMouseButtonUp(0)) {
                    // Looks for a square under the pointer on the Default layer; its item decides
                    // whether an armed boost applies, and ingredients never take one.
                    Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), 1 << LayerMask.NameToLayer("Default"));
                    if(col != null) {
                        Square square = col.gameObject.GetComponent<Square>();
                        Item item = square.item;
                        bool ignorThis = false;
                        if(item) {
                            if(item.currentType == ItemsTypes.INGREDIENT) {
                                ignorThis = true;
                            }
                            if(!ignorThis && null != ActivatedBoost) {
                                GameObject boostAnim;
                                // Each known boost blocks input, spawns its effect prefab from
                                // Resources at the square and plays the use sound; any other type
                                // returns from Update at once, skipping the chain handling below.
                                switch(ActivatedBoost.type) {
                                    case GameItemType.Bomb:
                                    DragBlocked = true;
                                    boostAnim = Instantiate(Resources.Load("Prefabs/BoostEf/bomb"), square.transform.position, square.transform.rotation) as GameObject;
                                    SoundBase.Instance.PlaySound(SoundBase.Instance.SE_item_use);
                                    break;
                                    case GameItemType.Shovel:
                                    DragBlocked = true;
                                    boostAnim = Instantiate(Resources.Load("Prefabs/BoostEf/shovel"), square.transform.position, square.transform.rotation) as GameObject;
                                    SoundBase.Instance.PlaySound(SoundBase.Instance.SE_item_use);
                                    break;
                                    case GameItemType.Energy:
                                    DragBlocked = true;
                                    boostAnim = Instantiate(Resources.Load("Prefabs/BoostEf/energy"), square.transform.position, square.transform.rotation) as GameObject;
                                    SoundBase.Instance.PlaySound(SoundBase.Instance.SE_item_use);
                                    break;
                                    case GameItemType.Shuffle:
                                    DragBlocked = true;
                                    boostAnim = Instantiate(Resources.Load("Prefabs/BoostEf/shuffle"), square.transform.position, square.transform.rotation) as GameObject;
                                    SoundBase.Instance.PlaySound(SoundBase.Instance.SE_item_use);
                                    break;
                                    default:
                                    return;
                                }
                                // Spends one of the boost item, gives the effect its target
                                // square, and moves the boost into WaitingBoost before clearing
                                // ActivatedBoost, which unlocks every button.
                                SingletonMB<ItemManager>.Instance.DeleteGameItem(activatedBoost.type, true);
                                boostAnim.GetComponent<SpriteRenderer>().sortingOrder = 5;
                                boostAnim.GetComponent<BoostAnimation>().square = square;
                                WaitingBoost = ActivatedBoost;
                                ActivatedBoost = null;
                            }
                        }
                    }
                    selectedColor = -1;
                    stopSliding = false;
                    offset = 0.0f;
                    // Three or more chained items count as a move: input is blocked, FallingDown
                    // starts, a moves-limited level spends one move and moveID advances. Shorter
                    // chains are put back to sleep and forgotten.
                    if(destroyAnyway.Count >= 3) {
                        DragBlocked = true;
                        FindMatches();
                        if(Instance.limitType == LIMIT.MOVES) SingletonMB<GameControl>.Instance.Limit--;
                        moveID++;

                    } else {
                        foreach(Item item in destroyAnyway) {
                            item.SleepItem();
                            item.square.SetActiveCage(false);
                        }
                        destroyAnyway.Clear();
                        gatheredTypes.Clear();
                    }


                    HighlightManager.StopAndClearAll();
                }
            }
        } catch(Exception ex) {
            // Any exception thrown while handling touch is logged, and the next frame runs as
            // usual.
            Debug.Log("ItemTouch Exception" + ex);
        }

    }

    /// <summary>
    /// -1 means no chain color has been chosen yet.
    /// </summary>
    private int selectedColor; // current selected color for destroying
    /// <summary>
    /// While true, Update ignores new touches on the chain; release resets it to false.
    /// </summary>
    private bool stopSliding = false;
    /// <summary>
    /// Distance from the last chained item to the touched one, compared against 2.0 in Update;
    /// reset to 0 on release.
    /// </summary>
    private float offset = 0.0f;
    /// <summary>
    /// Creates one square per grid cell, row by row, then starts the field's entry slide. The start
    /// x is -maxCols * 1.6 / 2 + 0.8 and y is maxRows / 1.4: with 7 columns and 8 rows that is x =
    /// -4.8 and y about 5.71. AnimateField places the field at z 0.
    /// </summary>
    private void GenerateLevel() {
        bool chessColor = false;
        float cellWidth = 1.6f;
        float halfCell = cellWidth / 2;
        Vector3 pos = new Vector3(-maxCols * cellWidth / 2 + halfCell, maxRows / 1.4f, -10.0f);
        for(int row = 0; row < maxRows; row++) {
            if(maxCols % 2 == 0) chessColor = !chessColor;
            for(int col = 0; col < maxCols; col++) {
                CreateSquare(col, row, chessColor);
                chessColor = !chessColor;
            }
        }
        AnimateField(pos);
    }
    /// <summary>
    /// Builds a legacy clip at runtime: x slides in from 15 units to the right, overshoots by 0.2
    /// at 0.7 s and settles at 0.8 s, while y stays fixed, raised by 0.3 for COLLECT targets. An
    /// event at 1.0 s calls EndAnimGamField on the field's components. The transform is moved to
    /// the start position at once, so the field does not show at its final place before the clip
    /// samples.
    /// </summary>
    private void AnimateField(Vector3 pos) {
        float h = 0.0f;
        if(target == Target.COLLECT) h = 0.3f;
        Animation a = GameField.GetComponent<Animation>();
        AnimationClip clip = new AnimationClip();
        AnimationCurve curve = new AnimationCurve(new Keyframe(0.0f, pos.x + 15.0f), new Keyframe(0.7f, pos.x - 0.2f), new Keyframe(0.8f, pos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0.0f, pos.y + h), new Keyframe(1.0f, pos.y + h));
        clip.legacy = true;
        clip.SetCurve("", typeof(Transform), "localPosition.x", curve);
        clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.time = 1.0f;
        animationEvent.functionName = "EndAnimGamField";
        clip.AddEvent(animationEvent);
        a.AddClip(clip, "appear");
        a.Play("appear");
        GameField.transform.position = new Vector3(pos.x + 15.0f, pos.y + h, 0.0f);
    }

    /// <summary>
    /// Places a square at col * squareWidth, -row * squareHeight, dropping odd columns by 0.9, and
    /// stores it in squaresArray at row * maxCols + col (row 2, col 3 with 7 columns gives index
    /// 17). The level file then decides its content: EMPTY gets only obstacles, NONE hides the
    /// square and marks it NONE, and BLOCK and DOUBLEBLOCK stack one or two block children before
    /// obstacles. Any other value leaves an EMPTY square with nothing added.
    /// </summary>
    private void CreateSquare(int col, int row, bool chessColor = false) {
        GameObject square = Instantiate(squarePrefab, Vector2.zero, Quaternion.identity) as GameObject;
        square.transform.SetParent(GameField);
        float posX = (col * squareWidth);
        float posY = -(row * squareHeight);
        if(col != 0 && col % 2 != 0) {
            posY -= 0.9f;
        }
        square.transform.localPosition = new Vector2(posX, posY) + firstSquarePosition;
        SingletonMB<GameControl>.Instance.squaresArray[row * maxCols + col] = square.GetComponent<Square>();
        square.GetComponent<Square>().row = row;
        square.GetComponent<Square>().col = col;
        square.GetComponent<Square>().type = SquareTypes.EMPTY;
        if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].block == SquareTypes.EMPTY) {
            CreateObstacles(col, row, square, SquareTypes.NONE);
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].block == SquareTypes.NONE) {
            square.GetComponent<SpriteRenderer>().enabled = false;
            square.GetComponent<Square>().type = SquareTypes.NONE;
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].block == SquareTypes.BLOCK) {
            //create square block
            GameObject block = Instantiate(blockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            block.transform.SetParent(square.transform);
            block.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f); //Move is forward, so it will be in front of other items
            block.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
            square.GetComponent<Square>().block.Add(block);
            square.GetComponent<Square>().type = SquareTypes.BLOCK;
            block.GetComponent<Square>().type = SquareTypes.BLOCK;
            CreateObstacles(col, row, square, SquareTypes.NONE);
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].block == SquareTypes.DOUBLEBLOCK) {
            //create square block
            GameObject block = Instantiate(blockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            block.transform.SetParent(square.transform);
            block.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f); //Move is forward, so it will be in front of other items
            block.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
            square.GetComponent<Square>().block.Add(block);
            square.GetComponent<Square>().type = SquareTypes.BLOCK;
            block.GetComponent<Square>().type = SquareTypes.BLOCK;
            block = Instantiate(blockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            block.transform.SetParent(square.transform);
            block.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f); //Move is forward, so it will be in front of other items
            block.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
            square.GetComponent<Square>().block.Add(block);
            square.GetComponent<Square>().type = SquareTypes.BLOCK;
            block.GetComponent<Square>().type = SquareTypes.BLOCK;
            // The second block shows the doubleBlock sprite and draws above the first.
            block.GetComponent<SpriteRenderer>().sprite = doubleBlock;
            block.GetComponent<SpriteRenderer>().sortingOrder = 1;
            CreateObstacles(col, row, square, SquareTypes.NONE);
        }
    }

    /// <summary>
    /// Adds an obstacle child to a square. Because &amp;&amp; binds tighter than ||, each branch
    /// fires either when the file holds that obstacle and type is NONE, or when type names the
    /// obstacle outright, whatever the file says; FallingDown uses the second form to spread
    /// THRIVING. Branches are tested in order, so only the first match is built. Ingredient squares
    /// come only from the file and get a type but no child.
    /// </summary>
    private void CreateObstacles(int col, int row, GameObject square, SquareTypes type) {

        if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.WIREBLOCK && type == SquareTypes.NONE || type == SquareTypes.WIREBLOCK) {
            GameObject wireBlock = Instantiate(wireBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            wireBlock.transform.SetParent(square.transform);
            wireBlock.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f); //Move is forward, so it will be in front of other items
            wireBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            square.GetComponent<Square>().block.Add(wireBlock);
            square.GetComponent<Square>().type = SquareTypes.WIREBLOCK;
            wireBlock.GetComponent<SpriteRenderer>().sortingOrder = 3;
            wireBlock.GetComponent<Square>().type = SquareTypes.WIREBLOCK;
            // Wire blocks also set the square's cage hit points from GameControl.cageHP.
            square.GetComponent<Square>().SetCage(SingletonMB<GameControl>.Instance.cageHP);
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.SOLIDBLOCK && type == SquareTypes.NONE || type == SquareTypes.SOLIDBLOCK) {
            GameObject solidBlock = Instantiate(solidBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            solidBlock.transform.SetParent(square.transform);
            solidBlock.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f); //Move is forward, so it will be in front of other items
            solidBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            square.GetComponent<Square>().block.Add(solidBlock);
            solidBlock.GetComponent<SpriteRenderer>().sortingOrder = 3;
            square.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;
            solidBlock.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.DOUBLESOLIDBLOCK && type == SquareTypes.NONE || type == SquareTypes.DOUBLESOLIDBLOCK) {
            GameObject solidBlock = Instantiate(solidBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            solidBlock.transform.SetParent(square.transform);
            solidBlock.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f); //Move is forward, so it will be in front of other items
            solidBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            square.GetComponent<Square>().block.Add(solidBlock);
            solidBlock.GetComponent<SpriteRenderer>().sortingOrder = 3;
            square.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;
            solidBlock.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;
            //double
            solidBlock = Instantiate(solidBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            solidBlock.transform.SetParent(square.transform);
            solidBlock.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f); //Move is forward, so it will be in front of other items
            solidBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            square.GetComponent<Square>().block.Add(solidBlock);
            // The second solid block carries the doubleSolidBlock sprite at a higher sorting order
            // than the first.
            solidBlock.GetComponent<SpriteRenderer>().sprite = doubleSolidBlock;
            solidBlock.GetComponent<SpriteRenderer>().sortingOrder = 4;
            square.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;
            solidBlock.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.UNDESTROYABLE && type == SquareTypes.NONE || type == SquareTypes.UNDESTROYABLE) {
            GameObject undesBlock = Instantiate(undesroyableBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            undesBlock.transform.SetParent(square.transform);
            undesBlock.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f); //Move is forward, so it will be in front of other items
            undesBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            square.GetComponent<Square>().block.Add(undesBlock);
            square.GetComponent<Square>().type = SquareTypes.UNDESTROYABLE;
            undesBlock.GetComponent<Square>().type = SquareTypes.UNDESTROYABLE;
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.THRIVING && type == SquareTypes.NONE || type == SquareTypes.THRIVING) {
            GameObject thrivBlock = Instantiate(thrivingBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            thrivBlock.transform.SetParent(square.transform);
            thrivBlock.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f); //Move is forward, so it will be in front of other items
            thrivBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            thrivBlock.GetComponent<SpriteRenderer>().sortingOrder = 3;
            // A thriving block replaces the item on its square by destroying it.
            if(square.GetComponent<Square>().item != null) {
                Destroy(square.GetComponent<Square>().item.gameObject);
            }
            square.GetComponent<Square>().block.Add(thrivBlock);
            square.GetComponent<Square>().type = SquareTypes.THRIVING;
            thrivBlock.GetComponent<Square>().type = SquareTypes.THRIVING;
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.INGREDIENT_A) {
            square.GetComponent<Square>().type = SquareTypes.INGREDIENT_A;
        } else if(SingletonMB<GameControl>.Instance.levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.INGREDIENT_B) {
            square.GetComponent<Square>().type = SquareTypes.INGREDIENT_B;
        }
    }

    /// <summary>
    /// Extra step added to extraItemEvery by caged squares during a drag; FallingDown resets it to
    /// 0.
    /// </summary>
    public int extraCageAddItem = 0;
    /// <summary>
    /// Fills empty squares column by column, bottom row first. With falling false, every enterable
    /// empty square gets an item in place. With falling true, a square under a solid obstacle is
    /// left empty, since the test reads (empty and nothing solid above) or not falling.
    /// </summary>
    private void GenerateNewItems(bool falling = true) {
        for(int col = 0; col < maxCols; col++) {
            for(int row = maxRows - 1; row >= 0; row--) {
                if(GetSquare(col, row) != null) {
                    if(GetSquare(col, row).IsNone() == false && GetSquare(col, row).CanGoInto()) {
                        if(GetSquare(col, row).item == null) {
                            if(GetSquare(col, row).item == null && GetSquare(col, row).IsHaveSolidAbove() == false || !falling)
                                GetSquare(col, row).GenItem(falling);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both this refresh and NoMatches run only while Playing: they play the shuffle sound, show
    /// TextEffects[4] or [3], enter RegenLevel and rebuild the items after 1 s.
    /// </summary>
    public void Item_FieldRefresh() {
        StartCoroutine(FieldRefreshCor());
    }
    private IEnumerator FieldRefreshCor() {
        if(gameStatus == GameState.Playing) {
            SoundBase.Instance.PlaySound(SoundBase.Instance.SE_boost_shuffle);
            TextEffects[4].gameObject.SetActive(true);
            gameStatus = GameState.RegenLevel;
            yield return new WaitForSeconds(1.0f);
            ReGenLevel();
        }
    }

    public void NoMatches() {
        StartCoroutine(NoMatchesCor());
    }
    private IEnumerator NoMatchesCor() {
        if(gameStatus == GameState.Playing) {
            SoundBase.Instance.PlaySound(SoundBase.Instance.SE_boost_shuffle);
            TextEffects[3].gameObject.SetActive(true);
            gameStatus = GameState.RegenLevel;
            yield return new WaitForSeconds(1.0f);
            ReGenLevel();
        }
    }

    /// <summary>
    /// Replaces the items on the field. In RegenLevel the old items fade out through SmoothDestroy;
    /// in any state other than Playing they are destroyed with effects; while Playing, none are
    /// removed first. New items are generated without falling and bombs are topped up. Setting
    /// Playing restarts the tip check before OnLevelLoaded is raised.
    /// </summary>
    public void ReGenLevel() {
        itemsHided = false;
        DragBlocked = true;
        if(gameStatus != GameState.Playing && gameStatus != GameState.RegenLevel) {
            DestroyItems(false);
        } else if(gameStatus == GameState.RegenLevel) {
            DestroyItems(true);
        }
        GenerateNewItems(false);
        StartCoroutine(InitBombs());
        DragBlocked = false;
        gameStatus = GameState.Playing;
        OnLevelLoaded();
    }
    /// <summary>
    /// Counts moves made with a chain of three or more; PrepareGame resets it.
    /// </summary>
    public int moveID;
    public int lastRandColor;
    public bool onlyFalling = false;
    /// <summary>
    /// Recolors items until no group of three remains. Each item in a found group gets its color
    /// plus its index in the group, and GetMatches runs again until it finds nothing. Pre-boosts
    /// are applied afterwards, and a RegenLevel state switches back to Playing. With onlyFalling
    /// true, no new items are generated and DragBlocked is left as it is.
    /// </summary>
    private IEnumerator RegenMatches(bool onlyFalling = false) {
        if(gameStatus == GameState.RegenLevel)
            yield return new WaitForSeconds(0.5f);
        if(!onlyFalling) GenerateNewItems(false);
        else onlyFalling = true;
        yield return new WaitForFixedUpdate();
        List<List<Item>> combs = GetMatches(FindSeparating.NONE);
        do {
            foreach(List<Item> comb in combs) {
                int colorOffset = 0;
                foreach(Item item in comb) {
                    // Successive items in a group receive color + 0, color + 1, color + 2 and so
                    // on.
                    item.GenColor(item.color + colorOffset);
                    colorOffset++;
                }
            }
            combs = GetMatches(FindSeparating.NONE);
        } while(combs.Count > 0);
        yield return new WaitForFixedUpdate();
        SetPreBoosts();

        if(!onlyFalling) {
            DragBlocked = false;
        }
        onlyFalling = false;
        if(target == Target.BOMBS) {
            StartCoroutine(InitBombs());
        }
        if(gameStatus == GameState.RegenLevel) {
            gameStatus = GameState.Playing;
        }
        yield break;
    }

    /// <summary>
    /// Applies boosts bought before play. A colorful bomb boost spends one item, spawns the
    /// colorful_mix effect at (0, -5) and resets its count. A stripe boost spends one item and
    /// turns that many random normal items into stripes. Playing is set here only when no colorful
    /// bomb was used.
    /// </summary>
    void SetPreBoosts() {
        bool NoColorful = true;
        if(ItemManager.BoostColorfullBomb > 0) {
            SingletonMB<ItemManager>.Instance.DeleteGameItem(GameItemType.Colorful_bomb, true);
            GameObject effectboost = Instantiate(Resources.Load("Prefabs/Effects/colorful_mix")) as GameObject;
            effectboost.transform.position = Vector3.zero + Vector3.up * -5;
            ItemManager.BoostColorfullBomb = 0;
            NoColorful = false;
        }
        if(ItemManager.BoostStriped > 0) {
            SingletonMB<ItemManager>.Instance.DeleteGameItem(GameItemType.Stripes, true);
            foreach(Item item in GetRandomItems(ItemManager.BoostStriped)) {
                // Random.Range with int arguments excludes the upper bound, so nextType is cast
                // from 1 or 2.
                item.nextType = (ItemsTypes)UnityEngine.Random.Range(1, 3);
                item.ChangeType();
                SoundBase.Instance.PlaySound(SoundBase.Instance.SE_flower);
            }
            ItemManager.BoostStriped = 0;
        }

        if(NoColorful) {
            gameStatus = GameState.Playing;
        }
    }
    /// <summary>
    /// Collects INGREDIENT items among the Item-tagged objects; with i at 0 or above, only those of
    /// color 1000 + i, and with the default -1, all of them.
    /// </summary>
    public List<Item> GetIngredients(int i = -1) {
        List<Item> items = new List<Item>();
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        foreach(var item in foundItems) {
            if(i > -1) {
                if(item.GetComponent<Item>().currentType == ItemsTypes.INGREDIENT && item.GetComponent<Item>().color == 1000 + i) {
                    items.Add(item.GetComponent<Item>());
                }
            } else if(item.GetComponent<Item>().currentType == ItemsTypes.INGREDIENT) {
                items.Add(item.GetComponent<Item>());
            }

        }
        return items;
    }

    /// <summary>
    /// Destroys every tagged item except ingredients, using DestroyItem(false) when withoutEffects
    /// is false and SmoothDestroy when it is true.
    /// </summary>
    public void DestroyItems(bool withoutEffects = false) {
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        foreach(var item in foundItems) {
            if(item != null)
                if(item.GetComponent<Item>().currentType != ItemsTypes.INGREDIENT)
                    if(!withoutEffects) {
                    item.GetComponent<Item>().DestroyItem(false);
                } else {
                    item.GetComponent<Item>().SmoothDestroy();
                }
        }
    }

    /// <summary>
    /// When run as a coroutine, starts the cascade after 0.2 s.
    /// </summary>
    public IEnumerator FindMatchDelay() { 
        yield return new WaitForSeconds(0.2f);
        FindMatches();
    }

    /// <summary>
    /// Starts FallingDown, which destroys the chain in destroyAnyway and refills the field; callers
    /// set DragBlocked first, and FallingDown clears it when it is done.
    /// </summary>
    public void FindMatches() {
        StartCoroutine(FallingDown());
    }

    /// <summary>
    /// Items already placed in a group during the latest GetMatches scan, filled by
    /// Square.FindMatchesAround; each call replaces it.
    /// </summary>
    public Hashtable countedSquares;
    /// <summary>
    /// Scans every square column by column and asks each one not yet counted to gather its
    /// connected group, returning groups of at least matches items (3 by default). A square whose
    /// item an earlier group already took is skipped, so each group is listed once.
    /// </summary>
    public List<List<Item>> GetMatches(FindSeparating separating = FindSeparating.NONE, int matches = 3) {
        newCombines = new List<List<Item>>();
        countedSquares = new Hashtable();
        countedSquares.Clear();
        for(int col = 0; col < maxCols; col++) {
            for(int row = 0; row < maxRows; row++) {
                if(GetSquare(col, row) != null && !countedSquares.ContainsValue(GetSquare(col, row).item)) {
                    List<Item> newCombine = GetSquare(col, row).FindMatchesAround(separating, matches, countedSquares);
                    if(newCombine.Count >= matches) {
                        newCombines.Add(newCombine);
                    }
                }
            }
        }

        return newCombines;
    }

    /// <summary>
    /// Coroutine form of the same scan with its own local table; it appends to the existing
    /// newCombines and sets matchesGot when done.
    /// </summary>
    private IEnumerator GetMatchesCor(FindSeparating separating = FindSeparating.NONE, int matches = 3, bool Smooth = true) {
        Hashtable countedSquares = new Hashtable();
        for(int col = 0; col < maxCols; col++) {
            for(int row = 0; row < maxRows; row++) {
                if(GetSquare(col, row) != null && !countedSquares.ContainsValue(GetSquare(col, row).item)) {
                    List<Item> newCombine = GetSquare(col, row).FindMatchesAround(separating, matches, countedSquares);
                    if(newCombine.Count >= matches) {
                        newCombines.Add(newCombine);
                    }
                }
            }
        }
        matchesGot = true;
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Waits 0.5 s, then until nothing is falling, then starts a cascade.
    /// </summary>
    IEnumerator CheckFallingAtStart() {
        yield return new WaitForSeconds(0.5f);
        while(!IsAllItemsFallDown()) {
            yield return new WaitForSeconds(0.1f);
        }
        FindMatches();
    }

    /// <summary>
    /// True when any item in the groups finds more than two vertical matches around its square; the
    /// first such item becomes lastDraggedItem if none is set yet.
    /// </summary>
    public bool CheckExtraPackage(List<List<Item>> rowItems) {
        foreach(List<Item> items in rowItems) {
            foreach(Item item in items) {
                if(item.square.FindMatchesAround(FindSeparating.VERTICAL).Count > 2) {
                    if(lastDraggedItem == null) { lastDraggedItem = item; }
                    return true;
                }
            }
        }
        return false;
    }

    public GameObject flower;

    /// <summary>
    /// The cascade loop started by FindMatches. Each pass destroys the chain in destroyAnyway,
    /// waits for destroy animations, lets items fall and drops new ones in. It repeats while any
    /// item still has an empty square near it or destroyAnyway has gained entries, such as
    /// ingredients on the bottom row. Afterwards it removes stray items, may spread a thriving
    /// block, checks win or loss, shows a combo text, unblocks input, ticks bombs and records their
    /// timers.
    /// </summary>
    private IEnumerator FallingDown() {
        bool throwflower = false;
        extraCageAddItem = 0;
        bool nearEmptySquareDetected = false;
        int combo = 0;
        // Animations of all current items are stopped first; the size of this list also bounds the
        // stray-item check after the loop.
        List<Item> itemsBeforeMove = GetItems();
        for(int i = 0; i < itemsBeforeMove.Count; i++) {
            Item item = itemsBeforeMove[i];
            if(item != null)
                item.anim.StopPlayback();
        }
        while(true) {
            yield return new WaitForSeconds(0.1f);
            combinedItems.Clear();
            // combo is the chain length of the latest pass, used for combo bonuses and the closing
            // text.
            combo = destroyAnyway.Count;
            if(destroyAnyway.Count >= extraItemEvery) {
                nextExtraItems = destroyAnyway.Count / (int)extraItemEvery;
            }
            int destroyArrayCount = destroyAnyway.Count;
            int iCounter = 0;
            foreach(Item item in destroyAnyway) {
                iCounter++;

                // Items with a pending type change are skipped here.
                if(item.nextType == ItemsTypes.NORMAL) {
                    // A square whose cage will not break on this hit keeps its item, which only
                    // goes back to sleep. Either way, the last item in the chain fires the
                    // gathered stripes.
                    if(item.square.IsCageGoingToBroke()) {
                        if(iCounter == destroyArrayCount) {
                            DestroyGatheredExtraItems(item);
                        }
                        // Every extraItemEvery-th item in the chain releases one pooled flower
                        // from its position, but only when GetRandomItems(1) finds a normal item;
                        // a chain of 13 sends flowers from items 6 and 12.
                        if(iCounter % extraItemEvery == 0) {
                            startPosFlowers.Add(item.transform.position);
                            List<Item> items = GetRandomItems(1);
                            int cc = 0;
                            foreach(Item itm in items) {
                                DragBlocked = true;
                                throwflower = true;

                                GameObject flowerParticle = GetFlowerFromPool();

                                flowerParticle.GetComponent<Flower>().StartFly(item.transform.position);
                                cc++;
                            }
                        }
                        // The 0.03 s wait between destroys staggers the effects along the chain.
                        yield return new WaitForSeconds(0.03f);
                        // Chains longer than three add a bonus per item: 5 items give (5 - 3) *
                        // scoreForCombo = 20 each at the default value of 10.
                        if(combo > 3) {
                            item.PlusScore = (combo - 3) * scoreForCombo;
                        } else {
                            item.PlusScore = 0;
                        }
                        item.DestroyItem(true, string.Empty, true, false);
                    } else 
                    {
                        if(iCounter == destroyArrayCount) {
                            DestroyGatheredExtraItems(item);
                        }
                        item.SleepItem();
                    }
                }
            }
            destroyAnyway.Clear();
            // When the last dragged item is about to change type, waits 0.5 s before falling
            // starts.
            if(lastDraggedItem != null) {
                if(lastDraggedItem.nextType != ItemsTypes.NORMAL) {
                    yield return new WaitForSeconds(0.5f);
                }
                lastDraggedItem = null;
            }
            while(!IsAllDestoyFinished()) {
                yield return new WaitForSeconds(0.1f);
            }
            // Runs FallOut on every square 20 times over, bottom row first in each column.
            for(int i = 0; i < 20; i++) {
                for(int col = 0; col < maxCols; col++) {
                    for(int row = maxRows - 1; row >= 0; row--) {
                        if(GetSquare(col, row) != null) {
                            GetSquare(col, row).FallOut();
                        }
                    }
                }
            }
            if(nearEmptySquareDetected == false) {
                yield return new WaitForSeconds(0.2f);
            }
            // Ingredients on the lowest usable squares are added to destroyAnyway here, which
            // forces another pass so they are collected.
            CheckIngredient();
            for(int col = 0; col < maxCols; col++) {
                for(int row = maxRows - 1; row >= 0; row--) {
                    if(GetSquare(col, row) != null && GetSquare(col, row).IsNone() == false && GetSquare(col, row).item != null) {
                        GetSquare(col, row).item.StartFalling();
                    }
                }
            }
            yield return new WaitForSeconds(0.2f);
            // Refills with falling true, so squares under a solid obstacle stay empty.
            GenerateNewItems(true);
            yield return new WaitForSeconds(0.1f);
            while(!IsAllItemsFallDown()) {
                yield return new WaitForSeconds(0.1f);
            }
            nearEmptySquareDetected = false;
            for(int col = 0; col < maxCols; col++) {
                for(int row = maxRows - 1; row >= 0; row--) {
                    if(GetSquare(col, row) != null && GetSquare(col, row).IsNone() == false) {
                        // Any item with an empty square near it means more can fall, so the loop
                        // runs again.
                        if(GetSquare(col, row).item != null && GetSquare(col, row).item.GetNearEmptySquares()) {
                            nearEmptySquareDetected = true;
                        }
                    }
                }
            }
            if(destroyAnyway.Count > 0) {
                nearEmptySquareDetected = true;
            }
            if(nearEmptySquareDetected == false) {
                break;
            }
        }
        // Among the first itemsBeforeMove.Count entries of GetItems, any item whose square points
        // at a different item is destroyed.
        List<Item> fallenItems = GetItems();
        for(int i = 0; i < itemsBeforeMove.Count; i++) {
            if(fallenItems.Count > i) {
                Item item = fallenItems[i];
                if(item != null) {
                    if(item != item.square.item) {
                        Destroy(item.gameObject);
                    }
                }
            }
        }
        // Thriving spread, skipped when a thriving block was destroyed this move. THRIVING squares
        // are visited column by column, bottom row first, and each tries its hexagon neighbours
        // with a 1 in 5 chance apiece. It converts the first EMPTY neighbour that holds a NORMAL
        // item; all loops then stop, so at most one new thriving block appears per move.
        if(thrivingBlockDestroyed == false) {
            bool thrivingBlockSelected = false;
            for(int col = 0; col < maxCols; col++) {
                if(thrivingBlockSelected)
                    break;
                for(int row = maxRows - 1; row >= 0; row--) {
                    if(thrivingBlockSelected)
                        break;
                    if(GetSquare(col, row) != null) {
                        if(GetSquare(col, row).type == SquareTypes.THRIVING) {
                            List<Square> sqList = GetHexagonAround(GetSquare(col, row));
                            foreach(Square sq in sqList) {
                                if(sq.CanFallInto() && UnityEngine.Random.Range(0, 5) == 0
                                    && sq.type == SquareTypes.EMPTY && sq.item != null
                                    && sq.item.currentType == ItemsTypes.NORMAL) {
                                    CreateObstacles(sq.col, sq.row, sq.gameObject, SquareTypes.THRIVING);
                                    thrivingBlockSelected = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        thrivingBlockDestroyed = false;
        // Skipped while an ingredient is still flying, because that flight runs CheckWinLose when
        // it lands.
        if(gameStatus == GameState.Playing && !ingredientFly) {
            CheckWinLose();
        }
        // Combo texts, shown only while Playing: more than 10 items shows TextEffects[2], more
        // than 8 shows [1], and more than 4 shows [0], each with its sound.
        if(combo > 10 && gameStatus == GameState.Playing) {
            TextEffects[2].SetActive(true);
            SoundBase.Instance.PlaySound(SoundBase.Instance.SE_fantastic_text);
        } else if(combo > 8 && gameStatus == GameState.Playing) {
            TextEffects[1].SetActive(true);
            SoundBase.Instance.PlaySound(SoundBase.Instance.SE_great_text);
        } else if(combo > 4 && gameStatus == GameState.Playing) {
            TextEffects[0].SetActive(true);
            SoundBase.Instance.PlaySound(SoundBase.Instance.SE_good_text);
        }

        combo = 0;
        nextExtraItems = 0;
        gatheredTypes.Clear();
        startPosFlowers.Clear();
        // Input is unblocked here; PreWinAnimationsCor waits on DragBlocked to know that a cascade
        // has ended.
        DragBlocked = false;
        yield return new WaitForEndOfFrame();
        // BroadcastMessage calls BombTick on every component under the field, once per finished
        // cascade.
        GameField.BroadcastMessage("BombTick");
        List<Item> boardItems = GetItems();
        // Timers are read after the tick, so InitBombs can restore the current values after a
        // regeneration.
        bombTimers.Clear();
        foreach(Item item in boardItems) {
            if(item.currentType == ItemsTypes.BOMB) {
                bombTimers.Add(item.bombTimer);
            }
        }
        if(gameStatus == GameState.Playing) {
            StartCoroutine(TipsManager.THIS.CheckPossibleCombines());
        }
    }

    public List<Item> highlightedItems = new List<Item>();
    /// <summary>
    /// Shows on an item which lines the gathered stripes would clear, using the same rule as
    /// DestroyGatheredExtraItems. ClearHighlight(true) first empties highlightedItems, and the
    /// striped items of the chain are then collected into it.
    /// </summary>
    public void CheckHighlightExtraItem(Item item) {
        ClearHighlight(true);
        foreach(Item i in destroyAnyway) {
            if(i.currentType == ItemsTypes.HORIZONTAL_STRIPPED || i.currentType == ItemsTypes.VERTICAL_STRIPPED) {
                highlightedItems.Add(i);
            }
        }
        if(gatheredTypes.Count > 1) {
            item.SetHighlight(ItemsTypes.HORIZONTAL_STRIPPED);
            item.SetHighlight(ItemsTypes.VERTICAL_STRIPPED);
        }
        foreach(ItemsTypes type in gatheredTypes) {
            if(type == ItemsTypes.HORIZONTAL_STRIPPED) {
                item.SetHighlight(ItemsTypes.HORIZONTAL_STRIPPED);
            } else {
                item.SetHighlight(ItemsTypes.VERTICAL_STRIPPED);
            }
        }
    }

    /// <summary>
    /// Does nothing unless boost is true; then it empties highlightedItems and turns off cage glow
    /// and highlight on every square.
    /// </summary>
    public void ClearHighlight(bool boost = false) {
        if(!boost)
            return;
        highlightedItems.Clear();
        for(int col = 0; col < maxCols; col++) {
            for(int row = 0; row < maxRows; row++) {
                if(GetSquare(col, row) != null) {
                    GetSquare(col, row).SetActiveCage(false);
                    GetSquare(col, row).HighLight(false);
                }
            }
        }
    }
    /// <summary>
    /// Reset to false by ReGenLevel.
    /// </summary>
    public bool itemsHided = false;
    /// <summary>
    /// Clears the field column by column outward from col, 0.3 s per column: one coroutine goes
    /// right starting at col, and the other goes left from col - 1. Only the sweep with more
    /// columns starts the cascade, after its last column. Example with 7 columns: col 2 sweeps 5
    /// columns right and 2 left, and 2 &lt;= 4 gives the cascade to the right sweep; for col 5, 5
    /// &gt; 1 gives it to the left sweep.
    /// </summary>
    public void DestroyDoubleBomb(int col) {
        StartCoroutine(DestroyDoubleBombCor(col));
        StartCoroutine(DestroyDoubleBombCorBack(col));
    }
    private IEnumerator DestroyDoubleBombCor(int col) {
        for(int i = col; i < maxCols; i++) {
            List<Item> items = GetColumn(i);
            foreach(Item item in items) {
                if(item != null) {
                    item.DestroyItem(true, string.Empty, true, false);

                }
            }
            yield return new WaitForSeconds(0.3f);
        }
        if(col <= maxCols - col - 1) {
            FindMatches();
        }
    }

    private IEnumerator DestroyDoubleBombCorBack(int col) {
        for(int i = col - 1; i >= 0; i--) {
            List<Item> items = GetColumn(i);
            foreach(Item item in items) {
                if(item != null) {
                    item.DestroyItem(true, string.Empty, true, false);
                }
            }
            yield return new WaitForSeconds(0.3f);
        }
        if(col > maxCols - col - 1) {
            FindMatches();
        }
    }

    /// <summary>
    /// Maps col and row to the squaresArray index row * maxCols + col. Unclamped lookups return
    /// null outside the grid; safe lookups clamp into it, so col -1 reads column 0, and neighbour
    /// queries at an edge return the edge square again.
    /// </summary>
    public Square GetSquare(int col, int row, bool safe = false) {
        if(safe == false) {
            if(row >= maxRows || col >= maxCols || row < 0 || col < 0) {
                return null;
            }
            return SingletonMB<GameControl>.Instance.squaresArray[row * maxCols + col];
        }
        row = Mathf.Clamp(row, 0, maxRows - 1);
        col = Mathf.Clamp(col, 0, maxCols - 1);
        return SingletonMB<GameControl>.Instance.squaresArray[row * maxCols + col];
    }

    /// <summary>
    /// False while any Item-tagged object lacks an Item component, or is destroying with its
    /// animation not yet finished.
    /// </summary>
    private bool IsAllDestoyFinished() {
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        foreach(var item in foundItems) {
            Item foundItem = item.GetComponent<Item>();
            if(foundItem == null) {
                return false;
            }

            if(foundItem.destroying)
                if(foundItem.animationFinished == false) {
                    return false;
                }
        }
        return true;
    }
    /// <summary>
    /// Returns true at once during PreWinAnimations, so waits on it end immediately; otherwise
    /// false while any tagged object lacks an Item or is still falling.
    /// </summary>
    private bool IsAllItemsFallDown() {
        if(gameStatus == GameState.PreWinAnimations) return true;
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        foreach(var item in foundItems) {
            Item foundItem = item.GetComponent<Item>();
            if(foundItem == null) {
                return false;
            } else if(foundItem.falling == true) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Grid coordinates as (col, row), not world space.
    /// </summary>
    public Vector2 GetPosition(Item item) {
        return GetPosition(item.square);
    }
    public Vector2 GetPosition(Square square) {
        return new Vector2(square.col, square.row);
    }
    /// <summary>
    /// Uses clamped lookups, so an out-of-range row reads the nearest edge row; entries are null
    /// for squares without an item.
    /// </summary>
    public List<Item> GetRow(int row) {
        List<Item> items = new List<Item>();
        for(int i = 0; i < maxCols; i++) {
            items.Add(GetSquare(i, row, true).item);
        }
        return items;
    }
    public List<Square> GetRowSquare(int row) {
        List<Square> items = new List<Square>();
        for(int i = 0; i < maxCols; i++) {
            items.Add(GetSquare(i, row, true));
        }
        return items;
    }

    public List<Item> GetColumn(int col) {
        List<Item> items = new List<Item>();
        for(int i = 0; i < maxRows; i++) {
            items.Add(GetSquare(col, i, true).item);
        }
        return items;
    }
    public List<Square> GetColumnSquare(int col) {
        List<Square> items = new List<Square>();
        for(int i = 0; i < maxRows; i++) {
            items.Add(GetSquare(col, i, true));
        }
        return items;
    }
    /// <summary>
    /// A square can appear twice when both of its tests hold.
    /// </summary>
    public List<Square> GetColumnSquaresObstacles(int col) {
        List<Square> items = new List<Square>();
        for(int i = 0; i < maxRows; i++) {
            if(GetSquare(col, i, true).IsHaveDestroybleObstacle()) {
                items.Add(GetSquare(col, i, true));
            }
            if(GetSquare(col, i, true).block.Count > 0) {
                items.Add(GetSquare(col, i, true));
            }
        }
        return items;
    }
    public List<Square> GetRowSquaresObstacles(int row) {
        List<Square> items = new List<Square>();
        for(int i = 0; i < maxCols; i++) {
            if(GetSquare(i, row, true).IsHaveDestroybleObstacle()) {
                items.Add(GetSquare(i, row, true));
            }
            if(GetSquare(i, row, true).block.Count > 0) {
                items.Add(GetSquare(i, row, true));
            }
        }
        return items;
    }
    /// <summary>
    /// Picks up to count distinct items at random from those that are NORMAL now and next, are not
    /// being destroyed and do not sit on a WIREBLOCK square. count is capped by the number of
    /// tagged objects and then by the candidates, so the retry loop always ends; zero or less
    /// returns an empty list. Example: asking for 5 with 3 candidates returns all 3 in random
    /// order.
    /// </summary>
    public List<Item> GetRandomItems(int count) {
        List<Item> items = new List<Item>();
        List<Item> pickedItems = new List<Item>();
        if(count <= 0) return pickedItems;
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        if(foundItems.Length < count) count = foundItems.Length;
        foreach(var item in foundItems) {
            // Selected  NORMAL
            if(!item.GetComponent<Item>().destroying && item.GetComponent<Item>().currentType == ItemsTypes.NORMAL && item.GetComponent<Item>().nextType == ItemsTypes.NORMAL) {
                if(item.GetComponent<Item>().square.type != SquareTypes.WIREBLOCK)
                    items.Add(item.GetComponent<Item>());
            }
        }
        if(items.Count < count) count = items.Count;
        while(pickedItems.Count < count) {
            Item item = items[UnityEngine.Random.Range(0, items.Count)];
            if(pickedItems.IndexOf(item) < 0)
                pickedItems.Add(item);
        }
        return pickedItems;
    }
    /// <summary>
    /// Every tagged item whose current type is not NORMAL.
    /// </summary>
    private List<Item> GetAllExtraItems() {
        List<Item> items = new List<Item>();
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        foreach(var item in foundItems) {

            if(item.GetComponent<Item>().currentType != ItemsTypes.NORMAL) {
                items.Add(item.GetComponent<Item>());
            }
        }
        return items;
    }
    /// <summary>
    /// The 3 by 3 block around the square, center included; clamped lookups mean edge squares
    /// repeat, and entries may be null.
    /// </summary>
    public List<Item> GetItemsAround(Square square) {
        int posX = square.col;
        int posY = square.row;
        List<Item> items = new List<Item> { };
        for(int i = posY - 1; i <= posY + 1; i++) {
            for(int j = posX - 1; j <= posX + 1; j++) {
                items.Add(GetSquare(j, i, true).item);
            }
        }
        return items;
    }
    /// <summary>
    /// The square and its six neighbours in the offset column layout, seven entries, with clamped
    /// edges. Odd columns are drawn 0.9 lower, so their side neighbours sit at row and row + 1,
    /// while even columns use row and row - 1. Example: for (3, 4) the extra pair is (2, 5) and (4,
    /// 5); for (2, 4) it is (1, 3) and (3, 3).
    /// </summary>
    public List<Square> GetHexagonAround(Square square) {
        int posX = square.col;
        int posY = square.row;
        List<Square> squares = new List<Square> { };
        squares.Add(GetSquare(posX, posY, true));

        squares.Add(GetSquare(posX - 1, posY, true));
        squares.Add(GetSquare(posX + 1, posY, true));

        squares.Add(GetSquare(posX, posY - 1, true));
        squares.Add(GetSquare(posX, posY + 1, true));

        if(posX != 0 && posX % 2 != 0) {
            squares.Add(GetSquare(posX - 1, posY + 1, true));
            squares.Add(GetSquare(posX + 1, posY + 1, true));
        } else {
            squares.Add(GetSquare(posX - 1, posY - 1, true));
            squares.Add(GetSquare(posX + 1, posY - 1, true));
        }
        return squares;
    }
    /// <summary>
    /// Up to four orthogonal neighbours' items, skipping those in exceptList and, when COLOR is not
    /// -1, those of another color; with clamped lookups, an edge square can list itself.
    /// </summary>
    public List<Item> GetItemsCross(Square square, List<Item> exceptList = null, int COLOR = -1) {
        if(exceptList == null) {
            exceptList = new List<Item>();
        }
        int posX = square.col;
        int posY = square.row;
        List<Item> items = new List<Item> { };
        Item itemm = GetSquare(posX - 1, posY, true).item;
        if(exceptList.IndexOf(itemm) <= -1)
            if(itemm.color == COLOR || COLOR == -1)
                items.Add(itemm);
        itemm = GetSquare(posX + 1, posY, true).item;
        if(exceptList.IndexOf(itemm) <= -1)
            if(itemm.color == COLOR || COLOR == -1)
                items.Add(itemm);
        itemm = GetSquare(posX, posY - 1, true).item;
        if(exceptList.IndexOf(itemm) <= -1)
            if(itemm.color == COLOR || COLOR == -1)
                items.Add(itemm);
        itemm = GetSquare(posX, posY + 1, true).item;
        if(exceptList.IndexOf(itemm) <= -1)
            if(itemm.color == COLOR || COLOR == -1)
                items.Add(itemm);
        return items;
    }
    /// <summary>
    /// Items on the grid in row-major order, skipping empty squares.
    /// </summary>
    public List<Item> GetItems() {
        List<Item> items = new List<Item>();
        for(int i = 0; i < maxRows; i++) {
            for(int j = 0; j < maxCols; j++) {
                if(GetSquare(j, i) != null) {
                    if(GetSquare(j, i).item  != null) {
                        items.Add(GetSquare(j, i, true).item);
                    }
                }
            }
        }
        return items;
    }
    public List<Square> GetSquares() {
        List<Square> items = new List<Square>();
        for(int i = 0; i < maxRows; i++) {
            for(int j = 0; j < maxCols; j++) {
                if(GetSquare(j, i) != null) {
                    items.Add(GetSquare(j, i));
                }
            }
        }
        return items;
    }
    /// <summary>
    /// Gives every tagged item of the color the new type. A stripe request picks nextType at
    /// random, cast from 1 or 2, for each item; a NORMAL request also queues the items in
    /// destroyAnyway for the next cascade.
    /// </summary>
    public void SetTypeByColor(int color, ItemsTypes nextType) {
        GameObject[] foundItems = GameObject.FindGameObjectsWithTag("Item");
        foreach(var item in foundItems) {
            if(item.GetComponent<Item>().color == color) {
                if(nextType == ItemsTypes.HORIZONTAL_STRIPPED || nextType == ItemsTypes.VERTICAL_STRIPPED) {
                    item.GetComponent<Item>().nextType = (ItemsTypes)UnityEngine.Random.Range(1, 3);
                } else {
                    item.GetComponent<Item>().nextType = nextType;
                }
                item.GetComponent<Item>().ChangeType();
                if(nextType == ItemsTypes.NORMAL) {
                    destroyAnyway.Add(item.GetComponent<Item>());
                }
            }
        }
    }
    public void SetColorToRandomItems() {
        StartCoroutine(SetColorToRandomItemscCor());
    }
    /// <summary>
    /// One random color below colorLimit goes to a third of the tagged items, with integer
    /// division, so 49 items give 16, each 0.01 s apart and with the appear animation.
    /// </summary>
    private IEnumerator SetColorToRandomItemscCor() {
        int color = UnityEngine.Random.Range(0, colorLimit);
        List<Item> items = GetRandomItems(GameObject.FindGameObjectsWithTag("Item").Length / 3);
        foreach(Item item in items) {
            yield return new WaitForSeconds(0.01f);
            item.SetColor(color);
            item.anim.SetTrigger("appear");
        }
    }

    /// <summary>
    /// Queues each ingredient on the lowest usable square of each column into destroyAnyway, so
    /// FallingDown collects it.
    /// </summary>
    public void CheckIngredient() {
        int row = maxRows;
        List<Square> items = GetBottomRow();
        foreach(Square square in items) {
            if(square.item != null) {
                if(square.item.currentType == ItemsTypes.INGREDIENT) {
                    destroyAnyway.Add(square.item);
                }
            }
        }
    }

    /// <summary>
    /// For each column, the lowest square whose type is not NONE; a column made only of NONE
    /// squares adds nothing.
    /// </summary>
    public List<Square> GetBottomRow() {
        List<Square> bottom = new List<Square>();
        int bottomIndex = 0;
        for(int col = 0; col < maxCols; col++) {
            for(int row = maxRows - 1; row >= 0; row--) {
                Square currentSquare = GetSquare(col, row, true);
                if(currentSquare.type != SquareTypes.NONE) {
                    bottom.Add(currentSquare);
                    bottomIndex++;
                    break;
                }
            }
        }
        return bottom;
    }

    /// <summary>
    /// Starts the idle animation on every item, then waits one fixed step.
    /// </summary>
    private IEnumerator StartIdleCor() {
        for(int col = 0; col < maxCols; col++) {
            for(int row = 0; row < maxRows; row++) {
                if(GetSquare(col, row, true).item != null) {
                    GetSquare(col, row, true).item.StartIdleAnim();
                }
            }
        }
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Spawns the stripe effect at the object, turned 90 degrees for vertical, and destroys it
    /// after 3 s.
    /// </summary>
    public void StrippedShow(GameObject obj, bool horrizontal) {
        GameObject ef = Instantiate(stripesEffect, obj.transform.position, Quaternion.identity) as GameObject;
        if(!horrizontal) {
            ef.transform.Rotate(Vector3.back, 90.0f);
        }
        Destroy(ef, 3.0f);
    }
    /// <summary>
    /// Adds value to the score, doubled during PreWinAnimations, then updates the bar and stars.
    /// The optional label uses color as an index into scoresColors and keeps its default color when
    /// the index is out of range; it is parented to the score canvas and removed after 1.4 s.
    /// </summary>
    public void PopupScore(int value, Vector3 pos, int color) {
        if(gameStatus == GameState.PreWinAnimations) {
            value *= 2;
        }
        GameControl.Score += value;
        UpdateBar();
        CheckStars();
        if(showPopupScores) {
            GameObject g = Instantiate(popupScore, pos, Quaternion.identity) as GameObject;
            g.transform.GetComponentInChildren<Text>().text = string.Empty + value;
            if(color <= scoresColors.Length - 1) {
                g.transform.GetComponentInChildren<Text>().color = scoresColors[color];
                g.transform.GetComponentInChildren<Outline>().effectColor = scoresColorsOutline[color];
            }
            g.transform.SetParent(tfCanvasScore);
            g.transform.localScale = Vector3.one / 1.5f;
            Destroy(g, 1.4f);
        }
    }
    /// <summary>
    /// The expression reduces to Score / star3: star1 / (star1 * 100 / star3) is star3 / 100,
    /// multiplying by 100 gives star3, and the outer * 100 and / 100 cancel. Example: with star3 at
    /// 3000, a score of 1500 fills the bar to 0.5.
    /// </summary>
    private void UpdateBar() {
        ProgressBarScript.Instance.UpdateDisplay(GameControl.Score * 100.0f / (star1 / (star1 * 100.0f / star3) * 100) / 100f);
    }
    /// <summary>
    /// Stars only rise, each step requiring the previous count, and each star animation plays its
    /// sound only when it is first turned on, so repeated calls do not replay sounds.
    /// </summary>
    private void CheckStars() {
        if(GameControl.Score >= star1 && GameControl.Stars <= 0) {
            GameControl.Stars = 1;
        }
        if(GameControl.Score >= star2 && GameControl.Stars <= 1) {
            GameControl.Stars = 2;
        }
        if(GameControl.Score >= star3 && GameControl.Stars <= 2) {
            GameControl.Stars = 3;
        }
        if(GameControl.Score >= star1) {
            if(!star1Anim.activeSelf)
                SingletonMB<AudioManager>.Instance._Play("SE_getstar1");
            star1Anim.SetActive(true);
        }
        if(GameControl.Score >= star2) {
            if(!star2Anim.activeSelf)
                SingletonMB<AudioManager>.Instance._Play("SE_getstar2");
            star2Anim.SetActive(true);
        }
        if(GameControl.Score >= star3) {
            if(!star3Anim.activeSelf)
                SingletonMB<AudioManager>.Instance._Play("SE_getstar3");
            star3Anim.SetActive(true);
        }
    }
}
