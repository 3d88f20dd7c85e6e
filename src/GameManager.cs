/*
 * Runs the level flow: it keeps LEVEL and BEST_SCORE in PlayerPrefs, picks a level set by mode,
 * and lays each stage of the chosen level out on a pooled BlockController placed along the z axis
 * ahead of the player. A level begins after a camera roll animation (or immediately on restart),
 * play advances through stageCompleted until the last stage moves the player far forward, and a
 * wrong shot goes through gameOver to a delayed game-over panel. Hits add LEVEL points through
 * incrementScore and trigger the glass breaker and exploder. The pool holds three controllers,
 * grown to one hundred for endless mode, and stage indices always address it directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Exploder;
using Exploder.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public LevelData levelController_1;
    public LevelData levelController_2;
    LevelData levelControllerToUse;

    public GameObject blockControllPrefab;
    public GameObject startPanel;

    public Text levelText;

    public Text scoreText;
    public Text bestScoreText;

    public Text gameOverBestScoreText;
    public Text gameOverScoreText;

    public bool isInnerCircleFanning;
    public bool inGame;

    /// <summary>
    /// Pool of reusable stage objects; loadLevel indexes it by stage number, so it must hold at
    /// least as many controllers as the level has stages.
    /// </summary>
    [HideInInspector] private List<BlockController> blockControllerList;
    
    LevelInfo currentLevelInfo;
    /// <summary>
    /// Zero-based index of the stage being played; it also selects the pool entry used by
    /// getCurrentBlockController.
    /// </summary>
    int currentStage;

    public float spaceBetweenStages = 15;

    /// <summary>
    /// Persisted in PlayerPrefs with a default of 1, so each read and write goes to storage rather
    /// than a field.
    /// </summary>
    public int LEVEL
    {
        set { PlayerPrefs.SetInt("LEVEL", value); }
        get { return PlayerPrefs.GetInt("LEVEL", 1); }
    }

    public int BEST_SCORE
    {
        set { PlayerPrefs.SetInt("BEST_SCORE", value); }
        get { return PlayerPrefs.GetInt("BEST_SCORE", 0); }
    }

    public int score;

    bool shouldFanFirstInnerCircle = true;
    [HideInInspector] public ExploderObject exploder;

    public GameObject wrongShootGo;

    public Toggle endlessLevelToggle;

    [HideInInspector]
    public bool isActivelyBreakingGlass;
    bool useEndlessLevels;
    
    
    public GlassBreaker gb;
    int currentLevelTryCount = 1;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// modeChanged is called with shouldRestartLevel false because no level may load before the
    /// pool below exists; ColorManager.init runs after the pool is built and the camera animation
    /// then triggers the first loadLevel.
    /// </summary>
    void Start()
    {
        modeChanged(true, false);

        inGame = false;
        exploder = ExploderSingleton.ExploderInstance;
        isActivelyBreakingGlass = false;
        isInnerCircleFanning = false;
        levelText.text = "LEVEL " + LEVEL;
        scoreText.text = string.Empty;
        bestScoreText.text = string.Empty + BEST_SCORE;

        Application.targetFrameRate = 60;

        blockControllerList = new List<BlockController>();
        for (int i = 0; i < 3; i++)
        {
            BlockController bc = Instantiate(blockControllPrefab).GetComponent<BlockController>();
            bc.gameObject.SetActive(false);
            blockControllerList.Add(bc);
        }
        
        ColorManager.instance.init();
        doCameraRotationAnimation(0.75f);
    }

    /// <summary>
    /// The camera container is rolled 180 degrees, and after waitTime seconds it rotates back to
    /// (270,0,0) over one second; only when that tween completes does loadLevel run.
    /// </summary>
    private void doCameraRotationAnimation(float waitTime)
    {
        Player.instance.resetData();
        Player.instance.cameraContainer.localEulerAngles = new Vector3(270, 0, 180);
        Invoke("doCameraRotationAnimationThread",waitTime);
    }

    void doCameraRotationAnimationThread()
    {
        Player.instance.cameraContainer.DORotate(new Vector3(270, 0, 0), 1, RotateMode.Fast).OnComplete(()=>
        {
            loadLevel();
        });
    }

    /// <summary>
    /// Acts only once a level is loaded (inGame true), resetting the score and hiding the start
    /// panel.
    /// </summary>
    public void startGame()
    {
        if (inGame)
        {
            score = 0;
            startPanel.SetActive(false);
        }
    }

    public InputField customLevelInputField;
    
    public void loadCustomLevel()
    {
        // Int32.Parse throws on empty or non-numeric text and a level below 1 returns, so nothing
        // below runs for bad input.
        int customLevel = Int32.Parse(customLevelInputField.text);
        if (customLevel < 1)
        {
            return;
        }
        // LEVEL is stored before updateThemeIndex and loadLevel because both read it.
        LEVEL = customLevel;
        
        shouldFanFirstInnerCircle = false;
        score = 0;
        Player.instance.setPositionToBase();
        UiManager.instance.ShowGameOverPanel(false);
        ColorManager.instance.updateThemeIndex();
        loadLevel();
        customLevelInputField.text = string.Empty;
        startGame();
    }

    /// <summary>
    /// The try count is reported for the level just finished before LEVEL is incremented, then
    /// reset to 1 for the new level.
    /// </summary>
    public void playNextLevelClicked()
    {
        shouldFanFirstInnerCircle = true;
        UiManager.instance.ShowLevelCompletedPanel(false);
        AnalyticsManager.instance.sendLevelTryCount(LEVEL, currentLevelTryCount);
        LEVEL++;
        currentLevelTryCount = 1;
        Player.instance.setPositionToBase();
        ColorManager.instance.updateThemeIndex();
        doCameraRotationAnimation(0.75f);
    }

    /// <summary>
    /// Reloads the same LEVEL without the camera animation and counts another attempt.
    /// </summary>
    public void restartLevelClicked()
    {
        shouldFanFirstInnerCircle = false;

        score = 0;
        currentLevelTryCount++;
        Player.instance.setPositionToBase();
        UiManager.instance.ShowGameOverPanel(false);
        loadLevel();
    }
   
    /// <summary>
    /// The glass breaker reset waits until the end of the frame in which startBreaking ran.
    /// </summary>
    IEnumerator manualReset()
    {
        yield return new WaitForEndOfFrame();
        gb.reset();
    }

    /// <summary>
    /// Ignored outside play; each hit adds LEVEL points, e.g. level 4 adds 4, and raises the stored
    /// best score when passed.
    /// </summary>
    public void incrementScore(Blocks blocks, Ball ball, float yPos)
    {
        if (inGame)
        {
            isActivelyBreakingGlass = true;
            gb.gameObject.SetActive(true);
            gb.startBreaking(blocks,ball);
            exploder.transform.position = new Vector3(0, yPos + 0.25f,
                blocks.transform.position.z - 0.4f);
            exploder.ExplodeRadius();
            StartCoroutine("manualReset");

            score += LEVEL;
            scoreText.text = string.Empty + score;
            if (score > BEST_SCORE)
            {
                BEST_SCORE = score;
                bestScoreText.text = string.Empty + BEST_SCORE;
            }
        }
    }

    /// <summary>
    /// Growing the pool adds 97 controllers, which takes the starting three to 100, enough for the
    /// at least 95 stages built in endless mode; the check keeps later toggles from growing it
    /// again.
    /// </summary>
    public void endlessLevelStateChanged()
    {
        useEndlessLevels = endlessLevelToggle.isOn;
        
        if (useEndlessLevels)
        {
            if (blockControllerList.Count<100)
            {
                for (int i = 0; i < 97; i++)
                {
                    BlockController bc = Instantiate(blockControllPrefab).GetComponent<BlockController>();
                    bc.gameObject.SetActive(false);
                    blockControllerList.Add(bc);
                }
            }
        }
        
        shouldFanFirstInnerCircle = false;

        score = 0;
        UiManager.instance.ShowGameOverPanel(false);
        startPanel.SetActive(false);
        loadLevel();
    }

    /// <summary>
    /// Picks the level data for LEVEL, builds an endless stage list if that mode is on, then places
    /// and configures one pooled controller per stage.
    /// </summary>
    private void loadLevel()
    {
        wrongShootGo.SetActive(false);
        ballSwitch = true;
        levelText.text = "LEVEL " + LEVEL;
        scoreText.text = string.Empty + score;
        bestScoreText.text = string.Empty + BEST_SCORE;
        currentStage = 0;
        Player.instance.setPositionToBase();

        // Beyond the authored levels, sets of 25 or more loop over indices 10 to 24, e.g. LEVEL 30
        // gives (30-11)%15+10 = 14; smaller sets wrap over all levels, e.g. LEVEL 12 of 10 gives
        // index 1.
        if (LEVEL > levelControllerToUse.levels.Count)
        {
            if (levelControllerToUse.levels.Count>=25)
            {
                currentLevelInfo = levelControllerToUse.levels[(LEVEL-11)%15+10];
            }
            else
            {
                currentLevelInfo = levelControllerToUse.levels[(LEVEL-1)%levelControllerToUse.levels.Count];
            }
           
        }
        else
        {
            currentLevelInfo = levelControllerToUse.levels[LEVEL - 1];
        }
        

        // Endless mode concatenates whole levels' stages until 95 or more are collected; the check
        // comes before each AddRange, so the total can exceed 95.
        if (useEndlessLevels)
        {
            currentLevelInfo = new LevelInfo();
            currentLevelInfo.stages = new List<StageInfo>();
            for (int i = 0; i < levelControllerToUse.levels.Count; i++)
            {
                if (currentLevelInfo.stages.Count>=95)
                {
                    break;
                }
                currentLevelInfo.stages.AddRange(levelControllerToUse.levels[i].stages);
            }
        }
        
        
        foreach (var blockController in blockControllerList)
        {
            blockController.gameObject.SetActive(false);
        }

        // The first stage sits 4.2+3 units ahead of the player at i=0, i.e. 4.2, and stage i after
        // it at 4.2+spaceBetweenStages*i, e.g. 19.2 for i=1 with the default 15; later stages
        // start with their circles hidden and only the first begins fanning.
        for (int i = 0; i < currentLevelInfo.stages.Count; i++)
        {
            GameObject bc = blockControllerList[i].gameObject;
            float spaceStageBetween = 3;
            if (i > 0)
            {
                spaceStageBetween = spaceBetweenStages;
            }

            bc.transform.position = new Vector3(0, 0, Player.instance.transform.position.z + 4.2f + spaceStageBetween * i);
            BlockController bl = bc.GetComponent<BlockController>();
            bc.SetActive(true);
            if (i >= 1)
            {
                bl.innerCircle.gameObject.SetActive(false);
                bl.outerCircle.gameObject.SetActive(false);
            }

            bl.setInfo(currentLevelInfo, i + 1);
            if (i == 0)
            {
                bl.startFanningInnerCircle();
            }
        }
        ColorManager.instance.changeBg();
        Player.instance.resetData();
        inGame = true;
    }

    [HideInInspector]
    public bool isInnerCircleShouldRotate;

    public void refreshAllMaterials()
    {
        foreach (var blockController in blockControllerList)
        {
            blockController.refreshMaterials();
        }
    }
    
    
    public void showLevelCompleted()
    {
        UiManager.instance.ShowLevelCompletedPanel(true);
    }

    /// <summary>
    /// Reaching the stage count ends the level: every stage is hidden and the player flies far
    /// forward; otherwise the finished stage's outer circle stops and the player moves on to the
    /// next.
    /// </summary>
    public void stageCompleted()
    {
        if (inGame)
        {
            PowerRocketManager.instance.ShootFinished();
            currentStage++;
            if (currentStage == currentLevelInfo.stages.Count)
            {
                inGame = false;
                foreach (var bc in blockControllerList)
                {
                    bc.gameObject.SetActive(false);
                }
                Player.instance.moveVeryForward();
            
            }
            else
            {
                blockControllerList[currentStage - 1].outerCircle.StopRotation();
                Player.instance.moveForward();
            }
        }
    }


    /// <summary>
    /// Activates the stage at currentStage and starts its inner circle fanning.
    /// </summary>
    public void doFanning()
    {
        Debug.Log(" $$$ doFanning : "+currentStage);
        blockControllerList[currentStage].gameObject.SetActive(true);
        blockControllerList[currentStage].startFanningInnerCircle();
    }

    public BlockController getCurrentBlockController()
    {
        return blockControllerList[currentStage];
    }

    private bool ballSwitch = true;

    /// <summary>
    /// Each call flips ballSwitch before choosing, and loadLevel sets it to true, so the first ball
    /// of a level gets the first inner material and later balls alternate with the second.
    /// </summary>
    public Material getBallMaterial()
    {
        BlockController blockController = getCurrentBlockController();
        ballSwitch = !ballSwitch;
        if (blockController.innerCircle.isCw)
        {
            if (ballSwitch)
            {
                return ColorManager.instance.getIc2Material();
            }
            else
            {
                return ColorManager.instance.getIcMaterial();
            }
        }
        else
        {
          if (ballSwitch)
            {
                return ColorManager.instance.getIc2Material();
            }
            else
            {
                return ColorManager.instance.getIcMaterial();
            }
        }
    }

    /// <summary>
    /// Capped at five, so remaining life 8 returns 5 and 3 returns 3.
    /// </summary>
    public int getNumberOfPerfectBall()
    {
        int life = getCurrentBlockController().innerCircle.remainingLife;
        if (life >= 5)
        {
            life = 5;
        }

        return life;
    }

    /// <summary>
    /// The marker appears at the ball's height just in front of the hit block, grows to 0.3 over
    /// 0.4 seconds, then resets to 0.1 scale and hides; the panel appears one second later through
    /// delayedGameOver.
    /// </summary>
    public void gameOver(Blocks b, Ball ball)
    {
        inGame = false;
        foreach (var blockController in blockControllerList)
        {
            blockController.outerCircle.StopRotation();
        }

        wrongShootGo.transform.position = new Vector3(0, ball.transform.position.y, b.transform.position.z - 0.65f);
        wrongShootGo.SetActive(true);

        wrongShootGo.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.4f).OnComplete(()=>
        {
            wrongShootGo.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
            wrongShootGo.SetActive(false);
        });

        Player.instance.cameraContainer.DOShakeRotation(0.6f, new Vector3(0.7f, 0.7f, 0f), 15, 35f, true);
        Invoke("delayedGameOver",1f);
        
    }

    void delayedGameOver()
    {
        BallPool.instance.deActiveAllBalls();
        gameOverBestScoreText.text = BEST_SCORE.ToString();
        gameOverScoreText.text = string.Empty + score;
        UiManager.instance.ShowGameOverPanel(true);
        PowerRocketManager.instance.reset();
    }

    /// <summary>
    /// The first mode uses level set 1 with a static inner circle and 0.075 s between balls; the
    /// other uses set 2, a rotating inner circle and 0.12 s. The current level restarts unless the
    /// caller passes false, as Start does.
    /// </summary>
    public void modeChanged(bool isFirstMode, bool shouldRestartLevel = true)
    {
        Debug.Log(" $$$ modeChanged : "+isFirstMode);
        isInnerCircleShouldRotate = !isFirstMode;
        if (isFirstMode)
        {
            levelControllerToUse = levelController_1;
            Player.instance.TIME_INTERVAL_BETWEEN_TWO_BALLS=0.075f;
        }
        else
        {
            levelControllerToUse = levelController_2;
            Player.instance.TIME_INTERVAL_BETWEEN_TWO_BALLS=0.12f;
        }

        if (shouldRestartLevel)
        {
            restartLevelClicked();
        }
    }

}
