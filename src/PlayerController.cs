/*
 * Drives the player character as a state machine keyed on the Action enum. Update reads Joy-Con or
 * keyboard input after a short start-up lockout and may switch the state. FixedUpdate runs the
 * invulnerability blink, refreshes speeds from GameSetter, runs the handler for the current state
 * and moves the CharacterController. The timed states share the step counters count, fCount and
 * avoidCount and go back to None when they finish. SetAction and the hit callbacks reset these
 * counters before entering a state, and the GameObject layer is switched to open or close the
 * player to attacks.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerController : Character
{
    public PlayerDatabase pdb;
    public HandController_02[] handControllers;
    /// <summary>
    /// Raised when an avoid starts and cleared once avoidCount passes pdb.justEvadeWindowTime or a
    /// just avoid begins; it is public so it can be read from outside.
    /// </summary>
    public bool canJustAvoidance;
    /// <summary>
    /// Seconds since the avoid input; it is zeroed only on that input, so it keeps running when the
    /// state is switched to JustAvoidance, which ends once it passes 1.
    /// </summary>
    public float avoidCount;
    public SoundManagar_01 soundManagar;

    /// <summary>
    /// Reset to 0 whenever an enemy attack lands in DamagedOnEnemyAttack.
    /// </summary>
    public int conboCount { get; set; }

    /// <summary>ダメージ与えるときの初期参照値</summary>
    public float attackValue = 40;

    /// <summary>ダメージ与えるときの初期参照値</summary>
    public float attackValue_drillPunch = 20;

    /// <summary>回避制限時間</summary>
    [SerializeField, Range(0.01f, 0.99f)] public float evadeWindow = 0.8f;

    /// <summary>ジャスト回避の判定に使う一時的なウィンドウ時間</summary>
    public float justEvadeWindow = 0.3f;

    /// <summary>ジャスト回避時のウィンドウを返す時間</summary>
    public float reducedTime_returnTime = 0.2f;

    /// <summary>ジャスト回避時のウィンドウに到達する時間</summary>
    public float reducedTime_arriveTime = 0.025f;

    public JoyconInputManager jim;

    /// <summary>
    /// 操作無効化フラグ
    /// </summary>
    public bool isInvalidInput { get; set; } = true;

    /// <summary>スティック方向の定義角度</summary>
    private float angle = 35f;

    public CameraController_01 cameraController;


    /// <summary>
    /// Current state; ActionMGR dispatches on it every physics step, and PlayerInput ignores input
    /// while it is one of the timed states.
    /// </summary>
    public Action action { get; set; }
    public StickDirection stickDirection { get; private set; }
    public float runSpeed = 12;
    public float walkSpeed = 3;
    public float jumpSpeed = 12;
    public float gravity = 20;
    public Vector3 moveDirection = Vector3.zero;
    public Vector3 lastMoveDirection = Vector3.zero;
    /// <summary>
    /// Copy of action taken at the end of each FixedUpdate; PlayerInput plays the landing sound
    /// when it was Jump and the controller is grounded again.
    /// </summary>
    private Action lastAction;
    private GameSetter gameSetter;
    /// <summary>
    /// Accumulates time while input is locked; input is released once it passes 0.5 s.
    /// </summary>
    private float startCount;
    [SerializeField] private float invalidTime = 2f;
    private bool isADS;

    /// <summary>
    /// Height the player is snapped to on the first step of PunchRushLand.
    /// </summary>
    public float landPos_y;
    public CharacterController controller { get; set; }

    private Collision enemyCollision;
    /// <summary>
    /// True while hits are ignored: DamagedOnEnemyAttack and OnControllerColliderHit both return
    /// early, and FixedUpdate runs the blink timer once isOnCountInvalid is also set.
    /// </summary>
    private bool isInvalidDamaged;
    /// <summary>
    /// Set when Damaged or KnockBack finishes, so the invulnerability countdown starts only after
    /// the hit reaction has played out.
    /// </summary>
    private bool isOnCountInvalid;
    public float bllinkingTime = 0.2f;
    private float invalidCount;
    /// <summary>
    /// Shared timer for KnockBack, Damaged and PunchRushLand; zeroed by SetAction and whenever one
    /// of those states ends.
    /// </summary>
    private float count;
    /// <summary>
    /// Per-state step counter: 0 means the state's first-step branch has not run yet, and higher
    /// values mark one-shot steps already taken. Every handler sets it back to 0 when it returns to
    /// None.
    /// </summary>
    public int fCount;
    /// <summary>
    /// Makes the closing of the just-avoid window in Avoidance happen once per avoid.
    /// </summary>
    private int aCount;
    /// <summary>踏みつける用ステートが動くかどうか</summary>
    public bool hasDrillPunchTicket { get; set; }
    private Vector3 enemyDirection;
    public bool isStandUp { get; set; }
    private Renderer[] childrenRenderer;
    private float elapsedCount;
    public EventMGR eventMGR;

    // 参照先
    public GameObject screenRoot;

    // ジャスト回避
    public float beginSlowDownTime = 0.3f;
    public float slowMotionValue = 0.3f;
    public float slowMotionTime = 0.5f;
    public float beginTargetCameraTime = 0.7f;
    /// <summary>
    /// Real-time length of the current slow motion, counted only while fCount is 2 in
    /// JustAvoidance.
    /// </summary>
    private float slowMotionCount;

    // 回避専用
    public AnimationCurve avoidSpeedCurve;
    /// <summary>
    /// Height captured at the avoid input; both avoid handlers pin the player to it every step, so
    /// the dash stays flat.
    /// </summary>
    private float avoidYPos;


    public enum Action
    {
        None,
        Walk,
        Run,
        Jump,
        KnockBack,  // 吹き飛ばされる
        Damaged,
        Avoidance,
        PunchRushLand,
        JustAvoidance,
    }

    public enum StickDirection
    {
        None,
        Left,
        Right,
    }

    private Vector3 avoidMoveDirection;


    /// <summary>
    /// HP is set in Awake so it already holds a value when other objects' Start methods run.
    /// </summary>
    private void Awake()
    {
        myHp = pdb.maxHp;
    }


    private void Start()
    {
        myHp = pdb.maxHp;
        controller = GetComponent<CharacterController>();
        // Needs a scene object named GameSetter; UpdateParam reads speeds from it every physics
        // step.
        gameSetter = GameObject.Find("GameSetter").GetComponent<GameSetter>();
        // 自身の全てのレネダラーコンポーネントを取得
        childrenRenderer = GetComponentsInChildren<Renderer>();
    }

    private void Update()
    {

        // isInvalidInput starts true, so input is locked for the first 0.5 s. startCount is never
        // reset, so if the flag is raised again later, it is released on the next frame.
        if (isInvalidInput) {
            startCount += Time.deltaTime;
            if (startCount > 0.5f) {
                isInvalidInput = false;
            }
        }

        PlayerInput();
    }

    private float curveRate;
    private int cCount;
    public UnityEvent avoidEndEvent;

    private void FixedUpdate()
    {

        // ダメージ処理
        if (isInvalidDamaged) { // プレイヤーの場合

            // invalidCount grows only after the hit reaction ends; inside FixedUpdate,
            // Time.deltaTime returns the fixed timestep.
            if (isOnCountInvalid) {
                invalidCount += Time.deltaTime;

                ChangeMaterialAlpha();
            }

            // Example: with pdb.invalidTime 2, the player blinks for about 2 s, then every
            // renderer is forced back on, since the last toggle may have left some off.
            if (invalidCount > pdb.invalidTime) {
                isInvalidDamaged = false;
                isOnCountInvalid = false;
                invalidCount = 0;
                // 攻撃受け付けるようにする
                gameObject.layer = 17;
                // 自身の全てのレネダラーを再表示する
                for (int i = 0; i < childrenRenderer.Length; i++) {
                    childrenRenderer[i].enabled = true;
                }
            }
        }

        // Speeds are refreshed before the state handler runs, so the handler sees this step's
        // values.
        UpdateParam();
        ActionMGR();

        // Gravity builds up on moveDirection.y every step. Move rebuilds the vector while running,
        // so the small downward pull left after it keeps the controller touching the ground, and
        // isGrounded stays true.
        moveDirection.y -= pdb.gravityValue * Time.deltaTime;

        // Both avoid states ignore moveDirection and dash along the current facing at accel units
        // per second, taken from the speed curves.
        if (action == Action.Avoidance || action == Action.JustAvoidance) {
            controller.Move(transform.forward * accel * Time.deltaTime);
        }

        else {
            controller.Move(moveDirection * Time.deltaTime);
        }

        // Recorded after the move so the next Update can tell that a jump has just landed.
        lastAction = action;
    }

    /// <summary>
    /// Inspector edits to these three fields are replaced every physics step.
    /// </summary>
    private void UpdateParam()
    {
        runSpeed = gameSetter.GetRunSpeed();
        walkSpeed = gameSetter.GetWalkSpeed();
        jumpSpeed = gameSetter.GetJumpPower();
    }
    /// <summary>
    /// Returns early during the start-up lockout and in every timed state, so only None, Walk, Run
    /// and Jump accept input.
    /// </summary>
    private void PlayerInput()
    {
        // Joyconの上ボタンの押下状態を取得
        jim.ButtonPressed(0, Joycon.Button.DPAD_LEFT, JoyconInputManager.Type.Down);

        // 操作無効化中か幾つかのステートの場合は操作を受け付けない
        if (isInvalidInput || action == Action.KnockBack || action == Action.Damaged || action == Action.Avoidance || action == Action.PunchRushLand || action == Action.JustAvoidance) {
            return;
        }

        // 地上判定
        if (controller.isGrounded) {
            // Move, jump and avoid input are only read on the ground. In the air the state stays
            // Jump, and the jump keeps the horizontal velocity it had at take-off.
            if (lastAction == Action.Jump) {
                soundManagar.GetCreatedPfCASource(transform.position, 7, true).Play();
            }

            PlayerMove_Stick();

            // Checked after PlayerMove_Stick so a jump overrides the Run or None just chosen; the
            // avoid check follows and wins if both are pressed in the same frame.
            if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Jump, JoyconInputManager.Type.Down) || Input.GetKeyDown(KeyCode.LeftShift)) {
                Jump();

                soundManagar.GetCreatedPfCASource(transform.position, 6, true).Play();
            }

            // 現在の押下状態を取得して回避処理
            if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Avoid, JoyconInputManager.Type.Down) || Input.GetKeyDown(KeyCode.Space)) {
                soundManagar.GetCreatedPfCASource(transform.position, 8, true).Play();

                avoidCount = 0;
                aCount = 0;

                // Entering Avoidance here skips SetAction, so the handler starts from the fCount
                // of 0 left by the previous state's end.
                action = Action.Avoidance;
                avoidYPos = transform.position.y;
                canJustAvoidance = true;
                // 攻撃を受け付けないようにする
                gameObject.layer = 26;
            }
        }
    }

    /// <summary>
    /// Jump has no handler: its arc comes from the upward speed set in Jump and from gravity
    /// applied in FixedUpdate.
    /// </summary>
    private void ActionMGR()
    {
        switch (action) {
            case Action.None:
                // Idle zeroes the whole vector, so gravity restarts from zero on each idle step.
                moveDirection = Vector3.zero;
                break;
            case Action.Walk:
                Move(pdb.walkSpeed);
                break;
            case Action.Run:
                Move(pdb.runSpeed);
                break;
            case Action.KnockBack:
                KnockBack();
                break;
            case Action.Damaged:
                Damaged();
                break;

            case Action.Avoidance:
                Avoidance();
                break;

            case Action.PunchRushLand:
                PunchRushLand();
                break;

            case Action.JustAvoidance:
                JustAvoidance();
                break;

            case Action.Jump:
                break;
            default:
                break;
        }
    }

    // スティックないならWASDでうごかせ～～
    private void PlayerMove_Stick()
    {
        // Any non-zero stick or key input selects Run, never Walk; Walk is reachable only by
        // setting the action from outside.
        Vector3 playerMoveDirection = (jim.isConected ?
                                            new Vector3(jim.m_joyconL.GetStick()[0], 0, jim.m_joyconL.GetStick()[1])
                                            : WASDDirectionMGR());

        if (playerMoveDirection.magnitude > 0) {
            action = Action.Run;
        }
        else {
            action = Action.None;
        }
        StickDirectionMGR();
    }

    /// <summary>
    /// キャラクターの向いている方向（左か右かを取得する）
    /// </summary>
    private void StickDirectionMGR()
    {
        // Example: stick (-0.8, 0.3) is about 21 degrees from straight left, within the 35-degree
        // angle, so the direction is Left.
        Vector3 playerforward = (jim.isConected ?
                                    new Vector3(jim.m_joyconL.GetStick()[0], 0, jim.m_joyconL.GetStick()[1]).normalized
                                    : WASDDirectionMGR().normalized);

        if (Vector3.Angle(new Vector3(-1, 0, 0), playerforward) <= angle) {
            stickDirection = StickDirection.Left;
        }
        else if (Vector3.Angle(new Vector3(1, 0, 0), playerforward) <= angle) {
            stickDirection = StickDirection.Right;
        }
        else {
            stickDirection = StickDirection.None;
        }
    }

    private Vector3 WASDDirectionMGR()
    {
        float w = Input.GetKey(KeyCode.W) ? 1 : 0;
        float a = Input.GetKey(KeyCode.A) ? -1 : 0;
        float s = Input.GetKey(KeyCode.S) ? -1 : 0;
        float d = Input.GetKey(KeyCode.D) ? 1 : 0;

        // Opposite keys cancel, so A and D together give x 0; diagonals come out with length about
        // 1.41, which Move normalizes.
        return new Vector3(a + d, 0, w + s);
    }

    /// <summary>
    /// Maps the stick or WASD input into camera space: x runs along the camera's right and y along
    /// its forward flattened onto the ground. The result is then scaled to the given speed and the
    /// player turned to face it.
    /// </summary>
    private void Move(float speed)
    {
        Vector3 forward = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);
        moveDirection.x = 0;
        moveDirection.y = 0;

        if (jim.isConected) {
            moveDirection = Camera.main.transform.right * jim.m_joyconL.GetStick()[0] +
                        forward * jim.m_joyconL.GetStick()[1];
        }
        else {
            moveDirection = Camera.main.transform.right * WASDDirectionMGR().x +
                        forward * WASDDirectionMGR().z;
        }

        // Normalizing makes the speed independent of stick tilt; zero input stays zero, and
        // RotateDirection then keeps the old facing.
        moveDirection = moveDirection.normalized * speed;
        RotateDirection();
    }

    private void Jump()
    {
        action = Action.Jump;
        // Example: with jumpValue 12 and gravityValue 20, the upward speed is gone after 0.6 s, at
        // the top of the arc.
        moveDirection.y = pdb.jumpValue;
    }

    /// <summary>
    /// 回避（ハエたたき一直線回避用）
    /// </summary>
    private void Avoidance()
    {
        // 一回目の処理
        if (fCount == 0) {
            // fCount goes from 0 to 1 on the first step and from 1 to 2 when the evade window
            // closes. accel is read from pdb.avoidSpeedCurve at the elapsed seconds, and the state
            // ends once avoidCount passes 1.
            fCount++;
            // 回避時の速度を初速にする
            accel = 1;
            curveRate = 0;
        }

        // 高さを固定（ジャンプ中に回避しても動きにムラが出ないようにする）
        transform.position = new Vector3(transform.position.x, avoidYPos, transform.position.z);

        // カウントを進める
        avoidCount += Time.deltaTime;

        // 回避時の速度
        accel = pdb.avoidSpeedCurve.Evaluate(avoidCount);

        // ジャスト回避時間を超えているか
        if (avoidCount > pdb.justEvadeWindowTime && aCount == 0) {
            aCount++;
            canJustAvoidance = false;
        }

        // Example: with evadeWindowTime 0.8, the layer is restored at 0.8 s while the dash keeps
        // moving until 1 s.
        if (avoidCount > pdb.evadeWindowTime && fCount == 1) {
            // 終了時の処理
            fCount++;
            // 攻撃を受け付けるようにする
            gameObject.layer = 17;
        }
        // Both checks pass on the same step, so the end event fires once, before the state returns
        // to None and this handler stops being called.
        if (avoidCount > 1) {
            avoidEndEvent.Invoke();
        }
        if (avoidCount > 1) {
            action = Action.None;
            fCount = 0;
        }
    }

    /// <summary>ノックバック</summary>
    private void KnockBack()
    {
        // Plays the hit sound once and pushes the player along world -z at 3 units per second; the
        // push stops at 0.5 s, and at 1.133 s the state ends and the blink countdown starts.
        if (fCount == 0) {
            soundManagar.GetCreatedPfCASource(transform.position, 42, true).Play();

            moveDirection.z = -3;
            fCount++;
        }

        count += Time.deltaTime;

        if (count > 0.5) {
            moveDirection = Vector3.zero;
        }

        if (count > 1.133) {
            count = 0;
            fCount = 0;
            action = Action.None;
            isOnCountInvalid = true;
            elapsedCount = 0;
        }
    }

    /// <summary>ダメージ</summary>
    private void Damaged()
    {
        // The player flies with the blow-away velocity from DamagedOnEnemyAttack until 0.2 s have
        // passed and it is grounded. From 1.8 s with HP at or below 0, Lose is called once.
        // Otherwise isStandUp turns on at 2 s. Both steps move fCount from 1 to 2, so after a
        // losing hit isStandUp is never raised.
        if (fCount == 0) {
            fCount++;
        }

        count += Time.deltaTime;

        if (count > 0.2 && controller.isGrounded) {
            moveDirection = Vector3.zero;
            if (myHp <= 0 && count > 1.8f && fCount == 1) {
                fCount++;
                eventMGR.Lose();
            }
        }

        if (count > 2 && fCount == 1) {
            fCount++;
            isStandUp = true;
        }

        // At 3 s the reaction ends and the blink countdown begins; elapsedCount is zeroed so the
        // first toggle comes a full bllinkingTime later.
        if (count > 3f) {
            isStandUp = false;
            isOnCountInvalid = true;
            elapsedCount = 0;
            count = 0;
            fCount = 0;
            action = Action.None;
        }
    }

    /// <summary>着地 ドリルパンチ用</summary>
    private void PunchRushLand()
    {
        // On the first step the player is moved to landPos_y and turned to screenRoot's yaw; after
        // 1 s the landing sound plays and all invulnerability state is cleared.
        if (fCount == 0) {
            // 攻撃受け付けないようにする
            gameObject.layer = 21;
            transform.position = new Vector3(transform.position.x, landPos_y, transform.position.z);
            transform.localEulerAngles = new Vector3(transform.rotation.x, screenRoot.transform.localEulerAngles.y, transform.rotation.z);
            fCount++;
        }

        count += Time.deltaTime;

        if (count > 1) {
            soundManagar.GetCreatedPfCASource(transform.position, 7, true).Play();
            isInvalidDamaged = false;
            isOnCountInvalid = false;
            invalidCount = 0;
            // 攻撃を受けるようにする
            gameObject.layer = 17;
            // 自身の全てのレネダラーを再表示する
            for (int i = 0; i < childrenRenderer.Length; i++) {
                childrenRenderer[i].enabled = true;
            }
            count = 0;
            fCount = 0;
            action = Action.None;
        }
    }

    // ジャスト回避
    private void JustAvoidance()
    {

        // 一回目の処理
        if (fCount == 0) {
            // The first step plays the cue, ends any invulnerability, grants the drill-punch
            // ticket and zeroes the hand controllers' counters. No code in this class selects this
            // state, so it is entered from outside.
            fCount++;

            soundManagar.GetCreatedPfCASource(transform.position, 60, true).Play();

            // 攻撃を受け付けるようにする
            isInvalidDamaged = false;
            isOnCountInvalid = false;
            invalidCount = 0;

            for (int i = 0; i < childrenRenderer.Length; i++) {
                childrenRenderer[i].enabled = true;
            }

            // ジャスト回避の待機中フラグをリセット
            canJustAvoidance = false;

            // 踏みつけ処理の券をゲットする
            hasDrillPunchTicket = true;

            // 回避時の速度を固定（ジャスト回避時はカーブによる制御はする必要がない為）
            accel = 1;
            curveRate = 0;

            // スロー用カウントをリセットする
            slowMotionCount = 0;

            cCount = 0;
            for (int i = 0; i < handControllers.Length; i++) {
                handControllers[i].countDrillPunch = 0;
                handControllers[i].dCount = 0;
            }
        }

        // 高さを固定（ジャンプ中に回避しても動きにムラが出ないようにする）
        transform.position = new Vector3(transform.position.x, avoidYPos, transform.position.z);

        // カウントを進める
        avoidCount += Time.deltaTime;

        // 二回目以降もカウントを進める
        if (fCount == 2) {
            // Time.unscaledDeltaTime is not shrunk by timeScale, so slowMotionTime is measured in
            // real time rather than game time.
            slowMotionCount += Time.unscaledDeltaTime;
        }

        // accel is read from the just-avoid curve at the elapsed game seconds.
        accel = pdb.justAvoidSpeedCurve.Evaluate(avoidCount);

        // ある一定のカウントを超えたらスローにする
        if (avoidCount > beginSlowDownTime && fCount == 1) {
            // Example: with the defaults, time slows to 0.3 at 0.3 s of game time. 0.5 s of real
            // time later, about 0.15 s of game time, the scale returns to 1, well before the state
            // ends at 1 s. timeScale is reset only here, so that end must come after it.
            fCount++;
            Time.timeScale = slowMotionValue;
        }

        if (slowMotionCount > slowMotionTime && fCount == 2) {
            fCount++;
            Time.timeScale = 1;
        }

        // The camera's own step counter is zeroed before target rotation is switched on, so its
        // sequence restarts.
        if (avoidCount > beginTargetCameraTime && cCount == 0) {
            cCount++;
            cameraController.fCount = 0;
            cameraController.isRotateTarget = true;
        }

        // 技終了時間を超えていないか
        if (avoidCount > 1) {
            // アクションを初期状態に戻す
            gameObject.layer = 17;
            // Leaves fCount at 0 so the next avoid starts fresh; layer 17 is restored here rather
            // than at a window time.
            action = Action.None;
            fCount = 0;
        }
    }

    /// <summary>
    /// Skipped for zero movement so the player keeps its last facing instead of snapping to a
    /// default rotation.
    /// </summary>
    private void RotateDirection()
    {
        if (moveDirection != Vector3.zero) {
            transform.rotation = Quaternion.LookRotation(moveDirection);
        }
    }

    private void SwitchADS()
    {
        isADS = !isADS;
    }

    public bool GetIsADS()
    {
        return isADS;
    }

    /// <summary>
    /// Clears velocity and both counters before switching, so the new state's first-step branch
    /// runs on the next physics step.
    /// </summary>
    public void SetAction(Action setAction)
    {
        moveDirection = Vector3.zero;
        fCount = 0;
        count = 0;
        action = setAction;
    }

    /// <summary>
    /// スクリプトアタッチしている怪物に当たったとき
    /// enemyForward : 存在しない場合は価値ベクトル（ダメージ受けたかどうかはスルーするように指示しておく）
    /// </summary>
    public void DamagedOnEnemyAttack(float damageValue, Vector3 enemyForward)
    {
        // Ignored while invulnerable. Otherwise HP drops and may go below 0, which Damaged checks.
        // The player is thrown along enemyForward scaled by pdb.blowAwayValue_z, with upward speed
        // pdb.blowAwayValue_y.
        if (isInvalidDamaged) {
            return;
        }

        myHp -= damageValue;

        moveDirection = enemyForward * pdb.blowAwayValue_z;
        moveDirection.y = pdb.blowAwayValue_y;

        action = Action.Damaged;
        fCount = 0;
        gameObject.layer = 21;
        isInvalidDamaged = true;

        conboCount = 0;

        Debug.Log("攻撃に当たった");

        soundManagar.GetCreatedPfCASource(transform.position, 55, true).Play();
    }

    /// <summary>
    /// 敵に当たったとき
    /// 何気なく：わざわざSphere作るのもアレだから衝突判定ここに置く(OnControllerColliderHit)
    /// </summary>
    /// <param name="hit"></param>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Called by the CharacterController when Move touches a collider. Contact with an
        // Enemy-tagged collider starts KnockBack and invulnerability unless the player is already
        // invulnerable.
        if (isInvalidDamaged) {
            return;
        }

        // Enemyタグに衝突させる
        if (hit.collider.tag == "Enemy") {
            action = Action.KnockBack;
            fCount = 0;
            Debug.Log("敵に当たった");
            gameObject.layer = 21;
            isInvalidDamaged = true;
        }
    }


    /// <summary>無敵状態のアルファ点滅</summary>
    private void ChangeMaterialAlpha()
    {
        // Toggles renderers rather than alpha: every bllinkingTime seconds, for example every 0.2
        // s, each renderer flips once.
        elapsedCount += Time.deltaTime;

        if (elapsedCount > bllinkingTime) {
            elapsedCount = 0;

            // 自身の全てのレネダラーのオン/オフを切り替える
            for (int i = 0; i < childrenRenderer.Length; i++) {
                // A disabled renderer reports not visible and is switched back on; an enabled one
                // outside every camera's view also reports not visible and stays on.
                childrenRenderer[i].enabled = childrenRenderer[i].isVisible ? false : true;
            }
        }
    }

    // 毎フレームの回避時の速度
    private float accel = 1;
}
