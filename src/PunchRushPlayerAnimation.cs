/*
 * Plays the player's animation during the punch-rush sequence and closes it. Update forces the
 * time scale to zero every frame. While PunchRushInput's rush is active, a shake of either
 * controller flips the animator's State integer between 0 and 1. DummyFunction applies the
 * finishing damage, lands the player, restores time scale 1, stops the timeline and hides the
 * stage.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

public class PunchRushPlayerAnimation : MonoBehaviour
{
    public EnemyController enemy;
    public PlayerController pc;
    public PlayableDirector playableDirector;

    public JoyconInputManager jim;
    public PunchRushInput punchRushInput;
    public Animator animator;
    public GameObject punchRushStage;
    public GameObject reticle;
    public Fade fadeMGR;

    public int state { get; set; } = 1;
    public float shakeValue = 2f;
    public UnityEvent dummyEvent;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Time.timeScale = 0f;
        if (punchRushInput.isRushTime)
        {
            if (jim.IsShaked(0, shakeValue) || jim.IsShaked(1, shakeValue))
            {
                // The value depends only on how many shakes arrived, not on which side was shaken.
                state = (state == 0) ? 1 : 0;
            }
            animator.SetInteger("State", state);
        }
        
    }

    public void StartPunchRush()
    {
        playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(1);
        reticle.SetActive(false);
    }

    public void BeginSlowMotion()
    {
        // Speed 0.05 plays the timeline at one twentieth of normal speed while the fade runs.
        playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(0.05f);
        StartCoroutine(fadeMGR.FadeOut(1.5f, 1f, dummyEvent));
        Debug.Log("BeginSlowMotion");
    }

    public void DummyFunction()
    {
        Debug.Log("DummyFunction");
        enemy.GetComponent<IDamagable>().AddDamaged(pc.pdb.damage_punchRushFinish);
        pc.SetAction(PlayerController.Action.PunchRushLand);
        fadeMGR.ResetAlpha(0);
        Time.timeScale = 1f;
        playableDirector.Stop();
        punchRushStage.SetActive(false);
        reticle.SetActive(true);
    }
}
