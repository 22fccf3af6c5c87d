/*
 * Drives one hand as a physics-moved projectile: it rests at an anchor, punches toward an aim
 * point, grabs and throws shells, and arcs back after a hit. FixedUpdate refreshes tuning from
 * GameSetter, samples the aim point from the pointer or camera, turns button and shake input into
 * the action field, runs that action's per-step routine, then records whether the action changed
 * so other components can read it through GetIsChanged. OnCollisionEnter advances the state
 * between steps: a grip punch that touches a shell holds it, and a punch that hits a shell or
 * enemy switches to the Back return arc. The fields count, fCount, period, position and velocity
 * carry per-action progress across steps and are reset at transitions.
 */
using CriWare;
using UnityEngine;

public class HandController : JoyconInput
{
    /// <summary>
    /// Transitions: None to StandByPunch on a shoulder button, then Punch or GripPunch on a shake;
    /// GripPunch to StandByThrow on touching a shell, then Throw; Punch to Back on a hit; Punch,
    /// GripPunch, Throw and Back end in None.
    /// </summary>
    public enum Action
    {
        None,
        StandByPunch,
        Punch,
        GripPunch,
        StandByThrow,
        Throw,
        Back,
    }

    public SoundManagar_01 soundManagar;
    public Action action { get; set; }
    public bool isChanged { get; set; }

    /// <summary>
    /// Zero means the current action has not yet done its one-time start work (sounds); the action
    /// sets it to 1 and transitions reset it to 0.
    /// </summary>
    int fCount;
    /// <summary>
    /// Action as it stood at the end of the previous FixedUpdate, compared by ActionChangeMGR.
    /// </summary>
    Action lastAction;

    private Vector3 diff;
    private GameSetter gameSetter;
    public GameObject player;
    public GameObject target;
    private GameObject pointer;
    private Transform handPos;
    public GameObject handPos_Normal;
    public GameObject handPos_ADS;
    public float followSpeed;
    private PlayerController playerController;
    private bool isADS;
    private bool isTargetCamera;
    private PointerController pointerController;
    private CameraController cameraController;
    private Vector3 punchPos;
    private Rigidbody rb;
    /// <summary>
    /// Manually integrated hand position for the Back arc, seeded from transform.position at the
    /// hit.
    /// </summary>
    private Vector3 position;
    private GameObject enemyShell;
    private Rigidbody rb_enemyShell;
    /// <summary>
    /// Seconds left in the Back return arc; set to returnTime on a hit and counted down by
    /// HitAndAway.
    /// </summary>
    private float period = 0;
    /// <summary>
    /// Seconds elapsed in the current Punch, GripPunch or Throw; compared against punchTime and
    /// zeroed by ReturnPos and on collisions.
    /// </summary>
    private float count = 0;

    public bool isLeft;
    public Vector3 punchDirection { get; set; }
    public float punchSpeed = 5;
    public float punchTime = 2;//攻撃の振り切るのにかかる時間
    public float returnTime = 1;
    /// <summary>
    /// Hand velocity during the Back arc, integrated by HitAndAway instead of by the Rigidbody.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    public GameObject hitEffPf;

    private CriAtomSource punchSound_wind;

    void Start()
    {
        gameSetter = GameObject.Find("GameSetter").GetComponent<GameSetter>();
        rb = GetComponent<Rigidbody>();

        PrepareJCInput();

        playerController = player.GetComponent<PlayerController>();

        // A pointer is only looked up in Pointer mode; otherwise pointerController stays null and
        // is only read inside the Pointer checks in FixedUpdate.
        if (gameSetter.controlMode == GameSetter.ControlMode.Pointer)
        {
            if (gameSetter.twoPointer == true)
            {
                if (isLeft == true)
                {
                    pointer = GameObject.Find("Pointer_L");
                    pointerController = pointer.GetComponent<PointerController>();
                }
                else
                {
                    pointer = GameObject.Find("Pointer_R");
                    pointerController = pointer.GetComponent<PointerController>();
                }
            }
            else
            {
                // With a single pointer both hands share Pointer_R.
                pointer = GameObject.Find("Pointer_R");
                pointerController = pointer.GetComponent<PointerController>();
            }
        }

        cameraController = Camera.main.GetComponent<CameraController>();

        action = Action.None;
        handPos = handPos_Normal.transform;
    }

    void FixedUpdate()
    {
        // Nothing runs until the inherited controller list holds at least one entry.
        if (m_joycons == null || m_joycons.Count <= 0)
        {
            return;
        }

        // Tuning is re-read every step, so the inspector values of punchSpeed, punchTime and
        // returnTime only matter before the first step with a controller.
        UpdateParam();

        if (gameSetter.ShakeMode)
        {
            ShakeMGR(isLeft);
        }

        isADS = playerController.GetIsADS();

        isTargetCamera = cameraController.GetIsTargetCamera();

        // The aim point is captured only in some states, so it stays fixed during a flight: in
        // shake mode while standing by, otherwise while idle, and in both while a shell is held.
        // If controlMode is neither Pointer nor Gyro, punchPos is not updated here.
        if (gameSetter.ShakeMode)
        {
            if (action == Action.StandByPunch || action == Action.StandByThrow)
            {
                if (gameSetter.controlMode == GameSetter.ControlMode.Pointer)
                {
                    punchPos = pointerController.punchPos;
                }

                if (gameSetter.controlMode == GameSetter.ControlMode.Gyro)
                {
                    punchPos = cameraController.punchPos;
                }
            }
        }
        else
        {
            if (action == Action.None || action == Action.StandByThrow)
            {
                if (gameSetter.controlMode == GameSetter.ControlMode.Pointer)
                {
                    punchPos = pointerController.punchPos;
                }

                if (gameSetter.controlMode == GameSetter.ControlMode.Gyro)
                {
                    punchPos = cameraController.punchPos;
                }
            }
        }

        // Order matters: input picks the action, the action runs, then the change is measured
        // against lastAction before it is overwritten; changes made by OnCollisionEnter between
        // steps count as a change on the next step.
        PlayerInput();
        ActionMGR();
        ActionChangeMGR();

        lastAction = action;
    }

    private void UpdateParam()
    {
        this.punchSpeed = gameSetter.GetPunchSpeed();
        this.punchTime = gameSetter.GetPunchTime();
        this.returnTime = gameSetter.GetReturnTime();
    }

    private void NormalBehavior()
    {
        //初回のみの処理
        if (fCount == 0)
        {
            // Plays sound 9 once on entering StandByPunch; fCount stays 1 until PlayerInput resets
            // it when the stand-by ends.
            if (action == Action.StandByPunch)
            {
                soundManagar.GetCreatedPfCASourceWithParent(this.transform.position, this.gameObject, 9, true).Play();

                fCount++;
            }
        }

        // Outside ADSMode handPos is not touched, so it stays at whichever anchor was last chosen.
        if (gameSetter.ADSMode)
        {
            if (isADS == true)
            {
                handPos = handPos_ADS.transform;
            }
            else
            {
                handPos = handPos_Normal.transform;
            }
        }

        // With the target camera active, every mode except Gyro aims the hand at the target; Gyro
        // keeps the camera's forward.
        if (isTargetCamera == true)
        {
            if (gameSetter.controlMode != GameSetter.ControlMode.Gyro)
            {
                transform.LookAt(target.transform.position);
            }
            else
            {
                transform.forward = Camera.main.transform.forward;
            }
        }
        else
        {
            transform.forward = Camera.main.transform.forward;
        }

        // Snapping the transform every step pins the hand to the anchor whatever the Rigidbody's
        // velocity.
        this.transform.position = handPos.position;
    }
    private void PlayerInput()
    {
        if (isLeft == true)
        {
            //まだアクションしてない時
            if (action == Action.None)
            {
                //もしもZRが押されていたら
                //攻撃の準備を行う
                if (m_joyconL.GetButton(Joycon.Button.SHOULDER_2) || m_joyconL.GetButton(Joycon.Button.SHOULDER_1))
                {
                    this.action = Action.StandByPunch;
                }
            }

            // This is a separate if, not else-if, so a hand that enters StandByPunch this step can
            // launch in the same step if a shake is already detected.
            if (action == Action.StandByPunch)
            {
                if (m_joyconL.GetButton(Joycon.Button.SHOULDER_2) && isShake == true)
                {
                    fCount = 0;
                    action = Action.Punch;
                    // Layer 23 is kept for the whole flight and set back to 14 when it ends or on
                    // most collisions.
                    gameObject.layer = 23;
                }
                // Both shake checks run in turn, so with both shoulders held the grip punch wins.
                if (m_joyconL.GetButton(Joycon.Button.SHOULDER_1) && isShake == true)
                {
                    fCount = 0;
                    action = Action.GripPunch;
                    gameObject.layer = 23;
                }
                // Letting go of both shoulders cancels the stand-by and clears fCount so the
                // stand-by sound plays again next time.
                if (!m_joyconL.GetButton(Joycon.Button.SHOULDER_2) && !m_joyconL.GetButton(Joycon.Button.SHOULDER_1))
                {
                    fCount = 0;
                    action = Action.None;
                }
            }
            else if (action == Action.StandByThrow)
            {
                if (m_joyconL.GetButton(Joycon.Button.SHOULDER_1) && isShake == true)
                {
                    action = Action.Throw;
                }
            }
        }
        else
        {
            //まだアクションしてない時
            if (action == Action.None)
            {
                //もしもZRが押されていたら
                //攻撃の準備を行う
                if (m_joyconR.GetButton(Joycon.Button.SHOULDER_2) || m_joyconR.GetButton(Joycon.Button.SHOULDER_1))
                {
                    this.action = Action.StandByPunch;
                }
            }

            //攻撃の準備中
            if (action == Action.StandByPunch)
            {
                //パンチを出力するか入力受付
                if (m_joyconR.GetButton(Joycon.Button.SHOULDER_2) && isShake == true)
                {
                    fCount = 0;
                    action = Action.Punch;
                    gameObject.layer = 23;
                }
                //掴んでから殴るか入力受付
                if (m_joyconR.GetButton(Joycon.Button.SHOULDER_1) && isShake == true)
                {
                    fCount = 0;
                    action = Action.GripPunch;
                    gameObject.layer = 23;
                }
                if (!m_joyconR.GetButton(Joycon.Button.SHOULDER_2) && !m_joyconR.GetButton(Joycon.Button.SHOULDER_1))
                {
                    fCount = 0;
                    action = Action.None;
                }
            }
            else if (action == Action.StandByThrow)
            {
                if (m_joyconR.GetButton(Joycon.Button.SHOULDER_1) && isShake == true)
                {
                    action = Action.Throw;
                }
            }
        }
    }

    private void ActionMGR()
    {
        switch (action)
        {
            case Action.None:
            case Action.StandByPunch:
                NormalBehavior();
                break;
            case Action.Punch:
                Punch();
                break;
            case Action.GripPunch:
                GripPunch();
                break;
            case Action.StandByThrow:
                StandByThrow();
                break;
            case Action.Throw:
                Throw();
                break;
            case Action.Back:
                HitAndAway();
                break;
            default:
                break;
        }
    }

    private void Punch()
    {
        //初回のみの処理
        if (fCount == 0)
        {
            // First step only: plays sound 10 and starts sound 21, keeping the latter so it can be
            // stopped when the flight ends or the hand hits something.
            soundManagar.GetCreatedPfCASourceWithParent(this.transform.position, this.gameObject, 10, true).Play();

            punchSound_wind =
            soundManagar.GetCreatedPfCASourceWithParent(
                this.transform.position,
                this.gameObject,
                21,
                false);
            punchSound_wind.Play();
            fCount++;
        }
        // punchPos is not resampled during Punch in either mode, so re-aiming each step keeps
        // steering toward the point captured before launch.
        RotatePointerPos();
        FlyToForward();

        // Time.deltaTime inside FixedUpdate is the fixed step, so with punchTime 2 and a 0.02 s
        // step the flight ends after about 100 steps.
        if (count > punchTime)
        {
            punchSound_wind.Stop();
            ReturnPos();
            fCount = 0;
            gameObject.layer = 14;
        }
    }

    //掴んで殴った時の処理
    private void GripPunch()
    {
        //初回のみの処理
        if (fCount == 0)
        {
            soundManagar.GetCreatedPfCASourceWithParent(this.transform.position, this.gameObject, 10, true).Play();
            fCount++;
        }
        RotatePointerPos();
        FlyToForward();

        if (count > punchTime)
        {
            if (this.action == Action.StandByThrow)
            {
                return;
            }
            else
            {
                // On timeout without touching a shell the hand snaps back like a normal punch.
                ReturnPos();
                fCount = 0;
                gameObject.layer = 14;
            }
        }
    }

    /// <summary>
    /// Runs while a shell is held; rb_enemyShell was set by OnCollisionEnter, and zeroing both
    /// velocities each step keeps hand and shell still while the hand turns toward punchPos, which
    /// keeps being resampled in this state.
    /// </summary>
    private void StandByThrow()
    {
        //球を持つと一瞬し
        rb.velocity = Vector3.zero;
        rb_enemyShell.velocity = Vector3.zero;

        transform.LookAt(this.punchPos);
    }

    //球を前に飛ばす処理
    private void Throw()
    {
        // Detaching first lets the shell move on its own; it is re-aimed and pushed at punchSpeed
        // each step until count, zeroed at the grab, passes punchTime.
        enemyShell.transform.parent = null;
        enemyShell.transform.LookAt(this.punchPos);

        Vector3 dir = enemyShell.transform.forward;
        count += Time.deltaTime;

        rb_enemyShell.velocity = dir * punchSpeed;
        if (count > punchTime)
        {
            // ResetPos is started by name on the shell with argument 0f; the hand then snaps back
            // and leaves layer 23.
            enemyShell.GetComponent<EnemyShell>().StartCoroutine("ResetPos", 0f);
            ReturnPos();
            gameObject.layer = 14;
        }
    }

    /// <summary>
    /// Ends a flight: stops the body, snaps to the current anchor, clears the timer and returns to
    /// None; fCount is left to the caller.
    /// </summary>
    private void ReturnPos()
    {
        rb.velocity = Vector3.zero;
        transform.position = handPos.transform.position;
        count = 0;
        action = Action.None;
    }

    //飛ぶ処理
    private void FlyToForward()
    {
        count += Time.deltaTime;

        rb.velocity = punchDirection * punchSpeed;
    }

    //方向を決めて照準の向きに合わせる
    private void RotatePointerPos()
    {
        transform.LookAt(this.punchPos);
        punchDirection = transform.forward;
    }

    //吹っ飛んだ時の処理
    private void HitAndAway()
    {
        // Each step solves constant-acceleration motion for the remaining time: with d = toHandPos
        // and t = period, d = v·t + a·t²/2 gives a = 2(d − v·t)/t². Example: t = 1, v = (200, 50,
        // 0), d = (0, 0, 0) gives a = (−400, −100, 0). Recomputing with the shrinking period homes
        // the hand onto the moving anchor.
        Vector3 acceleration = Vector3.zero;
        Vector3 toHandPos = this.handPos.position - position;
        acceleration += (toHandPos - velocity * period) * 2.0f / (period * period);
        period -= Time.deltaTime;
        // When the remaining time runs out the hand is left where it is and returns to None; the
        // next idle step snaps it to the anchor.
        if (period > 0)
        {
            velocity += acceleration * Time.deltaTime;
            transform.forward = velocity.normalized;
            position += velocity * Time.deltaTime;
            transform.position = position;
        }
        else
        {
            action = Action.None;
        }
    }

    private void ActionChangeMGR()
    {
        this.isChanged = lastAction == action ? false : true;
    }

    /// <summary>
    /// Read by HandAnimationController to detect the step an action begins.
    /// </summary>
    public bool GetIsChanged()
    {
        return isChanged;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A grip punch touching a shell grabs it: the shell is parented to the hand and the hand
        // waits in StandByThrow. The early return skips the layer reset below, so the hand stays
        // on layer 23 until Throw finishes.
        if (action == Action.GripPunch && collision.gameObject.CompareTag("EnemyShell"))
        {
            fCount = 0;
            count = 0;
            enemyShell = collision.gameObject;
            rb_enemyShell = enemyShell.GetComponent<Rigidbody>();
            enemyShell.transform.parent = transform;
            action = Action.StandByThrow;
            return;
        }
        else if (action == Action.Punch)
        {
            if (collision.gameObject.CompareTag("EnemyShell"))
            {
                period = returnTime;
                fCount = 0;
                count = 0;
                rb.velocity = Vector3.zero;
                position = transform.position;
                // Knocks the hand 200 units per second sideways, to the camera's left for the left
                // hand and right for the right, plus a random 10 to 200 upward, starting a return
                // arc that lasts returnTime.
                velocity = isLeft ? Camera.main.transform.right * -200 + Camera.main.transform.up * Random.Range(10f, 200f) : Camera.main.transform.right * 200 + Camera.main.transform.up * Random.Range(10f, 200f);
                action = Action.Back;
                collision.gameObject.GetComponent<EnemyShell>().StartCoroutine("ResetPos", 5f);
                punchSound_wind.Stop();
            }
            if (collision.gameObject.CompareTag("Enemy"))
            {
                Debug.Log("あたってんで");
                fCount = 0;
                soundManagar.GetCreatedPfCASource(collision.contacts[0].point, 12, true).Play();
                period = returnTime;
                count = 0;
                rb.velocity = Vector3.zero;
                position = transform.position;
                velocity = isLeft ? Camera.main.transform.right * -200 + Camera.main.transform.up * Random.Range(10f, 200f) : Camera.main.transform.right * 200 + Camera.main.transform.up * Random.Range(10f, 200f);
                action = Action.Back;
                // The enemy takes the player's attackValue through IDamagable.
                collision.gameObject.GetComponent<IDamagable>().AddDamaged(playerController.attackValue);
                Debug.Log("HandPunch!");
                Debug.Log("hp = " + collision.gameObject.GetComponent<EnemyController>().GetHp());
                punchSound_wind.Stop();
            }
        }

        // Every collision except the grab resets the layer to 14, including collisions while idle
        // or when a punch touches objects with other tags.
        gameObject.layer = 14;
    }
}
