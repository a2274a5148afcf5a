/*
 * Runs one drift level: it reads the saved environment index, activates the matching level object
 * and spawns the player vehicle at that level's spawn point. Each physics step then turns drifting
 * into score until the level's minimum is reached. Gameplay UI and the RCC camera stay hidden
 * until BackToGameplay re-enables them and starts the timer. Other objects drive it through
 * Instance, UI buttons, ring callbacks and a LevelFailed message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameplayManager : MonoBehaviour
{
    public static GameplayManager Instance { get; set; }

    public GameObject playerVehicle;
    public GameObject[] levels;
    public LevelInfo[] levelsInfo;
    public GameplayScreensHandler GPSH;

    public GameObject RccCanvas;
    public GameObject RccCamera;
    public GameObject GameplayCanvas;
    public GameObject missionStartAnimCanvas;
    public GameObject instructionPanel;
    private GameObject selectedVehicle;

    void Awake()
    {
        // A duplicate only logs an error; it is not destroyed, and Instance keeps the first
        // manager.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("Found another instance of GameplayManager");
        }
    }

    //objective Rings
    public GameObject ObjectiveScreen;
    public Text ObjectiveText;
    bool rings;
    int levelRings;
    public Text ringsText;

    //drifting system
    public RCC_CarControllerV3 rcc;
    public GameObject drift;
    public Text currentDriftScore;
    public Text levelTotalScore;

    //Level
    int levelNo;
    float levelScore;
    float driftScore;

    //timer
    public Timer timer;
    bool flag;
    bool isScoreDone;

    // Use this for initialization
    void Start()
    {
        //camera and canvas disabling
        RccCamera.SetActive(false);
        // These stay off until BackToGameplay turns them back on.
        RccCanvas.SetActive(false);
        GameplayCanvas.SetActive(false);

        // The selected environment indexes both levels and levelsInfo, so the two arrays must stay
        // the same length and order.
        levelNo = PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Enviroment, 0);

        Debug.Log("Start Func ");
        Debug.Log("Level no " + levelNo + "and position = " + levelsInfo[levelNo].playerPosition.position);

        levelScore = 0;   //initial level score
        levelRings = 0;

        // initCar reads the spawn transform of levelsInfo[levelNo], so levelNo must already be
        // loaded here.
        initCar();
        initLevels();
        ringsText.text = levelRings.ToString() + "/" + levelsInfo[levelNo].totalRings;

        //initialise by fetching from levelinfo
        levelTotalScore.text = levelScore.ToString("F1") + "/" + levelsInfo[levelNo].minScoretoCompleteLevel.ToString();
        rings = false;
        isScoreDone = false;

        flag = true;

        //finding player and its all values from rccscripts
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // FixedUpdate dereferences rcc every step, so a Player-tagged object carrying
        // RCC_CarControllerV3 must exist when Start runs.
        rcc = player.GetComponent<RCC_CarControllerV3>();
    }

    void FixedUpdate()
    {


        // flag makes completion fire only once; isScoreDone then stops further drift scoring.
        if (levelScore >= levelsInfo[levelNo].minScoretoCompleteLevel && flag)
        {

            isScoreDone = true;
            flag = false;
            levelTotalScore.text = levelsInfo[levelNo].minScoretoCompleteLevel.ToString();
            LevelCompleted();
        }


        if (rcc.driftingNow && !isScoreDone)
        {
            // Scoring is per physics step: with a 0.02 s fixed step, one second of drifting adds
            // 15 points, so a minimum of 100 takes about 334 drifting steps.
            driftScore += 0.3f;
            currentDriftScore.text = driftScore.ToString("F1");
            drift.SetActive(true);
            levelScore += .3f;       //add to levelscore
            levelTotalScore.text = levelScore.ToString("F1") + "/" + levelsInfo[levelNo].minScoretoCompleteLevel.ToString();
        }
        else
        {
            // Any non-drifting step resets the current drift counter, so each drift is shown from
            // zero.
            driftScore = 0;
            drift.SetActive(false);
        }


    }
    // called on start to activate the selected level
    void initLevels()
    {
        Debug.Log("Level Init Func");

        // Only the index equal to levelNo is active; every other level object is switched off.
        for (int i = 0; i < levels.Length; i++)
        {
            if (i == levelNo)
            {
                levels[i].SetActive(true);
            }
            else
            {
                levels[i].SetActive(false);
            }
        }
    }

    // called on start to initialise a player
    void initCar()
    {
        Debug.Log("Level no " + levelNo + "and position = " + levelsInfo[levelNo].playerPosition.position);
        selectedVehicle = Instantiate(playerVehicle, levelsInfo[levelNo].playerPosition.position, levelsInfo[levelNo].playerPosition.rotation);
    }

    void ShowInstructionPanel()
    {
        // Shows the panel only while a vehicle exists and its engine is not running.
        if (selectedVehicle != null && !selectedVehicle.GetComponent<RCC_CarControllerV3>().engineRunning)
        {
            Debug.Log("Instruction Panel");
            instructionPanel.SetActive(true);
        }
    }

    public void ResetBtnClicked()
    {
        // Resets to world orientation, putting the vehicle upright and facing world forward.
        selectedVehicle.transform.rotation = Quaternion.identity;
        // Lifts the vehicle two units above where it stands.
        selectedVehicle.transform.position = new Vector3(selectedVehicle.transform.position.x, selectedVehicle.transform.position.y + 2, selectedVehicle.transform.position.z);
        Debug.Log("i m in ResetBtnClicked");
    }

    //marks the rings as completed
    public void ringsCompleted()
    {
        rings = true;
        Debug.Log("riingssss are finished");
    }

    //rings no is updated
    public void upadteRingCount()
    {
        levelRings++;
        // Refreshes the display as collected/total, for example 3/10.
        ringsText.text = levelRings.ToString() + "/" + levelsInfo[levelNo].totalRings;
    }

    //on fading canvas active
    public void BackToGameplay()
    {
        RccCanvas.SetActive(true);
        RccCamera.SetActive(true);
        GameplayCanvas.SetActive(true);
        missionStartAnimCanvas.SetActive(false);

        // The countdown length comes from the selected level's time field.
        timer.StartTimer(levelsInfo[levelNo].time);

    }

    public void SetActiveVehicle(GameObject _rccVehicle)
    {
        // Replaces the vehicle that ResetBtnClicked and ShowInstructionPanel act on.
        selectedVehicle = _rccVehicle;
    }
    #region Gameplay state

    /// <summary>
    /// LevelFailer calls this by name through SendMessage, so renaming it silently breaks failure
    /// handling.
    /// </summary>
    public void LevelFailed()
    {
        GPSH.LevelDidFailedNonStatic();              //non static due to onclick - in unity
    }

    public void LevelCompleted()
    {
        GPSH.LevelDidCompletedNonStatic();
    }

    #endregion

    public void DriftModeToggle()
    {
        // Any behaviour other than Drift switches to Drift; only Drift switches back to Custom.
        if (RCC_Settings.Instance.behaviorType != RCC_Settings.BehaviorType.Drift)
        {
            RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;

        }
        else
        {
            RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Custom;
        }
    }

    /// <summary>
    /// Fades to opaque over one second, waits one second, then fades back out over one second.
    /// </summary>
    public IEnumerator CameraFadeCoroutine()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(1.0f, 1.0f);

        yield return new WaitForSeconds(1.0f);

        iTween.CameraFadeTo(0f, 1.0f);
    }
}
