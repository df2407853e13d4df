/*
 * Runs one round of a path-drawing game from menu to result. Update drives a numbered state
 * machine in which one countdown, gameTimer, is reused by every state. StartGame resets the path
 * and spawns items through GenerateLevel. During play each tap adds a path point, the head point
 * walks toward the tap, and CheckLevel tests the head against the spawned items to end the round
 * through Loose or Win. Unlocked levels, best stars and the sound setting are kept in PlayerPrefs,
 * and openLevel rebuilds the level list after each win.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    //GA
    public GoogleAnalyticsV3 gAnalitycs;
    AdmobAdvertisments ads;

    public GameObject ui;
    public GameObject menu, levels;
    public GameObject timerLogo, catLogo;
    public GameObject adBtn, radBtn;
    public WinMenuController endDialog;
    /// <summary>
    /// Number of consecutive levels that share one floor sprite; SetDayMode and SetNightMode divide
    /// curLevel by it.
    /// </summary>
    public int bgForLevels = 12;

    public FaderController fader;

    public Text counterText;
    public Text timerText;
    public Text gotText;
    public Text resText;

    public TextFader hintText;
    public TextFader waitText;

    FootController foots;
    /// <summary>
    /// Cat path as a polyline: the last element is the moving head that CheckLevel tests and
    /// FootController draws, and earlier elements are fixed corners.
    /// </summary>
    System.Collections.Generic.List<Vector3> points;
    /// <summary>
    /// Target of the latest tap; the head moves toward it by catStep each frame.
    /// </summary>
    Vector3 catPos;
    Vector3 catStep;
    public SpriteRenderer catTpl;
    public Sprite[] floorsSpritesDay;
    public Sprite[] floorsSpritesNight;
    public Sprite catsStart, catFail, catWin;
    public SpriteRenderer floor;

    int gameState = 0; // 0 - menu, 1 - show counter, 2 - show go, 3 - game, 4 - loose, 5 - win, 6 - showPopup;
    /// <summary>
    /// Set to -1 by Loose to mark a lost round for showEndDialog; after a win it holds 0 to 3.
    /// </summary>
    int starsCount = 0;
    float gameTimer = 0;
    /// <summary>
    /// Makes the red timer animation and the purring stop happen once per round.
    /// </summary>
    bool redStarted = false;

    public Levels levelsInfo;
    /// <summary>
    /// Number of bonuses in the current level; the round is won when openedBonus reaches it.
    /// </summary>
    int levelBonusCnt = 0;
    int openedBonus = 0;
    public Transform level;
    /// <summary>
    /// Prefab templates. GenerateLevel gives each position a different template while unused ones
    /// remain.
    /// </summary>
    public LevelItemController[] bonus;
    public LevelItemController[] trap;
    /// <summary>
    /// Template indices not yet used in the current pass of GenerateLevel.
    /// </summary>
    System.Collections.Generic.List<int> notUsed;

    /// <summary>
    /// Items spawned for this round. CheckLevel tests only these, not every child of level.
    /// </summary>
    System.Collections.Generic.List<LevelItemController> items;

    public LevelListController levelsList;

    //Sounds
    public GameObject[] sound_on;
    public GameObject[] sound_off;
    public GameObject sounds;
    public TutorialController tutorial;
    public AudioSource musicLevel;
    public AudioSource musicMenu;
    public AudioSource SoundButton;
    public AudioSource SoundFear;
    public AudioSource SoundHappy;
    public AudioSource SoundPurring;
    public AudioSource SoundVictory;

    public SelfAdSystem selfAd;

    int curLevel = 0;

    /// <summary>
    /// SetParams overwrites these defaults from the input fields; atLevelTime is the play time in
    /// seconds for levels from 2 on.
    /// </summary>
    int bFC = 5;
    int tFC = 2;
    int atLevelTime = 5;

    public InputField bF;
    public InputField tF;
    public InputField lF;

    public bool AD_REMOVED = true;

    /// <summary>
    /// bPres holds whether Escape was down last frame, so backPressed is true only on the first
    /// frame of a press.
    /// </summary>
    bool bPres = false;
    bool backPressed = false;

    /// <summary>
    /// Counts GoMenu calls; every third call shows the self ad.
    /// </summary>
    int sAdCnt = 0;

	void Awake () {
        levelsInfo = new Levels();
        ads = GetComponent<AdmobAdvertisments>();
        gAnalitycs = GetComponent<GoogleAnalyticsV3>();
        // Both ad buttons stay hidden until InitAd decides.
        adBtn.SetActive(false);
        radBtn.SetActive(false);
    }

    void Start()
    {
        foots = GetComponent<FootController>();
        points = new System.Collections.Generic.List<Vector3>();
        items = new System.Collections.Generic.List<LevelItemController>();
        notUsed = new System.Collections.Generic.List<int>();

        // GoMenu runs before SetParams, and this call already counts as the first menu visit for
        // the self-ad counter.
        GoMenu();

        // int.Parse throws if any field does not hold an integer.
        SetParams();
        setSoundAndMusic();

        gAnalitycs.StartSession();

        musicMenu.Play();
    }

    //Say GA
    public void RestoreTransactions()
    {
        SoundButton.Play();
        // The event value is the number of unlocked levels at the time of the tap.
        gAnalitycs.LogEvent(
            new EventHitBuilder()
            .SetEventCategory("Button")
            .SetEventAction("RestoreTransactions")
            .SetEventLabel("Opened")
            .SetEventValue(openedLevel())
            );
        GetComponent<Purchaser>().RestorePurchases();
    }

    //Say GA
    public void BuyAd()
    {
        SoundButton.Play();
        gAnalitycs.LogEvent(
            new EventHitBuilder()
            .SetEventCategory("Button")
            .SetEventAction("BuyAd")
            .SetEventLabel("Opened")
            .SetEventValue(openedLevel())
            );
        GetComponent<Purchaser>().BuyNoAds();
    }

    public void InitAd(bool removed)
    {
        InitAd(removed, false);
    }

    /// <summary>
    /// With ads not removed, the buy button shows unless fail is set; the restore button is hidden
    /// in that branch and never shown here.
    /// </summary>
    public void InitAd(bool removed, bool fail)
    {
        AD_REMOVED = removed;
        if (AD_REMOVED)
        {
            adBtn.SetActive(false);
            Debug.Log("! Set AD removed");
        }
        else
        {
            adBtn.SetActive(!fail);
            radBtn.SetActive(false);
            Debug.Log("! Set AD exists");
        }
        // The ad system is started with ads enabled only when they have not been removed.
        ads.Init(!AD_REMOVED);
    }

    void OnDestroy()
    {
        //Say GA
        gAnalitycs.StopSession();
    }

    public void SetSound(int state)
    {
        // Stored as 1 for on and 0 for off; GetSound falls back to 1, so sound starts on.
        PlayerPrefs.SetInt("sound", state);
    }

    public int GetSound()
    {
        return PlayerPrefs.GetInt("sound", 1);
    }

    public void ClickSound()
    {
        if (GetSound() == 1)
        {
            SetSound(0);
            //Say GA
            gAnalitycs.LogEvent(
            new EventHitBuilder()
            .SetEventCategory("SetSound")
            .SetEventAction("Disabled")
            );
        }
        else
        {
            SetSound(1);
            //Say GA
            gAnalitycs.LogEvent(
            new EventHitBuilder()
            .SetEventCategory("SetSound")
            .SetEventAction("Enabled")
            );
            // The click plays only when enabling, since in the other branch everything is about to
            // be muted.
            SoundButton.Play();
        }
        setSoundAndMusic();
    }

    public void setSoundAndMusic()
    {
        if (GetSound() == 1)
        {
            for (int i = 0; i < sound_off.Length; i++)
            {
                sound_off[i].SetActive(false);
            }
            for (int i = 0; i < sound_on.Length; i++)
            {
                sound_on[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < sound_off.Length; i++)
            {
                sound_off[i].SetActive(true);
            }
            for (int i = 0; i < sound_on.Length; i++)
            {
                sound_on[i].SetActive(false);
            }
        }
        // Every child of sounds must carry an AudioSource, or GetComponent returns null and the
        // mute line fails.
        foreach (Transform child in sounds.transform)
        {
            child.gameObject.GetComponent<AudioSource>().mute = GetSound() != 1;
        }
    }

    public int openedLevel()
    {
        // Number of unlocked levels; indices below it are playable, and the default 1 leaves only
        // level 0 open.
        return PlayerPrefs.GetInt("OpenedLevel", 1);
    }

    public int openedLevelStatus(int level)
    {
        return PlayerPrefs.GetInt("openedLevelStatus_" + (level), 0);
    }

    /// <summary>
    /// Unlocks up to level + 1 and keeps the best star count per level. For example, winning level
    /// 0 stores OpenedLevel 2, which opens indices 0 and 1.
    /// </summary>
    public void openLevel(int level, int stars)
    {
        if (stars > 3)
        {
            stars = 3;
        }
        int open = openedLevel();
        // OpenedLevel never decreases, so replaying an early level does not lock later ones.
        if (level + 2 > open)
        {
            PlayerPrefs.SetInt("OpenedLevel", level + 2);
        }
        int status = openedLevelStatus(level);
        // A worse result never overwrites a better star count.
        if (stars > status)
        {
            PlayerPrefs.SetInt("openedLevelStatus_" + (level), stars);
        }
        levelsList.MakeScreen();
    }

    public void SetParams()
    {
        bFC = int.Parse(bF.text);
        tFC = int.Parse(tF.text);
        atLevelTime = int.Parse(lF.text);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            if (bPres == false)
                backPressed = true;
            else
                backPressed = false;
            bPres = true;
        }
        else
        {
            bPres = false;
            backPressed = false;
        }
        switch (gameState)
        {
            case 0:
                //Menu
                if (backPressed)
                {
                    if (levels.activeSelf)
                    {
                        GoMenu();
                    }
                }
                break;

            case 1:
                //counter
                if (gameTimer > 0)
                {
                    gameTimer -= Time.deltaTime;
                    counterText.gameObject.SetActive(true);
                    // Shows the remaining time rounded up by one. For example, 1.4 s left shows
                    // Round(2.4) = 2.
                    counterText.text = Mathf.Round(gameTimer + 1).ToString();
                }
                else
                {
                    counterText.gameObject.SetActive(false);
                    
                    // The two tutorial levels get a 5 s wait for their hints; other levels get 2
                    // s.
                    if (curLevel == 0)
                    {
                        gameTimer = 5f;
                        tutorial.ShowHintLook();
                    }
                    else if (curLevel == 1)
                    {
                        gameTimer = 5f;
                        tutorial.ShowHintBeware();
                    }
                    else
                    {
                        gameTimer = 2f;
                    }

                    gameState = 2;
                    fader.Fade(1f, 0f, 10f);
                    // The last argument is the wait time divided by the fixed timestep, e.g. 2 s /
                    // 0.02 = 100.
                    waitText.Fade(Localizator.s("wait"), 1f, 0f, gameTimer / Time.fixedDeltaTime);
                }
                
                break;

            case 2:
                //wait				
                if (gameTimer > 0)
                {
                    gameTimer -= Time.deltaTime;
                }
                else
                {
                    // Levels 0 and 1 get 60 s, levels 2 to 5 get atLevelTime, and later levels get
                    // two seconds less. With atLevelTime 5, level 3 has 5 s and level 6 has 3 s.
                    gameState = 3;
                    if (curLevel == 0)
                    {
                        gameTimer = 60f;
                        tutorial.ShowHintSnack();
                    }
                    else if (curLevel == 1)
                    {
                        gameTimer = 60f;
                        tutorial.ShowHintBeware2();
                    }
                    else if (curLevel <= 5)
                    {
                        gameTimer = atLevelTime;
                    }
                    else
                    {
                        gameTimer = atLevelTime - 2;
                    }
                    fader.Fade(0f, 1f, 10f);
                    waitText.Fade(Localizator.s("go"), 1f, 0f, 1f / Time.fixedDeltaTime);
                    redStarted = false;
                }
                break;

            case 3:
                //play				
                if (gameTimer > 0)
                {
                    gameTimer -= Time.deltaTime;
                    // Crossing 3 s starts the red timer animation and stops the purring, once per
                    // round.
                    if(gameTimer <= 3f && !redStarted)
                    {
                        SoundPurring.Stop();
                        redStarted = true;
                        this.timerText.GetComponent<Animator>().Play("TimerRed");
                    }
                    timerText.gameObject.SetActive(true);
                    timerLogo.gameObject.SetActive(true);
                    gotText.gameObject.SetActive(true);
                    catLogo.gameObject.SetActive(true);
                    // Minutes and two-digit seconds of the rounded time; 75.4 s shows 1:15.
                    timerText.text = string.Format("{0}:{1:00}", (int)(Mathf.Round(gameTimer) / 60), (int)(Mathf.Round(gameTimer) % 60));
                }
                else
                {
                    timerText.gameObject.SetActive(false);
                    gameState = 4;
                    gameTimer = 2f;
                    SoundFear.Play();
                    Loose();

                    //Say GA
                    gAnalitycs.LogEvent(
                        new EventHitBuilder()
                        .SetEventCategory("Level")
                        .SetEventAction("Loose")
                        .SetEventLabel("Timer" + curLevel)
                        .SetEventValue(curLevel)
                        );
                }

                if (Input.GetMouseButtonDown(0))
                {
                    Vector3 pos = Input.mousePosition;
                    // The point is projected 10 units from the camera, then given z -1 so the path
                    // sits in front of the floor.
                    pos.z = 10;
                    pos = Camera.main.ScreenToWorldPoint(pos);
                    pos.z = -1;
                    catPos = pos;
                    // The head is duplicated, so the old head stays as a fixed corner and the copy
                    // becomes the new moving head.
                    points.Add(points[points.Count - 1]);
                    // One fortieth of the distance, so the head needs 40 frames to reach the tap
                    // wherever it is.
                    catStep = (catPos - points[points.Count - 1]) / 40f;
                }

                if (backPressed)
                {
                    GoLevels();
                }

                // The head moves only while more than 0.1 units from the target; then it snaps
                // exactly onto it, and items are checked only while it moves.
                if ((points[points.Count - 1] - catPos).magnitude > 0.1f)
                {
                    points[points.Count - 1] += catStep;
                    if (curLevel == 1)
                    {
                        // On level 1 the third hint shows while the head is within 1 unit
                        // vertically of the tutorial mark, and is called again on every such
                        // frame.
                        if (Mathf.Abs(points[points.Count - 1].y - tutorial.tut2pos.y) < 1f)
                        {
                            tutorial.ShowHintBeware3();
                        }
                    }
                    UpdatePath();
                    CheckLevel(points[points.Count - 1]);
                }
                else
                {
                    points[points.Count - 1] = catPos;
                }
                break;

            case 4:
                //Loose				
                if (gameTimer > 0)
                {
                    gameTimer -= Time.deltaTime;
                }
                else
                {
                    // Loss and win both pause 2 s, then show an ad and the end dialog in state 6.
                    gameState = 6;
                    ads.Show(0f);
                    showEndDialog();
                }
                break;

            case 5:
                //Win				
                if (gameTimer > 0)
                {
                    gameTimer -= Time.deltaTime;
                }
                else
                {
                    gameState = 6;
                    ads.Show(0f);
                    showEndDialog();
                }
                break;

            case 6:
                //Popup
                if (backPressed)
                {
                    GoLevels();
                }
                break;
        }
    }

    void UpdatePath()
    {
        foots.MakeFoots(points);
    }

    public void GoMenu()
    {
        SoundButton.Play();
        musicLevel.Stop();
        if (!musicMenu.isPlaying)
        {
            musicMenu.Play();
        }
        SoundPurring.Stop();
        gameState = 0;
        gameTimer = 0;
        menu.SetActive(true);
        levels.SetActive(false);
        endDialog.gameObject.SetActive(false);
        ui.SetActive(false);
        sAdCnt++;
        // Fires on the 3rd, 6th, 9th and later calls; the call from Start counts as the first.
        if (sAdCnt % 3 == 0)
        {
            selfAd.ShowAd();
        }
    }

    public void GoLevels()
    {
        // While only level 0 is unlocked, the level list is skipped and level 0 starts directly.
        if (openedLevel() < 2)
        {
            StartGame(0);
        }
        else
        {
            SoundButton.Play();
            musicLevel.Stop();
            if (!musicMenu.isPlaying)
            {
                musicMenu.Play();
            }
            SoundPurring.Stop();
            gameState = 0;
            gameTimer = 0;
            menu.SetActive(false);
            levels.SetActive(true);
            endDialog.gameObject.SetActive(false);
            ui.SetActive(false);
        }
    }

    public void RepeatGame()
    {
        SoundButton.Play();
        StartGame(curLevel);
    }

    public void GoNextLevel()
    {
        SoundButton.Play();
        // curLevel is advanced before the call, and it stays advanced if StartGame finds no such
        // level and returns to the menu.
        StartGame(curLevel += 1);
    }

    public void StartGame(int level)
    {
        // An index the level data doesn't have sends the player to the menu instead of starting.
        if (levelsInfo.HasLevel(level))
        {
            curLevel = level;
        }
        else
        {
            GoMenu();
            return;
        }

        tutorial.Clear();
        if (!musicLevel.isPlaying)
        {
            musicLevel.Play();
        }
        musicMenu.Stop();
        SoundButton.Play();
        SoundPurring.Play();
        menu.SetActive(false);
        levels.SetActive(false);
        endDialog.gameObject.SetActive(false);
        ui.SetActive(true);
        fader.gameObject.SetActive(true);
        // Enters state 1 with a 2 s countdown; Update then runs the wait and play phases.
        fader.Fade(1f, 1f, 100f);
        waitText.gameObject.SetActive(false);
        gameState = 1;
        gameTimer = 2f;
        counterText.text = Mathf.Round(gameTimer).ToString();
        timerText.gameObject.SetActive(false);
        timerLogo.gameObject.SetActive(false);
        gotText.gameObject.SetActive(false);
        catLogo.gameObject.SetActive(false);
        points.Clear();
        // UpdatePath runs on the empty list to clear the old footprints before the start point is
        // added.
        UpdatePath();
        catPos = levelsInfo.GetLevel(level).GetStart();
        points.Add(catPos);
        catTpl.transform.position = catPos;
        catTpl.sprite = catsStart;
        catTpl.gameObject.SetActive(true);
        // Resets the order raised to 1001 by Win.
        catTpl.sortingOrder = 1;
        GenerateLevel(level);
        //GA
        gAnalitycs.LogEvent(
            new EventHitBuilder()
            .SetEventCategory("Level")
            .SetEventAction("Start")
            .SetEventValue(curLevel)
            );
    }

    void GenerateLevel(int level)
    {
        items.Clear();
        clearLevel();

        levelBonusCnt = levelsInfo.GetLevel(level).bonuses.Length;
        openedBonus = 0;
        gotText.text = openedBonus + "/" + levelBonusCnt;
        notUsed.Clear();
        // Every template index starts out available again for this level.
        for(int i=0;i<bonus.Length;i++)
        {
            notUsed.Add(i);
        }
        Vector3[] its = levelsInfo.GetLevel(level).bonuses;
        for(int i=0;i<its.Length;i++)
        {
            // With 3 templates and 5 bonus positions, the first 3 positions get distinct templates
            // drawn by retrying, and the last 2 reuse random ones.
            int a = Random.Range(0, bonus.Length);
            if (notUsed.Count > 0)
            {
                bool f = false;
                while (f!=true)
                {
                    if (notUsed.Contains(a))
                    {
                        f = true;
                        notUsed.Remove(a);
                        GenerateItem(bonus[a].gameObject, its[i]);
                    }
                    a = Random.Range(0, bonus.Length);
                }
            }
            else
            {
                GenerateItem(bonus[a].gameObject, its[i]);
            }
        }
        notUsed.Clear();
        for (int i = 0; i < trap.Length; i++)
        {
            notUsed.Add(i);
        }
        its = levelsInfo.GetLevel(level).traps;
        for (int i = 0; i < its.Length; i++)
        {
            int a = Random.Range(0, trap.Length);
            if (notUsed.Count > 0)
            {
                bool f = false;
                while (f != true)
                {
                    if (notUsed.Contains(a))
                    {
                        f = true;
                        notUsed.Remove(a);
                        GenerateItem(trap[a].gameObject, its[i]);
                    }
                    a = Random.Range(0, trap.Length);
                }
            }
            else
            {
                GenerateItem(trap[a].gameObject, its[i]);
            }
        }
        // Destroy from clearLevel takes effect only at the end of the frame, so the old children
        // still receive SetNightMode here; only the cleared items list decides collisions.
        SetNightMode();
    }

    void GenerateItem(GameObject tpl, Vector3 position)
    {
        GameObject go = (GameObject)Instantiate(tpl);
        // The stored level coordinate is passed through Levels.cc before use as a world position.
        go.transform.position = Levels.cc(position);
        AddToScene(go);
    }

    public void clearLevel()
    {
        foreach (Transform child in level)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    void AddToScene(GameObject go)
    {
        go.transform.SetParent(level);
        items.Add(go.GetComponent<LevelItemController>());
    }

    void SetDayMode()
    {
        // For example, with bgForLevels 12 level 25 uses sprite 2, or the last sprite if fewer
        // exist.
        int a = curLevel / bgForLevels;
        if (a >= floorsSpritesDay.Length)
        {
            a = floorsSpritesDay.Length - 1;
        }
        floor.sprite = floorsSpritesDay[a];
        // Switching to day also removes the drawn footprints.
        foots.Clear();
        foreach (Transform child in level)
        {
            if (child.GetComponent<LevelItemController>() != null)
            {
                child.GetComponent<LevelItemController>().SetDayMode();
            }
        }
    }

    void SetNightMode()
    {
        int a = curLevel / bgForLevels;
        if (a >= floorsSpritesNight.Length)
        {
            a = floorsSpritesNight.Length - 1;
        }
        floor.sprite = floorsSpritesNight[a];
        foreach (Transform child in level)
        {
            if (child.GetComponent<LevelItemController>() != null)
            {
                child.GetComponent<LevelItemController>().SetNightMode();
            }
        }
    }

    void CheckLevel(Vector3 position)
    {
        // The loop doesn't stop after a hit, so several items can fire on the same step.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].CheckPosition(position))
            {
                // Types 1 and 3 both end the round with Loose. Only type 3 plays the fear sound
                // and logs the trap event. Type 2 is a bonus.
                switch (items[i].type)
                {
                    case 1:
                        gameState = 4;
                        gameTimer = 2f;
                        Loose();
                    break;

                    case 2:
                        openedBonus++;
                        gotText.text = openedBonus + "/" + levelBonusCnt;
                        items[i].PickUp();
                        SoundPurring.Stop();
                        SoundHappy.Play();
                        if (openedBonus >= levelBonusCnt)
                        {
                            // Stars come from the seconds left, rounded: 2.4 s gives 2, 3.2 s
                            // rounds to 3 and is cut to 2, 4.6 s gives 3, and 0.3 s gives 0.
                            starsCount = (int)Mathf.Round(gameTimer);
                            if (starsCount == 3)
                            {
                                starsCount = 2;
                            }
                            if(starsCount > 3)
                            {
                                starsCount = 3;
                            }
                            openLevel(curLevel, starsCount);
                            gameState = 5;
                            gameTimer = 2f;
                            Win();
                        }
                        break;

                    case 3:
                        SoundPurring.Stop();
                        SoundFear.Play();
                        SetDayMode();
                        gameState = 4;
                        gameTimer = 2f;
                        Loose();
                        //Say GA
                        gAnalitycs.LogEvent(
                            new EventHitBuilder()
                            .SetEventCategory("Level")
                            .SetEventAction("Loose")
                            .SetEventLabel("Trap" + curLevel)
                            .SetEventValue(curLevel)
                            );
                        break;
                }
            }
        }
    }

    void Loose()
    {
        // The cat sprite is placed at the path head where the round ended.
        catTpl.transform.position = points[points.Count - 1];
        catTpl.gameObject.SetActive(true);
        catTpl.sprite = catFail;
        catTpl.GetComponent<Animator>().Play("CatWin");
        fader.Fade(1f, 0f, 10f);
        SetDayMode();
        starsCount = -1;
        tutorial.Clear();
    }

    void Win()
    {
        //Say GA
        gAnalitycs.LogEvent(
            new EventHitBuilder()
            .SetEventCategory("Level")
            .SetEventAction("Win")
            .SetEventLabel("level_"+curLevel)
            .SetEventValue(curLevel)
            );
        switch (curLevel)
        {
            // Marks the tutorial hints of levels 0 and 1 as seen once those levels are won.
            case 1: PlayerPrefs.SetInt("isShowedHintBeware", 1); break;
            case 0: PlayerPrefs.SetInt("isShowedHintSnack", 1);break;
        }
        catTpl.transform.position = points[points.Count - 1];
       
        catTpl.gameObject.SetActive(true);
        catTpl.sprite = catWin;
        catTpl.GetComponent<Animator>().Play("CatWin");
        // 1001 puts the cat above a picked-up bonus, which PickUp raises to 1000.
        catTpl.sortingOrder = 1001;
        fader.Fade(1f, 0f, 10f);
        SetDayMode();
        tutorial.Clear();
    }

    void showEndDialog()
    {
        if (starsCount > 3)
        {
            starsCount = 3;
        }
        if (starsCount == -1)
        {
            // curLevel + 1 is passed as the 1-based level number; a loss always shows 0 stars.
            endDialog.Show(false, 0, curLevel + 1);
        }
        else
        {
            SoundVictory.Play();
            endDialog.Show(true, starsCount, curLevel + 1);
        }
    }
}
