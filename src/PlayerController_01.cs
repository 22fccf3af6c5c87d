/*
 * Drives a Rigidbody player from controller input through a small state machine. Update reads the
 * left stick and the jump and avoid buttons into state, but only while the player is grounded and
 * not locked by a jump, avoid, knock-back or damage sequence. FixedUpdate builds a velocity from
 * the stick direction, speed and hand-applied gravity. It then lets StateMGR run the routine for
 * the current state, which may overwrite that velocity, and writes the result to the Rigidbody.
 * Hits arrive through DamagedOnEnemyAttack or OnControllerColliderHit, which set a reaction state
 * and an invulnerability flag that FixedUpdate later counts down with blinking.
 */
using UnityEngine;

public class PlayerController_01 : Character
{
    private float avoidCount;

    //サウンド関数
    public SoundManagar_01 soundManagar;

    //ジャイロ関数
    public JoyconInputManager jim;

    /// <summary>
    /// Walk, Run and None are reassigned from the stick on every grounded frame that input is
    /// accepted; Jump, Avoidance, KnockBack and Damaged are timed sequences that hold control until
    /// their own routines release it.
    /// </summary>
    public enum State
    {
        None,
        Walk,
        Run,
        Jump,
        KnockBack,
        Damaged,
        Avoidance,
    }

    public State state { get; private set; }

    public enum StickDirection
    {
        None,
        Left,
        Right,
    }

    public StickDirection stickDirection { get; private set; }

    public float attackValue = 40;

    /// <summary>
    /// Seconds after an avoid starts during which the player stays on layer 21; the Range keeps it
    /// under the one second after which avoid releases input.
    /// </summary>
    [SerializeField, Range(0.01f, 0.99f)] public float evadeWindow = 0.8f;
    /// <summary>
    /// Half-width in degrees of the cone around pure left or pure right that StickDirectionMGR
    /// accepts.
    /// </summary>
    private float angle = 35f;
    private State lastAction;
    public float runSpeed = 12.0f;
    public float walkSpeed = 3.0f;
    public float jumpSpeed = 12.0f;
    public float gravity = 20.0f;
    public Vector3 moveDirection = Vector3.zero;
    public Vector3 lastMoveDirection = Vector3.zero;
    Vector3 moveForwardXZ = Vector3.zero;
    Vector3 moveVelocity = Vector3.zero;
    CharacterController controller;
    private float speed;
    private Rigidbody rb;
    /// <summary>
    /// Only layer 15 counts as ground for the IsGrounded raycast.
    /// </summary>
    int layerMask = 1 << 15;
    public float rayLength = 0.1f; //光線の距離
    /// <summary>
    /// Seconds since the current jump or avoid began; zero marks the first step, where one-time
    /// effects fire.
    /// </summary>
    private float sCount;

    Collision enemyCollision;
    private bool isInvalidDamaged;
    /// <summary>
    /// Set only when KnockBack or Damaged finishes, so the invulnerability countdown and blinking
    /// begin after the hit reaction, not at the moment of the hit.
    /// </summary>
    private bool isOnCountInvalid;
    private float invalidCount;
    [SerializeField] float invalidTime = 2f;
    /// <summary>
    /// count and fCount are shared by KnockBack and Damaged: count is elapsed seconds, fCount zero
    /// marks the first step, and both reset when the routine ends.
    /// </summary>
    private float count;
    private int fCount;
    private Vector3 enemyDirection;
    private Renderer[] childrenRenderer;
    public float bllinkingTime = 0.2f;
    /// <summary>
    /// False during a jump or avoid so PlayerInput cannot replace the state midway.
    /// </summary>
    private bool canTransition = true;
    private float elapsedCount;

    public EventMGR eventMGR;

    private void Awake()
    {
        myHp = maxHp;
    }
    // Start is called before the first frame update
    void Start()
    {
        myHp = maxHp;

        rb = GetComponent<Rigidbody>();
        childrenRenderer = GetComponentsInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        PlayerInput();
    }

    private void FixedUpdate()
    {
        if(isInvalidDamaged)
        {
            if(isOnCountInvalid)
            {
                // Inside FixedUpdate Time.deltaTime returns the fixed timestep, so this counts
                // physics time.
                invalidCount += Time.deltaTime;
                ChangeMaterialAlpha();
            }

            // With invalidTime 2 the player stays on layer 21 for two seconds after the reaction
            // ends; every renderer is then forced back on, because blinking may have left some
            // disabled.
            if(invalidCount > invalidTime)
            {
                isInvalidDamaged = false;
                isOnCountInvalid = false;
                invalidCount = 0f;
                gameObject.layer = 17;
                for (int i = 0; i < childrenRenderer.Length; i++)
                {
                    childrenRenderer[i].enabled = true;
                }
            }
        }
        // Gravity is applied by hand on top of the Rigidbody's own: with gravity 20 and a 0.02 s
        // step the vertical speed drops by 0.4. The horizontal part reuses the last moveForwardXZ
        // and speed, which only Move refreshes.
        moveVelocity = moveForwardXZ * speed + new Vector3(0,rb.velocity.y - gravity * Time.deltaTime,0);
        // StateMGR runs between building and applying the velocity, so the per-state routines can
        // overwrite moveVelocity for this step.
        StateMGR();
        rb.velocity = moveVelocity;
    }

    //入力処理
    private void PlayerInput()
    {
        // While locked, the state is left alone; Jump, Avoidance, KnockBack and Damaged return
        // control themselves.
        if(!canTransition || state == State.KnockBack || state == State.Damaged)
        {
            return;
        }
        if (IsGrounded())
        {
            // The stick sets Walk, Run or None first, and a button pressed on the same frame
            // overrides it; if both buttons are pressed, avoid wins because it is checked last.
            LeftStickInput();
            //Jump
            if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Jump, JoyconInputManager.Type.Down))
            {
                state = State.Jump;
                // Zeroing sCount makes the next Jump step run its one-time take-off.
                sCount = 0f;
            }

            //Dodge
            if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Avoid, JoyconInputManager.Type.Down))
            {
                state = State.Avoidance;
                sCount = 0f;
            }
        }
    }

    private void StateMGR()
    {
        switch (state)
        {
            case State.None:
                // Clears the direction so FixedUpdate adds no horizontal motion.
                moveForwardXZ = Vector3.zero;
                break;
            case State.Walk:
                StickDirectionMGR();
                Move();
                break;
            case State.Run:
                StickDirectionMGR();
                Move();
                break;
            case State.Jump:
                Jump();
                break;
            case State.KnockBack:
                KnockBack();
                break;
            case State.Damaged:
                Damaged();
                break;
            case State.Avoidance:
                Avoidance();
                break;
            default:
                break;
        }
    }

    private void LeftStickInput()
    {
        float[] stick = jim.m_joyconL.GetStick();
        Vector3 stickLvec = new Vector3(stick[0], 0, stick[1]);

        // Magnitude picks the state: stick (0.3, 0.4) gives 0.5 and Walk, (0.6, 0.8) gives 1 and
        // Run, and (0, 0) gives None.
        if (stickLvec.magnitude >= 0.6f)
            state = State.Run;
        else if (stickLvec.magnitude < 0.6f && stickLvec.magnitude > 0)
            state = State.Walk;
        else
            state = State.None;
    }

    private void StickDirectionMGR()
    {
        Vector3 stickVec = new Vector3(jim.m_joyconL.GetStick()[0], 0, jim.m_joyconL.GetStick()[1]).normalized;

        //左スティック方向処理
        if (Vector3.Angle(new Vector3(-1, 0, 0), stickVec) <= angle)
            stickDirection = StickDirection.Left;

        //右スティック方向処理
        else if (Vector3.Angle(new Vector3(1, 0, 0), stickVec) <= angle)
            stickDirection = StickDirection.Right;
        else
            stickDirection = StickDirection.None;
    }

    //移動処理
    private void Move()
    {
        speed = state == State.Walk ? walkSpeed : runSpeed;

        // Camera forward is flattened to the ground plane and renormalized, so camera pitch does
        // not change ground speed. The result is not normalized, so a half-tilted stick gives half
        // speed.
        Vector3 camera = Vector3.Scale(Camera.main.transform.forward, new Vector3(1f, 0f, 1f)).normalized;
        moveForwardXZ = camera * jim.m_joyconL.GetStick()[1] + Camera.main.transform.right * jim.m_joyconL.GetStick()[0];
        // LookRotation needs a nonzero vector; with no input the facing is kept.
        if (moveForwardXZ != Vector3.zero)
            transform.rotation = Quaternion.LookRotation(moveForwardXZ);
    }

    private void Jump()
    {
        // On the first step the jump locks input, plays a sound and applies an upward impulse of
        // jumpSpeed.
        if (sCount == 0f)
        {
            canTransition = false;
            soundManagar.GetCreatedPfCASource(transform.position, 6, true).Play();
            rb.AddForce(transform.up * jumpSpeed, ForceMode.Impulse);
        }
        sCount += Time.deltaTime;

        // The 0.5 s wait stops the still-grounded take-off from ending the jump at once; landing
        // after it restores input and plays the landing sound.
        if (sCount > 0.5f && IsGrounded())
        {
            canTransition = true;
            state = State.None;
            soundManagar.GetCreatedPfCASource(transform.position, 7, true).Play();
        }
    }

    private void Avoidance()
    {
        if(sCount == 0f)
        {
            canTransition = false;
            soundManagar.GetCreatedPfCASource(transform.position, 8, true).Play();
            gameObject.layer = 21;
            // The dash of 100 along the facing replaces only this step's horizontal velocity; from
            // the next step FixedUpdate rebuilds it from moveForwardXZ and speed.
            moveVelocity = transform.forward * 100 + new Vector3(0, moveVelocity.y, 0);
        }
        sCount += Time.deltaTime;
        if (sCount > evadeWindow)
        {
            gameObject.layer = 17;
        }

        // After one second input resumes, but the state stays Avoidance until PlayerInput
        // reassigns it on a grounded frame.
        if (sCount > 1.0f)
        {
            canTransition = true;
        }
    }

    //敵の攻撃に当たったら呼ぶ
    public void DamagedOnEnemyAttack(float damageValue,Vector3 enemyForward)
    {
        // Ignored while invulnerable, so one hit cannot stack damage during the reaction and
        // countdown.
        if (isInvalidDamaged)
            return;
        myHp -= damageValue;

        // Launch direction is the attacker's flattened forward: (0, 0.5, 1) becomes (0, 0, 1) and
        // then moveDirection (0, 10, 40).
        enemyForward = Vector3.Scale(enemyForward, new Vector3(1, 0, 1)).normalized;

        moveDirection = enemyForward * 40;
        moveDirection.y = 10f;

        state = State.Damaged;
        gameObject.layer = 21;
        isInvalidDamaged = true;
        Debug.Log("攻撃に当たった");
    }

    void KnockBack()//敵とぶつかったとき
    {
        if(fCount == 0)
        {
            // Only z is set, in world axes, so the push is -3 along world z whatever the facing; x
            // keeps its last value.
            moveDirection.z = -3;
            fCount++;
        }
        count += Time.deltaTime;

        if (count > 0.5)
        {
            moveDirection = Vector3.zero;
        }
        moveVelocity = new Vector3(moveDirection.x, moveVelocity.y, moveDirection.z);


        // At 1.133 s control returns to None and the invulnerability countdown in FixedUpdate
        // starts.
        if (count > 1.133)//アニメーションの長さ    
        {
            //再初期化
            count = 0;
            fCount = 0;
            state = State.None;
            isOnCountInvalid = true;
            elapsedCount = 0f;
        }
    }

    void Damaged()
    {
        if (fCount == 0)
        {
            // The launch height is applied once as vertical velocity, and FixedUpdate's gravity
            // carries it from there.
            moveVelocity.y = moveDirection.y;
            fCount++;
        }

        count += Time.deltaTime;
        //攻撃に当たった時の移動処理
        if (count > 0.2 && IsGrounded())
        {
            moveDirection = Vector3.zero;
            // Defeat waits for landing and 1.8 s. Lose is then called on every step while these
            // conditions hold, until the routine ends.
            if (myHp <= 0 && count > 1.8f)
            {
                eventMGR.Lose();
            }
        }
        moveVelocity = new Vector3(moveDirection.x, moveVelocity.y, moveDirection.z);

        // At 3.567 s the routine hands control back and starts the invulnerability countdown.
        if (count > 3.567)//アニメーションの長さ    
        {
            //再初期化
            isOnCountInvalid = true;
            elapsedCount = 0f;
            Debug.Log("damaged:無敵時間カウント開始");
            count = 0;
            fCount = 0;
            state = State.None;
        }
    }

    void ChangeMaterialAlpha()
    {
        elapsedCount += Time.deltaTime;
        if (elapsedCount > bllinkingTime)
        {
            elapsedCount = 0f;

            for (int i = 0; i < childrenRenderer.Length; i++)
            {
                // Every bllinkingTime seconds (0.2 by default) each renderer flips; isVisible
                // reads false for a disabled renderer, so a hidden one is turned back on at the
                // next flip.
                childrenRenderer[i].enabled = childrenRenderer[i].isVisible ? false : true;
            }
        }
    }

    private bool IsGrounded()
    {
        //光線の始点
        Vector3 startPos = transform.position + new Vector3(0f, 0f, 0f);

        //指定した始点と距離と向きに障害物となるものがあるか
        //RayCast(始点、光線の向き、当たり判定の結果が出る変数（ここでは出力しない）、光線の距離、LayerMask(当たり判定の対象にできる))
        bool isHit = Physics.Raycast(new Ray(startPos, Vector3.down), rayLength, layerMask);
        Debug.DrawRay(startPos, Vector3.down * rayLength, Color.red);
        return isHit;
    }

    private void InvalidTimer()
    {   
        invalidCount += Time.deltaTime;
        ChangeMaterialAlpha();
        if (invalidCount > invalidTime)
        {
            isInvalidDamaged = false;
            invalidCount = 0f;
            gameObject.layer = 17;
            for (int i = 0; i < childrenRenderer.Length; i++)
            {
                childrenRenderer[i].enabled = true;
            }
        }
    }
    /// <summary>
    /// Called by a CharacterController on contact. Touching Enemy starts a knock-back without
    /// damage, while EnemyAttack subtracts the parent EnemyController's attackValue and launches
    /// the player.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (!isInvalidDamaged)
        {
            if (hit.collider.CompareTag("Enemy")) //敵に当たり判定をつけたらtrueタグ
            {
                state = State.KnockBack;
                Debug.Log("敵に当たった");
                gameObject.layer = 21;
                isInvalidDamaged = true;
            }

            if (hit.collider.CompareTag("EnemyAttack")) //Enemyの大振り攻撃に当たり判定をつけたらtrueタグ
            {
                //HP減る処理
                myHp -= hit.collider.gameObject.GetComponentInParent<EnemyController>().attackValue;

                //当たった時にぶっとぶ処理
                Vector3 blowForward = transform.position - hit.collider.gameObject.transform.position;
                // The push points away from the attack and is flattened: attack at (0, 0, 5) and
                // player at (0, 1, 0) give (0, 0, -1), then moveDirection (0, 20, -40).
                blowForward = Vector3.Scale(blowForward, new Vector3(1, 0, 1)).normalized;

                moveDirection = blowForward * 40;
                moveDirection.y = 20f;

                state = State.Damaged;
                gameObject.layer = 21;
                isInvalidDamaged = true;
                Debug.Log("攻撃に当たった");
            }
        }
    }
}
