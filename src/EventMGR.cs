/*
 * Runs the battle's flow around the fight: a pre-battle timeline that a controller button can
 * skip, the fade into the punch rush sequence, and victory and lose screens that wait for input
 * before loading scene 1. Time.timeScale is held at 0 while the movie plays, during the punch rush
 * lead-in and after a result. The fade coroutines are handed endMovieEvent or ToPunchRushEvent,
 * and those events carry the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.Events;

using SceneSelect;

public class EventMGR : MonoBehaviour
{
    public bool isInvalidPose { get; set; }
    public BattleBGM battleBGM;
    public GameObject victoryUI;
    public GameObject loseUI;
    public GameObject reticle;
    private GameObject skipText;
    public GameObject skipText_japanese;
    public GameObject skipText_english;
    public JoyconInputManager jcInputMGR;
    public TimeCount timer;

    public PlayableDirector preBattleTimeline;
    public PlayableDirector punchRushTimeline;
    public SoundManagar_01 soundManagar;
    public GameObject preBattleMovieStage;
    public GameObject punchRushStage;
    public Fade fadeMGR_punchRush;
    public Fade fadeMGR_preBattle;

    public UnityEvent endMovieEvent;
    public UnityEvent ToPunchRushEvent;

    [SerializeField]
    private SceneManagerScript sceneManager;
    /// <summary>
    /// canBackTitle is set by Victory or Lose, pressedSkipButton makes the skip run only once, and
    /// canSkipMovie is cleared once the movie ends or never plays.
    /// </summary>
    private bool canBackTitle = false;
    private bool pressedSkipButton = false;
    private bool canSkipMovie = true;

    public HandController_02[] handControllers;
    public GameObject[] hpBars;
    public int punchRushCount { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        timer.CountStart();
        sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManagerScript>();

        if(preBattleMovieStage == null)
        {
            return;
        }

        // An inactive movie stage means the fight starts at once: HP bars and reticle are shown
        // and skipping is disabled.
        if (!preBattleMovieStage.activeSelf)
        {
            for(int i = 0; i < hpBars.Length; i++)
            {
                hpBars[i].GetComponentInChildren<CanvasGroup>().alpha = 1f;
            }
            reticle.SetActive(true);

            canSkipMovie = false;
        }
        else
        {
            // Otherwise the skip prompt follows the saved language setting, and time is frozen
            // while the timeline plays.
            skipText = PlayerSaveData.isEnglishMode ? skipText_english : skipText_japanese;
            skipText.SetActive(true);
            isInvalidPose = true;
            Time.timeScale = 0f;

            preBattleTimeline.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canSkipMovie)
        {
            if(preBattleTimeline != null)
            {
                if (pressedSkipButton)
                    return;

                // Skip is read from controller 1's PLUS press; after it, the early return above
                // keeps the fade from starting twice.
                if (jcInputMGR.ButtonPressed(1, Joycon.Button.PLUS, JoyconInputManager.Type.Down))
                {
                    pressedSkipButton = true;
                    StartCoroutine(fadeMGR_preBattle.FadeOut(0.5f, 1.0f, endMovieEvent));
                }
            }
        }

        // After a result, time is re-frozen every frame. A D-pad down press on controller 1, or a
        // left click when no controller is connected, restores the time scale before loading scene
        // 1.
        if (canBackTitle)
        {
            Time.timeScale = 0f;

            if (jcInputMGR.isConected == true)
            {
                if (jcInputMGR.ButtonPressed(1, Joycon.Button.DPAD_DOWN, JoyconInputManager.Type.Down))
                {
                    Debug.Log("Bが押された");
                    Time.timeScale = 1f;
                    sceneManager.FadeAndLoad(1);
                }
            }else
            {
                if (Input.GetMouseButtonDown(0)) {
                    Time.timeScale = 1f;
                    sceneManager.FadeAndLoad(1);
                }
            }           
        }
    }

    /// <summary>
    /// Unfreezes time, shows HP bars and reticle, clears the fade and hides the movie stage.
    /// </summary>
    public void GameStart()
    {
        isInvalidPose = false;
        canSkipMovie = false;

        preBattleTimeline.Stop();
        for (int i = 0; i < hpBars.Length; i++)
        {
            hpBars[i].GetComponentInChildren<CanvasGroup>().alpha = 1f;
        }
        fadeMGR_preBattle.ResetAlpha(0f);
        Time.timeScale = 1f;
        reticle.SetActive(true);
        preBattleMovieStage.SetActive(false);
    }

    public void EndPreBattleMovie()
    {
        // If the player already skipped, the skip's fade is already running. skipText is only
        // assigned when Start played the movie.
        if(pressedSkipButton == true)
        {
            return;
        }

        canSkipMovie = false;
        skipText.SetActive(false);
        StartCoroutine(fadeMGR_preBattle.FadeOut(0.5f, 1f, endMovieEvent));
    }

    public void BeforePunchRush()
    {
        // Poses are blocked and time is frozen while the fade out runs ahead of ToPunchRushEvent.
        punchRushCount++;
        isInvalidPose = true;
        StartCoroutine(fadeMGR_punchRush.FadeOut(1f, 1f, ToPunchRushEvent));
        Time.timeScale = 0f;
    }

    public void StartPunchRush()
    {
        battleBGM.SetBlockPlay();
        StartCoroutine(fadeMGR_punchRush.FadeIn(0.1f));
        punchRushStage.SetActive(true);
        punchRushTimeline.Play();
    }

    public void Victory()
    {
        soundManagar.GetCreatedPfCASource(transform.position, 35, true).Play();
        timer.CountStop();
        victoryUI.SetActive(true);
        canBackTitle = true;

        // Hides hpBars[i] for each hand controller index, so hpBars needs at least as many entries
        // as handControllers; Lose does the same.
        for (int i = 0; i < handControllers.Length; i++)
        {
            handControllers[i].windSoundSource.Pause(true);
            hpBars[i].SetActive(false);
        }
    }

    public void Lose()
    {
        soundManagar.GetCreatedPfCASource(transform.position, 36, true).Play();
        loseUI.SetActive(true);
        canBackTitle = true;

        for (int i = 0; i < handControllers.Length; i++)
        {
            handControllers[i].windSoundSource.Pause(true);
            hpBars[i].SetActive(false);
        }
    }

    public void SetIsInvalidPose(bool b)
    {
        isInvalidPose = b;
    }
}
