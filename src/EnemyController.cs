/*
 * Drives a boss enemy as a state machine stepped in FixedUpdate. DistanceMGR measures the distance
 * to the player, AutoAction picks a new state only while canTransition is true, and ActionMGR runs
 * the handler for the current state. Each handler treats fCount == 0 as its entry step: there it
 * resets its timers and clears canTransition, and afterwards it advances intervalCount and fires
 * one-shot effects gated by eCount or the sound counters. Most handlers end by switching to Turn
 * with fCount reset, and Turn or Move hand control back to AutoAction by setting canTransition.
 * Update overrides the machine with Dead or KnockBack at health thresholds, and
 * UniformLinearMotion carries the body through jumps and slides.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : Character
{
    public enum State
    {
        Idle,
        Move,
        Turn,
        Punch,
        BackStep,
        StoneThrowing,
        BodyPress,
        Dead,
        ChargePunch,
        RockPillar,
        BackJump,
        KnockBack,
        CoreBreak,
        Down,
    }

    /// <summary>
    /// Current state. Any code that sets it must leave fCount at 0, or the new handler will skip
    /// its entry block.
    /// </summary>
    public State state { get; set; }
    public PlayerController pc { get; set; }
    /// <summary>
    /// Entry flag shared by all handlers: 0 means the current state has just been entered, and the
    /// handler raises it to 1 after its setup. Every path that sets canTransition true also leaves
    /// fCount at 0, so AutoAction can switch state without resetting it.
    /// </summary>
    public int fCount { get; set; }
    /// <summary>
    /// Seconds since the current state's entry step; each handler compares it against its own
    /// timeline marks.
    /// </summary>
    public float intervalCount { get; set; }

    public ParameterDatabase_Enemy paramDatabase;

    public float attackValue = 10f;
    public float idleTime = 5f;
    /// <summary>
    /// While true, AutoAction may replace the state on every physics step. Entry blocks set it
    /// false so a running action finishes on its own timeline.
    /// </summary>
    public bool canTransition { get; set; } = true;

    public GameObject rootTfGO; //移動親
    public GameObject centerObj;
    
    public JoyconInputManager jim;
    public SoundManagar_01 soundManager;

    public GameObject rockPf;
    public GameObject rockPillarPf;

    public EnemyAIPalette_01 AIPalette;
    public int[] behaviourNums;
    /// <summary>
    /// Index into AIPalette.behaviours used for every pick. Start takes it from behaviourNums[0],
    /// so that array needs at least one entry.
    /// </summary>
    private int currentBehaviourNum;

    private bool isExitCurrentAnim;

    private GameObject player;
    /// <summary>
    /// Distance from the player to rootTfGO, including height. It is refreshed at the start of each
    /// physics step and again inside Move and Punch.
    /// </summary>
    private float dist;
    private float probabilitySum;
    private float randomValue;
    /// <summary>
    /// mCount is UniformLinearMotion's start flag and lCount its remaining time; a motion is only
    /// initialised while mCount is 0.
    /// </summary>
    private int mCount;
    private float lCount;
    private int soundCount00;
    private int soundCount01;
    private int soundCount02;

    void Awake()
    {
        // Health starts full from the parameter database, and Update's thresholds are fractions of
        // that same maxHp.
        myHp = paramDatabase.maxHp;

        // The player is found by object name, so the scene must hold an object with exactly this
        // name that carries a PlayerController.
        player = GameObject.Find("HHH_Player02");
        pc = player.GetComponent<PlayerController>();
    }

    private Rigidbody rb;
    private Vector3 moveDirection;
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float turnTime;
    private float elapsedTime;
    private Quaternion preRotation;
    private Vector3 postDir;
    private Vector3 prePosition;
    private Vector3 targetPos;

    [SerializeField]
    public GameObject exploPf;

    /// <summary>
    /// Step counter for one-shot effects inside a state, stored as a float and compared with 0, 1
    /// and 2. Handlers reset it at entry or exit, and Punch relies on the previous state having
    /// left it at 0.
    /// </summary>
    private float eCount;

    /// <summary>
    /// Integrated position and velocity of the current UniformLinearMotion; they persist between
    /// calls so each step continues from the last.
    /// </summary>
    private Vector3 position;
    private Vector3 velocity = Vector3.zero;

    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        currentBehaviourNum = behaviourNums[0];
        // canTransition starts true, so on the first FixedUpdate AutoAction may replace this Move
        // with a palette pick before Move runs.
        state = State.Move;
    }

    [SerializeField]
    private float alignmentMoveSpeed = 5f;
    [SerializeField]
    private float alignmentTurnSpeed = 5f;
    public EventMGR eventMGR;
    [SerializeField, Range(0.51f, 2.8f)]
    private float followTime_punch = 1.8f;
    private float bodyPressTime = 3f;
    [SerializeField]
    public float followTime_chargePunch = 2.8f;

    // Update is called once per frame
    void Update()
    {
        // Death waits until the body is below 0.5 on y, so a lethal hit during a jump takes effect
        // on landing. canTransition is cleared so AutoAction cannot replace Dead.
        if(myHp <= 0f && state != State.Dead && transform.position.y < 0.5f)
        {
            Debug.Log("ヴェルゼン死亡");
            canTransition = false;
            intervalCount = 0f;
            fCount = 0;
            state = State.Dead;
        }

        // The first knockback fires once, when health reaches two thirds of paramDatabase.maxHp;
        // with a maxHp of 300 that is 200 or less. The counter is raised before the airborne and
        // CoreBreak/Down checks, so a threshold crossed in those conditions is used up without a
        // knockback, and the return also skips the one-third check until the next frame.
        if(myHp <= paramDatabase.maxHp / 3f * 2f && maxHp > paramDatabase.maxHp / 3f * 1f && knockBackCount == 0)
        {
            knockBackCount++;
            if (transform.position.y > 0.5f || state == State.CoreBreak || state == State.Down)
                return;
            canTransition = false;
            intervalCount = 0f;
            fCount = 0;
            state = State.KnockBack;
        }

        // Second threshold at one third (100 of 300). If the two-thirds block did not count its
        // threshold, the count jumps straight to 2, so this single knockback consumes both
        // thresholds.
        if (myHp <= paramDatabase.maxHp / 3f * 1f && knockBackCount < 2)
        {
            if(knockBackCount == 0)
            {
                knockBackCount = 2;
            } else
            {
                knockBackCount++;
            }
            if (transform.position.y > 0.5f || state == State.CoreBreak || state == State.Down)
                return;
            canTransition = false;
            intervalCount = 0f;
            fCount = 0;
            state = State.KnockBack;
        }
    }

    /// <summary>
    /// Order matters: dist must be current before AutoAction picks a band, and ActionMGR then runs
    /// the chosen handler in the same step, so its entry block executes at once. Inside
    /// FixedUpdate, Time.deltaTime returns the fixed timestep, and every handler uses it.
    /// </summary>
    private void FixedUpdate()
    {
        DistanceMGR();
        AutoAction();
        ActionMGR();
    }

    /// <summary>
    /// A pending drill-punch ticket forces Idle, and enough close consecutive hits force BackJump.
    /// Otherwise the next state comes from a weighted roll over the palette for the current
    /// distance band.
    /// </summary>
    private void AutoAction()
    {
        //決められた状態に移行しているなら、自動移行を無効化
        if (!canTransition)
        {
            return;
        }

        if (pc.hasDrillPunchTicket)
        {
            state = State.Idle;
            return;
        }

        // AddContinueHitCount raises this count only while the player is within
        // onHitCountDist_backJump, and DistanceMGR clears it once the player is farther. The count
        // therefore tracks hits taken without the player backing off.
        if (continueHitCount >= paramDatabase.continueHitCount_backJump)
        {
            state = State.BackJump;
            continueHitCount = 0;
            return;
        }
        
        // Random.Range with int arguments excludes the upper bound, so the roll runs from 0 to 100
        // inclusive. The first dists[i] greater than dist selects aIPalettes[i]. Within that
        // palette the probabilities are summed, and the first action whose running sum exceeds the
        // roll wins. Example: dists [10, 30], dist 20, probabilities [50, 30, 20] and roll 65 give
        // band 1 and sums of 50 then 80, so actions[1]. A roll not below the band's total leaves
        // the state unchanged for this step.
        randomValue = Random.Range(0, 101);
        probabilitySum = 0f;
        for(int i = 0; i < AIPalette.behaviours[currentBehaviourNum].dists.Count; i++)
        {
            //選定したいdistになっているか（進行状態が確定してなければ、確率を出さない）
            if (dist < AIPalette.behaviours[currentBehaviourNum].dists[i])
            {
                //上記の条件に当てはまっていれば、抽出終了

                for(int j = 0; j < AIPalette.behaviours[currentBehaviourNum].aIPalettes[i].actions.Count; j++)
                {
                    probabilitySum += AIPalette.behaviours[currentBehaviourNum].aIPalettes[i].probabilities[j];
                    if (randomValue < probabilitySum)
                    {
                        state = AIPalette.behaviours[currentBehaviourNum].aIPalettes[i].actions[j];
                        isExitCurrentAnim = false;
                        return;
                    }
                }
                return;
            }else if (AIPalette.behaviours[currentBehaviourNum].dists.Last() <= dist)
            {
                for (int j = 0; j < AIPalette.behaviours[currentBehaviourNum].aIPalettes[AIPalette.behaviours[currentBehaviourNum].aIPalettes.Count - 1].actions.Count; j++)
                {
                    probabilitySum += AIPalette.behaviours[currentBehaviourNum].aIPalettes[AIPalette.behaviours[currentBehaviourNum].aIPalettes.Count - 1].probabilities[j];
                    if (randomValue < probabilitySum)
                    {
                        state = AIPalette.behaviours[currentBehaviourNum].aIPalettes[AIPalette.behaviours[currentBehaviourNum].aIPalettes.Count - 1].actions[j];
                        isExitCurrentAnim = false;
                        return;
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// BackStep has no handler, so no action runs while the state is BackStep.
    /// </summary>
    private void ActionMGR()
    {
        switch (state)
        {
            case State.Idle:
                Idle();
                break;
            case State.Move:
                Move();
                break;
            case State.Turn: 
                Turn();
                break;
            case State.Punch:
                Punch();
                break;
            case State.StoneThrowing:
                StoneThrowing();
                break;
            case State.BodyPress:
                BodyPress();
                break;
            case State.Dead:
                Dead();
                break;
            case State.ChargePunch:
                ChargePunch();
                break;
            case State.RockPillar:
                RockPillar();
                break;
            case State.BackJump:
                BackJump();
                break;
            case State.KnockBack:
                KnockBack();
                break;
            case State.CoreBreak:
                CoreBreak();
                break;
            case State.Down:
                Down();
                break;
            case State.BackStep:
                break;
        }
    }

    /// <summary>
    /// Writes the distance to the text UI on every call, so text must be assigned. It also clears
    /// continueHitCount whenever the player is farther than onHitCountDist_backJump.
    /// </summary>
    private void DistanceMGR()
    {
        dist = (player.transform.position - rootTfGO.transform.position).magnitude;
        text.text = "dist = " + dist.ToString();

        if(dist > paramDatabase.onHitCountDist_backJump)
        {
            continueHitCount = 0;
        }
    }

    /// <summary>
    /// With a drill-punch ticket pending, Idle waits time_idle_afterJustAvoid, otherwise time_idle.
    /// Either way it then clears the ticket and goes to BodyPress if the player is closer than
    /// underFootLine_bodyPress, else to Turn.
    /// </summary>
    private void Idle()
    {
        if(fCount == 0)
        {
            intervalCount = 0f;
            canTransition = false;
            fCount++;
        }

        intervalCount += Time.deltaTime;
        if (pc.hasDrillPunchTicket)
        {
            if (intervalCount > paramDatabase.time_idle_afterJustAvoid)
            {
                pc.hasDrillPunchTicket = false;
                if (dist < paramDatabase.underFootLine_bodyPress)
                {
                    state = State.BodyPress;
                }
                else
                {
                    state = State.Turn;
                }
                fCount = 0;
            }
        }else if(intervalCount > paramDatabase.time_idle)
        {
            pc.hasDrillPunchTicket = false;
            if (dist < paramDatabase.underFootLine_bodyPress)
            {
                state = State.BodyPress;
            } else
            {
                state = State.Turn;
            }
            fCount = 0;
        }
    }

    /// <summary>
    /// Walks straight toward the player on the horizontal plane, facing them at its own height,
    /// until dist drops below endDist_move. It then re-enables AutoAction but leaves the state as
    /// Move, so the next step picks a new action.
    /// </summary>
    private void Move()
    {
        if (fCount == 0)
        {
            canTransition = false;
            fCount++;
        }

        moveDirection = player.transform.position - rootTfGO.transform.position;
        moveDirection.y = 0; //平面上を移動するように、Y成分は0にする
        moveDirection.Normalize(); //正規化

        transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
        rb.MovePosition(transform.position + moveDirection * paramDatabase.speed_move * Time.deltaTime);

        DistanceMGR();

        if(dist < paramDatabase.endDist_move)
        {
            canTransition = true;
            rb.velocity = Vector3.zero;
            fCount = 0;
            eCount = 0f;
        }
    }

    /// <summary>
    /// Rotates from the rotation held at entry toward the player's horizontal direction over
    /// time_turn seconds, with t clamped to 0..1. The target direction is fixed at entry, so a
    /// player who moves during the turn is not tracked.
    /// </summary>
    private void Turn()
    {
        if(fCount == 0)
        {
            preRotation = transform.rotation;
            postDir = player.transform.position - transform.position;
            postDir.y = 0;
            postDir.Normalize();
            elapsedTime = 0f;
            fCount++;
        }

        float t = Mathf.Clamp01(elapsedTime / paramDatabase.time_turn);
        transform.localRotation = Quaternion.Slerp(preRotation, Quaternion.LookRotation(postDir), t);

        elapsedTime += Time.deltaTime;
        if(elapsedTime > paramDatabase.time_turn)
        {
            fCount = 0;
            eCount = 0f;
            // After a back jump, the follow-up is chosen here rather than by AutoAction:
            // Random.Range(0,2) returns 0 or 1, an even split between StoneThrowing and
            // RockPillar. canTransition stays false, so the chosen state starts on the next step.
            if (didBackJump)
            {
                //状態抽選
                if (Random.Range(0,2) == 0)
                {
                    state = State.StoneThrowing;
                    didBackJump = false;
                }
                else
                {
                    state = State.RockPillar;
                    didBackJump = false;
                }
            }
            else
            {
                canTransition = true;
            }
        }
    }

    /// <summary>
    /// Timeline in seconds from entry: a sound at 1, tracking until followTime_punch, and exit at
    /// 2.8. Entry does not reset eCount.
    /// </summary>
    private void Punch()
    {
        if(fCount == 0)
        {
            canTransition = false;
            intervalCount = 0f;
            fCount++;
        }

        intervalCount += Time.deltaTime;

        DistanceMGR();

        if (intervalCount > 1f && eCount == 0f)
        {
            soundManager.GetCreatedPfCASource(transform.position, 25, true).Play();

            eCount++;
        }

        // While tracking, it turns toward the player at turnSpeed_punch and slides to keep within
        // a band. Closer than backSlideLine_punch it slides away; farther than slideLine_punch it
        // slides in.
        if (intervalCount < paramDatabase.followTime_punch)
        {
            moveDirection = player.transform.position - transform.position;
            moveDirection.y = 0;
            moveDirection.Normalize();

            var rot = Quaternion.LookRotation(moveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * paramDatabase.turnSpeed_punch);

            if(dist < paramDatabase.backSlideLine_punch)
            {
                rb.MovePosition(transform.position - moveDirection * paramDatabase.slideSpeed_punch * Time.deltaTime);
            }

            if (dist > paramDatabase.slideLine_punch)
            {
                rb.MovePosition(transform.position + moveDirection * paramDatabase.slideSpeed_punch * Time.deltaTime);
            }
        }
        
        // The 2.8 s exit is fixed here rather than read from paramDatabase. A pending ticket sends
        // it to Turn and skips the BodyPress check.
        if(intervalCount > 2.8)
        {
            fCount = 0;
            eCount = 0f;
            if (pc.hasDrillPunchTicket)
            {
                state = State.Turn;
                return;
            }

            if (dist < paramDatabase.underFootLine_bodyPress)
            {
                state = State.BodyPress;
            }
            else
            {
                state = State.Turn;
            }
        }
    }

    /// <summary>
    /// Spawns a row of five rocks at 2 s, plays a sound at 3.1 s, and returns to Turn at 6 s.
    /// </summary>
    private void StoneThrowing()
    {
        if ( fCount == 0)
        {
            canTransition = false;
            intervalCount = 0f;
            fCount++;
            eCount = 0f;
        }

        intervalCount += Time.deltaTime;

        if(intervalCount > 2f && eCount == 0f)
        {
            eCount++;
            for (int i = 0; i < 5; i++)
            {
                // Spawn points are local offsets x = -10, -5, 0, 5, 10 (from -10 + 5i) at y -2 and
                // z 17, shifted by rootTfGO's local position. TransformPoint then converts them to
                // world space, so the row follows the enemy's facing and scale. Each launch is
                // delayed by 0.8 s plus intervalTime_throwRock per index, so the rocks leave from
                // left to right.
                var newRockPf = Instantiate(rockPf, transform.TransformPoint(new Vector3(-10 + 5 * i, -2f, 17f) + rootTfGO.transform.localPosition), Quaternion.identity);
                newRockPf.GetComponent<ThrowRockScript>().ThrowRock(new WaitForSeconds(0.8f + paramDatabase.intervalTime_throwRock * i), paramDatabase.arrivalTime_throwRock, 0.5f, 20f);
            }
        }

        if(intervalCount > 3.1f && eCount == 1f)
        {
            eCount++;

            soundManager.GetCreatedPfCASource(transform.position, 25, true).Play();
        }


        if (intervalCount > 6f)
        {
            state = State.Turn;
            fCount = 0;
        }
    }

    [SerializeField]
    public GameObject stampEffectPf;

    /// <summary>
    /// Jumps straight up, lands back at its entry position and explodes there, then returns to Turn
    /// at 6 s.
    /// </summary>
    private void BodyPress()
    {
        if(fCount == 0)
        {
            isCompletedMove = false;
            prePosition = transform.position;
            canTransition = false;
            intervalCount = 0f;
            fCount++;
            eCount = 0f;
        }

        intervalCount += Time.deltaTime;

        if (intervalCount > 0.5f && !isCompletedMove)
        {
            if (eCount == 0f)
            {
                var stamp = Instantiate(stampEffectPf, transform.position + new Vector3(0f, 1.7f, 0f), Quaternion.Euler(-90f, 0f, 0f));
                Destroy(stamp, paramDatabase.time_bodyPress);
                eCount++;

                soundManager.GetCreatedPfCASource(rootTfGO.transform.position, 50, true).Play();
            }

            // The motion targets the entry position with an upward start velocity of 100, so the
            // body rises and falls back over time_bodyPress seconds; with time_bodyPress 3 it
            // lifts off at 0.5 s and lands near 3.5 s. The callback resets eCount to 0, which lets
            // the landing block below fire; until then eCount is still 1 from the stamp effect.
            UniformLinearMotion(paramDatabase.time_bodyPress, prePosition, new Vector3(0f, 100f, 0f), () =>
            {
                isCompletedMove = true;
                eCount = 0f;
            });
        }

        // Fires once after landing, since it needs both the elapsed time and the eCount reset by
        // the motion's callback. The landing comes before the 6 s exit only while 0.5 +
        // time_bodyPress is under 6.
        if (intervalCount > paramDatabase.time_bodyPress + 0f && eCount == 0f)
        {
            var exploEffect = Instantiate(exploPf, prePosition, Quaternion.identity);

            eCount++;
            Destroy(exploEffect, 3f);
            soundManager.GetCreatedPfCASource(rootTfGO.transform.position, 51, true).Play();

            soundManager.GetCreatedPfCASource(rootTfGO.transform.position, 32, true).Play();
            soundManager.GetCreatedPfCASource(rootTfGO.transform.position, 34, true).Play();
        }

        if (intervalCount > 6f)
        {
            state = State.Turn;
            fCount = 0;
            eCount = 0f;
        }
    }

    /// <summary>
    /// Plays an explosion at 0.5 s and calls eventMGR.Victory() at 1.5 s, each once through eCount.
    /// It accumulates Time.unscaledDeltaTime instead of Time.deltaTime and never changes state.
    /// </summary>
    private void Dead()
    {
        if(fCount == 0)
        {
            Debug.Log("ヴェルゼンDeadEnter");
            intervalCount = 0f;
            eCount = 0f;
            canTransition = false;

            fCount++;
        }

        intervalCount += Time.unscaledDeltaTime;
        if(intervalCount > 0.5f && eCount == 0f)
        {
            Instantiate(exploPf, transform.position, Quaternion.identity);

            eCount++;
        }

        if(intervalCount > 1.5f && eCount == 1f)
        {
            eCount++;
            eventMGR.Victory();
            Debug.Log("Victory関数呼んだ");
        }
    }

    /// <summary>
    /// Sounds at 0.5, 2.2 and 3.1 s, each gated by its own counter. The enemy tracks the player
    /// until followTime_chargePunch, slides for one second from 3 s, and goes to Turn at 6.067 s.
    /// </summary>
    private void ChargePunch()
    {
        if (fCount == 0)
        {
            soundCount00 = 0;
            soundCount01 = 0;
            soundCount02 = 0;
            intervalCount = 0f;
            canTransition = false;

            isCompletedMove = false;
            fCount++;
        }

        intervalCount += Time.deltaTime;

        if(intervalCount > 0.5f && soundCount00 == 0)
        {
            soundCount00++;
            soundManager.GetCreatedPfCASource(transform.position, 24, true).Play();
        }

        if(intervalCount > 2.2f && soundCount01 == 0)
        {
            soundCount01++;
            soundManager.GetCreatedPfCASource(transform.position, 57, true).Play();
        }

        if(intervalCount > 3.1f && soundCount02 == 0)
        {
            soundCount02++;
            soundManager.GetCreatedPfCASource(transform.position, 25, true).Play();
        }

        if (intervalCount < paramDatabase.followTime_chargePunch)
        {
            // targetPos is recomputed only while tracking, so the slide aims
            // slideLength_chargePunch ahead along the facing held when tracking stopped. If
            // followTime_chargePunch exceeds 3 s, the target keeps moving during the slide,
            // because UniformLinearMotion reads it on every call.
            targetPos = transform.forward * paramDatabase.slideLength_chargePunch + transform.position;
            moveDirection = player.transform.position - transform.position;
            moveDirection.y = 0;
            moveDirection.Normalize();

            var rot = Quaternion.LookRotation(moveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * paramDatabase.turnSpeed_punch);
        }

        if (intervalCount > 3f)
        {
            if (!isCompletedMove)
            {
                // The slide keeps the current height and starts with forward velocity
                // slideInitialValue_chargePunch. UniformLinearMotion's per-step acceleration
                // corrects that start speed so the body arrives in about 1 s.
                UniformLinearMotion(1f, new Vector3(targetPos.x, transform.position.y, targetPos.z), transform.forward * paramDatabase.slideInitialValue_chargePunch, () =>
                {
                    isCompletedMove = true;
                });
            }
        }

        if(intervalCount > 6.067f)
        {
            state = State.Turn;
            fCount = 0;
        }
    }

    /// <summary>
    /// Sounds at 0.45 and 2.2 s, then at 3 s num_pillar pillars, all spawned at y -20 under the
    /// player's horizontal position at that moment and appearing intervalTime_pillar apart. Returns
    /// to Turn at 6.1 s.
    /// </summary>
    private void RockPillar()
    {
        if(fCount == 0)
        {
            canTransition = false;
            intervalCount = 0f;
            fCount++;
            eCount = 0f;
        }

        intervalCount += Time.deltaTime;

        if(intervalCount > 0.45f && eCount == 0f)
        {
            eCount++;
            soundManager.GetCreatedPfCASource(transform.position, 25, true).Play();
        }

        
        if(intervalCount > 2.2f && eCount == 1f)
        {
            eCount++;
            soundManager.GetCreatedPfCASource(transform.position, 51, true).Play();
        }

        if(intervalCount > 3f && eCount == 2f)
        {
            eCount++;
            for (int i = 0; i < paramDatabase.num_pillar; i++)
            {
                var rockPillar = Instantiate(rockPillarPf, new Vector3(player.transform.position.x, -20f, player.transform.position.z), Quaternion.identity);
                rockPillar.GetComponent<RockPillar>().AppearPillar(i * paramDatabase.intervalTime_pillar);

            }
        }

        if(intervalCount > 6.1)
        {
            state = State.Turn;
            fCount = 0;
            eCount = 0f;
        }
    }

    private Vector3 backJumpPos;
    private int continueHitCount = 0;
    /// <summary>
    /// Number of health thresholds already consumed, from 0 to 2. It only grows, so each threshold
    /// triggers at most one knockback.
    /// </summary>
    private int knockBackCount = 0;
    /// <summary>
    /// Set by a UniformLinearMotion callback to stop further motion calls in BodyPress, ChargePunch
    /// and BackJump; each of those resets it at entry.
    /// </summary>
    private bool isCompletedMove;
    /// <summary>
    /// Set at the end of BackJump and consumed by Turn to choose the follow-up attack.
    /// </summary>
    private bool didBackJump;

    /// <summary>
    /// Leaps to a point chosen at entry. A sound plays at 1 s, then comes a two-second arc with
    /// initial upward velocity jumpHeight_backJump, a landing sound from the callback, and Turn at
    /// 4 s with didBackJump set.
    /// </summary>
    private void BackJump()
    {
        if(fCount == 0)
        {
            isCompletedMove = false;
            prePosition = transform.position;
            SelectBackJumpPos();
               
            canTransition = false;
            intervalCount = 0f;
            fCount++;
            eCount = 0f;
        }

        intervalCount += Time.deltaTime;

        if(intervalCount > 1f && !isCompletedMove)
        {
            if(eCount == 0f)
            {
                eCount++;
                soundManager.GetCreatedPfCASource(rootTfGO.transform.position, 50, true).Play();
            }
            UniformLinearMotion(2f, backJumpPos, new Vector3(0f, paramDatabase.jumpHeight_backJump, 0f), () => {
                isCompletedMove = true;
                eCount = 0f;
                soundManager.GetCreatedPfCASource(rootTfGO.transform.position, 51, true).Play();

            });
        }

        if(intervalCount > 4f)
        {
            didBackJump = true;
            state = State.Turn;
            fCount = 0;
            eCount = 0f;
        }
    }

    /// <summary>
    /// A 2.783 s stagger with no movement. The exit resets mCount and sets isCompletedMove, so a
    /// UniformLinearMotion interrupted by this state starts fresh the next time one begins.
    /// </summary>
    private void KnockBack()
    {
        if(fCount == 0)
        {
            intervalCount = 0f;
            eCount = 0f;

            canTransition = false;
            fCount++;
        }
        intervalCount += Time.deltaTime;

        if (intervalCount > 2.783f)
        {
            state = State.Turn;
            fCount = 0;
            eCount = 0f;
            mCount = 0;
            isCompletedMove = true;
        }
    }

    /// <summary>
    /// Same shape as KnockBack, with a 4 s hold.
    /// </summary>
    private void CoreBreak()
    {
        if (fCount == 0)
        {
            intervalCount = 0f;
            eCount = 0f;

            canTransition = false;
            fCount++;
        }
        intervalCount += Time.deltaTime;

        if (intervalCount > 4f)
        {
            state = State.Turn;
            fCount = 0;
            eCount = 0f;
            mCount = 0;
            isCompletedMove = true;
        }
    }

    /// <summary>
    /// Plays a sound at 1.3 s and another on exit at 3.6 s, with the same motion reset as
    /// KnockBack.
    /// </summary>
    private void Down()
    {
        if(fCount == 0)
        {
            Debug.Log("Down入った");
            intervalCount = 0f;
            eCount = 0f;

            canTransition = false;
            fCount++;
        }

        intervalCount += Time.deltaTime;

        if(intervalCount > 1.3f && eCount == 0f)
        {
            eCount++;
            soundManager.GetCreatedPfCASource(transform.position, 48, true).Play();
        }

        if (intervalCount > 3.6f)
        {
            Debug.Log("Down終わり");
            soundManager.GetCreatedPfCASource(transform.position, 49, true).Play();
            state = State.Turn;
            fCount = 0;
            eCount = 0f;
            mCount = 0;
            isCompletedMove = true;
        }
    }

    /// <summary>
    /// Moves the body to targetPos within arrivalTime seconds, starting from velocity initialV,
    /// with one call per physics step. Each step solves d = vT + aT²/2 for the acceleration a that
    /// covers the remaining displacement d in the remaining time T from the current velocity v.
    /// Example: a target equal to the start, v = (0,100,0) and T = 3 give a = 2(0 − 300)/9 ≈ −66.7
    /// upward, a throw that returns in 3 s. Its state lives in fields, so only one motion can run
    /// at a time.
    /// </summary>
    private void UniformLinearMotion(float arrivalTime, Vector3 targetPos, Vector3 initialV, System.Action endEvent)
    {
        if(mCount == 0)
        {
            velocity = initialV;
            position = transform.position;
            lCount = arrivalTime;
            mCount++;
        }

        //速度(v) = 最終的な位置 - 開始時点の位置 / 時間
        Vector3 toVelocity = (targetPos - transform.position);
        Vector3 accelerate = Vector3.zero;
        accelerate += (toVelocity - velocity * lCount) * 2f / (lCount * lCount);
        // Time is decremented after the acceleration is computed. On the step where it runs out,
        // the body is not moved and endEvent fires instead, resetting mCount.
        lCount -= Time.deltaTime;
        if(lCount > 0)
        {
            velocity += accelerate * Time.deltaTime;
            position += velocity * Time.deltaTime;
            
            rb.MovePosition(position);
        } else
        {
            endEvent();
            mCount = 0;
        }
    }

    /// <summary>
    /// Tests eight points at distance jumpDist_backJump around the entry position, stepping by -45°
    /// from +z (i = 0 gives 90°, so cos 0 and sin 1 move only along z). It keeps only points within
    /// 150 of centerObj. At least one point must remain, because the random index is taken from the
    /// filtered list.
    /// </summary>
    private void SelectBackJumpPos()
    {
        var candidatePositions = new List<Vector3>();
        for(int i = 0; i < 8; i++)
        {
            var candidatePos = prePosition;
            var angle = (90 - 45 * i) * Mathf.Deg2Rad;
            candidatePos.x += paramDatabase.jumpDist_backJump * Mathf.Cos(angle);
            candidatePos.z += paramDatabase.jumpDist_backJump * Mathf.Sin(angle);

            if((candidatePos - centerObj.transform.position).magnitude < 150f)
            {
                candidatePositions.Add(candidatePos);
            }
        }

        backJumpPos = candidatePositions[Random.Range(0, candidatePositions.Count)];
    }

    /// <summary>
    /// Counts a hit only while dist, as last measured by DistanceMGR, is within
    /// onHitCountDist_backJump.
    /// </summary>
    public void AddContinueHitCount()
    {
        if(dist <= paramDatabase.onHitCountDist_backJump)
        {
            continueHitCount++;
        }
    }

    public void SetIsExitCurrentAnim(bool b)
    {
        isExitCurrentAnim = b;
    }
}
