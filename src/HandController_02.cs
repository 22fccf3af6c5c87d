/*
 * Moves one of the player's two hands through a punch state machine. Update reads shake, mouse or
 * button input only in the Idle, StandByThrow and StandByDrillPunch states, and there it sets the
 * next state and a target point along the camera aim. FixedUpdate runs the movement routine for
 * the current state. Flights out and home go through UniformLinearMotion, which steers the hand to
 * a target in a set time. A timeout or a collision callback ends a flight by switching to Back.
 * The sCount and mCount fields are shared by all states, so transitions reset them to 0 to make
 * the next routine run its first-step setup.
 */
using UnityEngine;
using UnityEngine.Events;
using Cinemachine;
using UnityEngine.UI;
using CriWare;

public class HandController_02 : MonoBehaviour
{
    public Text testText;
    public PlayerController pc;
    /// <summary>
    /// Copied from pc.pdb in Start; the drill-charge checks read pc.pdb directly instead.
    /// </summary>
    private PlayerDatabase pdb;

    /// <summary>
    /// Damage target for drill ticks, taken from the parents of the first enemy collider a drill
    /// punch touches; it keeps its value between punches.
    /// </summary>
    private IDamagable enemy;
    public WeaknessCover rockCover;

    public JoyconInputManager jim;
    public SoundManagar_01 soundManagar;
    public CameraController_01 cameraController;

    private CinemachineImpulseSource shakeSource;

    public BoxCollider grabCollider;
    public SphereCollider drillPunchCollider;
    /// <summary>
    /// Set from the first hit object that has an EnemyController and only assigned while null, so
    /// it then stays on that controller for later hits.
    /// </summary>
    private EnemyController enemyController;

    public Transform handTf_usual;

    public GameObject grabPosObj;
    /// <summary>
    /// Either 0 or 1; it is the controller index passed to jim and the mouse button index, and
    /// after a punch hit 0 kicks the hand toward the camera's left and 1 toward its right.
    /// </summary>
    public int side;

    public JoyconInputManager.ButtonOutput registered_Punch;
    public JoyconInputManager.ButtonOutput registered_GripPunch;

    public enum State
    {
        Idle,
        StandByPunch,
        Punch,
        GripPunch,
        StandByThrow,
        Throw,
        Back,
        StandByDrillPunch,
        DrillPunch
    }

    public State state { get; private set; }
    private Rigidbody rb;

    private bool isGrip;

    /// <summary>
    /// Seconds left in the current UniformLinearMotion flight, counted down each fixed step.
    /// </summary>
    private float fCount = 0;
    /// <summary>
    /// Seconds spent in the current state; routines treat 0 as their first step and play sounds or
    /// spawn effects only then.
    /// </summary>
    private float sCount = 0;
    /// <summary>
    /// While 0, the next UniformLinearMotion call starts a new flight from the current position; it
    /// becomes 1 for the rest of that flight.
    /// </summary>
    private int mCount = 0;
    /// <summary>
    /// Becomes 1 once the drill aura has spawned during StandByDrillPunch, so the aura appears only
    /// once per wait; it is cleared when the drill launches.
    /// </summary>
    [HideInInspector] public int dCount { get; set; }

    private bool canTrantion = true;

    /// <summary>
    /// Flight velocity, integrated by UniformLinearMotion and read by Back to face along the
    /// motion.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    public float shakeValue = 2;
    /// <summary>
    /// Distance of the punch target from the hand; with 100 the target is 100 units out along the
    /// aim, however far rayEndPos lies.
    /// </summary>
    public float punchRange = 100f;
    /// <summary>
    /// Launch speed along punchDirection; target and arrival time are fixed, so this changes only
    /// the shape of the path, because the computed acceleration absorbs any surplus.
    /// </summary>
    public float initialSpeed = 80f;
    public float punchArriveTime = 2;

    public float returnTime_none = 1f;
    public float returnTime_hit = 2f;
    private float returnTime;

    public float awayValue = 200f;

    private Vector3 punchDirection;
    private Vector3 position;

    /// <summary>
    /// Starting velocity for Back: zero after a miss or a grab, and a sideways kick after a punch
    /// hit.
    /// </summary>
    private Vector3 initialV_back;

    private Vector3 punchPos;

    private GrabableObj grabableObj;

    private float punchTime;

    private bool isArrivedDrillPunch;
    private bool isHitDrillPunch;
    private float countFromDrillHit;
    /// <summary>
    /// Timer between drill damage ticks; a tick lands on each step where it equals 0.
    /// </summary>
    private float countStayHit;
    private Vector3 stayPos;
    public float drillStayTime = 3f;
    public float drillMaxHit = 5f;
    /// <summary>
    /// Drill punches launched so far; while it is below pdb.limitCount_drillPunch and
    /// pc.hasDrillPunchTicket is set, the hand waits in StandByDrillPunch instead of Idle.
    /// </summary>
    [HideInInspector] public int countDrillPunch {  get; set; }
    /// <summary>
    /// True between entering and leaving a WeaknessCover trigger, in any state; it gates cover
    /// damage from punches and drill ticks.
    /// </summary>
    private bool isCoverHit;
    private WeaknessCover cover;
    /// <summary>
    /// Drill damage ticks in the current drill punch, reset on its first step and logged when it
    /// returns.
    /// </summary>
    private int hitCount;

    public GameObject hitEffPf;
    public GameObject effectPf_hitPunch;
    public GameObject HandAuraPf;
    private GameObject handAura;
    public GameObject effectPf_drillAura;
    private GameObject effect_drillAura;
    public GameObject HandAura_Pos;
    public GameObject DrillAuraRoot;

    public UnityEvent throwMoment;

    public CriAtomSource windSoundSource;

    // Start is called before the first frame update
    void Start()
    {
        shakeSource = GetComponent<CinemachineImpulseSource>();
        // Read only once, so pc.pdb must already be assigned when this Start runs.
        pdb = pc.pdb;
    }

    // Update is called once per frame
    void Update()
    {
        // Input is ignored while this flag is set, but FixedUpdate keeps moving the hand, so a
        // flight in progress still finishes.
        if(pc.isInvalidInput)
        {
            return;
        }
        PlayerInput_OffGyro();
        if(side == 1)
        {
            if (testText != null)
            {
                testText.text = "isCoverHit = " + isCoverHit.ToString();
            }
        }

    }

    /// <summary>
    /// Movement runs in FixedUpdate, where Time.deltaTime returns the fixed timestep, so every
    /// timer below advances per physics step.
    /// </summary>
    private void FixedUpdate()
    {
        StateMGR();
    }

    private void PlayerInput_OffGyro()
    {
        if (state == State.Idle)
        {
            // Checked first, so a punch or grip input in the same frame still overrides it.
            // Because the StandByDrillPunch block below is not an else branch, it also runs in
            // this frame.
            if (pc.hasDrillPunchTicket && countDrillPunch < pc.pdb.limitCount_drillPunch)
            {
                state = State.StandByDrillPunch;
            }

            //パンチ
            if (jim.IsShaked(side, shakeValue) || Input.GetMouseButtonDown(side))
            {
                // Target is punchRange units along the line from hand to ray end: hand at the
                // origin, rayEndPos (0,0,300) and range 100 give punchPos (0,0,100).
                state = State.Punch;
                punchPos = (cameraController.rayEndPos - transform.position).normalized * punchRange + transform.position;
                punchDirection = (cameraController.rayEndPos - transform.position).normalized;
                // The hand sits on layer 23 while flying out, and callers set it back to 14 when
                // it heads home.
                gameObject.layer = 23;

                sCount = 0;

                windSoundSource.Play(20);
                punchTime = punchArriveTime;
                // Mathf.Clamp checks the minimum first, so this yields at least 0.5 s: a
                // punchArriveTime of 2 stays 2, while 0.3 becomes 0.5.
                punchTime = Mathf.Clamp(punchTime, 0.5f, punchArriveTime);
            }

            // Checked after the punch, so a click with E held first sets Punch and is then
            // overwritten to GripPunch. The grab collider is enabled only for this flight, and the
            // grip uses punchArriveTime unclamped.
            if(jim.ButtonPressedConfig(registered_GripPunch, JoyconInputManager.Type.Down) || IsGriping_KeyMou())
            {
                Debug.Log("つかみ発動");
                state = State.GripPunch;
                grabCollider.enabled = true;
                punchPos = (cameraController.rayEndPos - transform.position).normalized * punchRange + transform.position;
                punchDirection = (cameraController.rayEndPos - transform.position).normalized;
                gameObject.layer = 23;

                sCount = 0;

                windSoundSource.Play(20);
                punchTime = punchArriveTime;
            }
        }

        if (state == State.StandByThrow)
        {
            // StandByThrow is reached only after a grab has returned home; shaking or clicking
            // with E held throws the object.
            if (jim.IsShaked(side, shakeValue) || IsGriping_KeyMou())
            {
                state = State.Throw;
                // Zeroed so Throw releases the object on its first step.
                sCount = 0;

                throwMoment.Invoke();
                soundManagar.GetCreatedPfCASource(transform.position, 53).Play();
            }
        }
        if (state == State.StandByDrillPunch)
        {
            // With no ticket or no charges left, the hand drops back to Idle and the aura is
            // removed.
            if(!pc.hasDrillPunchTicket || countDrillPunch >= pc.pdb.limitCount_drillPunch)
            {
                state = State.Idle;
                if (effect_drillAura != null) Destroy(effect_drillAura);
            }
            if(dCount == 0 && countDrillPunch < pc.pdb.limitCount_drillPunch)
            {
                // Spawned once and parented to DrillAuraRoot, so the aura follows the hand while
                // it waits.
                dCount++;
                if(DrillAuraRoot != null)
                {
                    effect_drillAura = Instantiate(effectPf_drillAura, DrillAuraRoot.transform.position, Quaternion.identity);
                    effect_drillAura.transform.parent = DrillAuraRoot.transform;
                }
            }
            if (jim.IsShaked(side, shakeValue) || Input.GetMouseButtonDown(side))
            {
                state = State.DrillPunch;
                dCount = 0;
                Destroy(effect_drillAura);
                // The drill must fly before it can stick. Zeroing mCount and countFromDrillHit
                // makes both the flight and the stay timer start fresh.
                isArrivedDrillPunch = false;
                punchPos = (cameraController.rayEndPos - transform.position).normalized * punchRange + transform.position;
                punchDirection = (cameraController.rayEndPos - transform.position).normalized;
                // Counted at launch, so a drill that misses still uses up a charge.
                countDrillPunch++;
                gameObject.layer = 23;

                sCount = 0;
                mCount = 0;
                countFromDrillHit = 0;

                windSoundSource.Play(20);
                punchTime = punchArriveTime;
                punchTime = Mathf.Clamp(punchTime, 0.5f, punchArriveTime);
            }
        }
    }

    private void StateMGR()
    {
        // The waiting states run Idle so the hand holds its rest pose, and Punch and GripPunch
        // share one flight routine.
        switch (state)
        {
            case State.Idle:
                Idle();
                break;
            case State.StandByPunch:
                StandByPunch();
                break;
            case State.Punch:
            case State.GripPunch:
                Punch();
                break;
            case State.StandByThrow:
                Idle();
                break;
            case State.Throw:
                Throw();
                // Idle also runs during Throw so the hand stays at rest through the freeze time.
                Idle();
                break;
            case State.Back:
                Back();
                break;
            case State.StandByDrillPunch:
                Idle();
                break;
            case State.DrillPunch:
                DrillPunch();
                break;
        }
    }

    private void Idle()
    {
        // Snaps to the rest position every step, while rotation eases 10% of the way per step.
        transform.position = handTf_usual.position;
        RotateDirUpdate(handTf_usual.forward, 0.1f);
    }

    private void StandByPunch()
    {
        // Plays the sound once, on the first step in this state.
        if(sCount == 0)
        {
            soundManagar.GetCreatedPfCASourceWithParent(transform.position, this.gameObject, 9).Play();
        }

        sCount += Time.deltaTime;
        transform.position = handTf_usual.position;
        RotateDirUpdate(handTf_usual.forward, 0.1f);
    }

    private void Punch()
    {
        if (sCount == 0)
        {
            soundManagar.GetCreatedPfCASourceWithParent(transform.position, this.gameObject, 10).Play();

            transform.forward = punchDirection;
            // Only a plain punch gets the aura; a grip punch flies without one.
            if(state == State.Punch)
            {
                handAura = Instantiate(HandAuraPf, HandAura_Pos.transform.position, Quaternion.identity);
                handAura.transform.forward = HandAura_Pos.transform.forward;
                handAura.transform.parent = HandAura_Pos.transform;
            }
            
        }
        sCount += Time.deltaTime;

        // The callback runs only when punchTime elapses with the hand still in this state; the
        // collision handlers leave Punch or GripPunch on a hit.
        UniformLinearMotion(punchTime, punchPos, punchDirection * initialSpeed, () => {
            if(state == State.Punch)
            {
                // A punch that reaches its target without hitting anything resets the combo count.
                pc.conboCount = 0;
            }
            else
            {
                grabCollider.enabled = false;
            }
            windSoundSource.Stop();
            sCount = 0;
            // The return starts from rest. UniformLinearMotion resets mCount after this callback,
            // so Back begins a fresh flight from here.
            initialV_back = Vector3.zero;

            returnTime = pdb.returnTime_none_allPunch;


            state = State.Back;
            gameObject.layer = 14;
            Destroy(handAura);
        });
    }

    private void Throw()
    {
        if(sCount == 0)
        {
            isGrip = false;
            // Thrown along the line from the grab point to the camera ray end.
            grabableObj.Throwed((cameraController.rayEndPos - grabPosObj.transform.position).normalized);
        }

        sCount += Time.deltaTime;
        // After pdb.freezeTime_throwRock seconds the hand accepts input again.
        if(sCount > pdb.freezeTime_throwRock)
        {
            state = State.Idle;
        }
    }

    private void Back()
    {
        sCount += Time.deltaTime;

        // Faces along the flight velocity, turning half the remaining angle each step.
        RotateDirUpdate(velocity, 0.5f);

        // The rest position is re-read every step, so the return tracks handTf_usual if it moves.
        UniformLinearMotion(returnTime, handTf_usual.position, initialV_back, () => {
            sCount = 0;
            // On arrival, a held object leads to StandByThrow, remaining drill charges lead to
            // StandByDrillPunch, and otherwise the hand goes to Idle.
            if (isGrip)
            {
                state = State.StandByThrow;
            }
            else
            {
                if (pc.hasDrillPunchTicket && countDrillPunch < pc.pdb.limitCount_drillPunch)
                {
                    state = State.StandByDrillPunch;
                }
                else
                {
                    state = State.Idle;
                }
                
            }
        });
    }

    private void DrillPunch()
    {
        if (sCount == 0)
        {
            soundManagar.GetCreatedPfCASourceWithParent(transform.position, this.gameObject, 10).Play();

            transform.forward = punchDirection;
            handAura = Instantiate(HandAuraPf, HandAura_Pos.transform.position, Quaternion.identity);
            handAura.transform.forward = HandAura_Pos.transform.forward;
            handAura.transform.parent = HandAura_Pos.transform;

            hitCount = 0;
        }
        sCount += Time.deltaTime;
        // After touching an enemy, the hand is pinned at the contact point while the stay timer
        // runs.
        if (isArrivedDrillPunch)
        {
            countFromDrillHit += Time.deltaTime;
            transform.position = stayPos;
        }
        else
        {
            // Flies only before arrival. If the arrival time passes without enemy contact, the
            // drill returns like a missed punch.
            UniformLinearMotion(punchTime, punchPos, punchDirection * initialSpeed, () => {
                windSoundSource.Stop();
                sCount = 0;
                initialV_back = Vector3.zero;

                returnTime = pdb.returnTime_none_allPunch;
                state = State.Back;
                gameObject.layer = 14;
                isHitDrillPunch = false;
                Destroy(handAura);
            });
        }
        // This flag follows the trigger overlap with an Enemy, so ticks land only while the hand
        // touches it.
        if(isHitDrillPunch)
        {
            // With stayTime_drillPunch 3 and maxHitNum_drillPunch 5, the interval is 0.6 s. The
            // timer resets after passing 0.6, and the next step ticks, so about five ticks fit in
            // the 3.1 s stay.
            if(countStayHit == 0)
            {
                hitCount++;
                Instantiate(hitEffPf, HandAura_Pos.transform.position, Quaternion.identity);
                Instantiate(effectPf_hitPunch, HandAura_Pos.transform.position, Quaternion.identity);
                soundManagar.GetCreatedPfCASource(transform.position, 61).Play();

                // Taken at first contact; it stays null if no IDamagable was found in the parents.
                if(enemy != null)
                {
                    enemy.AddDamaged(pdb.damage_drillPunch);
                }

                // Cover damage needs rockCover to be assigned and the hand to be inside a
                // WeaknessCover trigger.
                if(rockCover != null)
                {
                    if (isCoverHit)
                    {
                        rockCover.AddPartDamage(pc.pdb.partDamage_drillPunch);
                    }
                }
            }
            countStayHit += Time.deltaTime;
            if(countStayHit > pdb.stayTime_drillPunch / pdb.maxHitNum_drillPunch)
            {
                countStayHit = 0;
            }
        }
        // This timer only advances after arrival, so the drill returns 0.1 s after the stay time
        // ends, however many ticks landed.
        if(countFromDrillHit > pdb.stayTime_drillPunch + 0.1f)
        {
            Debug.Log("合計ヒット数：" + hitCount.ToString());
            Debug.Log("countDrillPunch = " + countDrillPunch.ToString());
            //リターン
            state = State.Back;
            sCount = 0;
            mCount = 0;
            initialV_back = Vector3.zero;

            returnTime = pdb.returnTime_none_allPunch;

            gameObject.layer = 14;
            isHitDrillPunch = false;
            isArrivedDrillPunch = false;
            Destroy(handAura);
        }
    }

    /// <summary>
    /// Solves d = vT + ½aT² for a constant acceleration a = 2(d − vT)/T², where d is the offset to
    /// target, v the velocity and T the time left. It is recomputed every step, so drift is
    /// corrected. For example, d 100, v 80 and T 2 give a = 2(100 − 160)/4 = −30, so the hand slows
    /// to arrive on time. When time runs out it calls endEvent without moving on that step.
    /// </summary>
    private void UniformLinearMotion(float arrivalTime, Vector3 targetPos, Vector3 initialV, System.Action endEvent)
    {
        if(mCount == 0)
        {
            // Seeds the flight. Any transition that starts a new flight must zero mCount first, or
            // the old velocity and time carry on.
            velocity = initialV;
            position = transform.position;
            fCount = arrivalTime;
            mCount++;
        }

        Vector3 distVector = targetPos - transform.position;
        Vector3 accele = Vector3.zero;

        // Uses fCount before this step's decrement.
        accele += (distVector - velocity * fCount) * 2 / (fCount * fCount);
        fCount -= Time.deltaTime;
        if(fCount > 0)
        {
            velocity += accele * Time.deltaTime;
            position += velocity * Time.deltaTime;
            transform.position = position;
        }
        else
        {
            endEvent();
            // Reset after endEvent, so a callback need not clear mCount itself.
            mCount = 0;
        }
    }

    

    private void RotateDirUpdate(Vector3 dir, float rotateSpeed)
    {
        Quaternion dirQuat = Quaternion.LookRotation(dir);
        // The Slerp fraction is applied per call and not scaled by time.
        transform.rotation = Quaternion.Slerp(transform.rotation, dirQuat, rotateSpeed);
    }

    private bool IsGriping_KeyMou()
    {
        // Mouse button index side, clicked this frame while E is held.
        return (Input.GetMouseButtonDown(side) && Input.GetKey(KeyCode.E));
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(state == State.GripPunch)
        {
            // Grip punches break a layer 28 pillar and keep flying.
            if(collision.gameObject.layer == 28)
            {
                collision.gameObject.GetComponent<RockPillar>().Break(transform.rotation);
            }
            if (collision.gameObject.layer == 24 || collision.gameObject.layer == 25)
            {
                // isGrip makes Back end in StandByThrow.
                isGrip = true;
                sCount = 0;
                mCount = 0;
                initialV_back = Vector3.zero;

                returnTime = pdb.returnTime_none_allPunch;

                state = State.Back;
                gameObject.layer = 14;
                soundManagar.GetCreatedPfCASource(transform.position, 14).Play();

                grabableObj = collision.gameObject.GetComponent<GrabableObj>();
                // grabPosObj is handed over as the anchor; Throw later calls Throwed on this same
                // object.
                grabableObj.Catched(grabPosObj);
                Debug.Log("何か掴んだ");
                grabCollider.enabled = false;
                windSoundSource.Stop();
                Destroy(handAura);
            }
        }
        if(state == State.Punch)
        {
            // Shells and layer 28 objects knock the hand back and raise the combo count, but deal
            // no enemy damage.
            if (collision.gameObject.CompareTag("EnemyShell") || collision.gameObject.layer == 28)
            {
                pc.conboCount++;

                Instantiate(hitEffPf, collision.contacts[0].point, Quaternion.identity);
                Destroy(handAura);

                shakeSource.GenerateImpulse();
                gameObject.layer = 14;
                float handAwayValue = side == 0 ? -awayValue : awayValue;
                // With awayValue 200, side 0 starts at −200 along the camera's right, plus a
                // random 10 to 200 upward, so the hand arcs outward before the acceleration brings
                // it home.
                initialV_back = Camera.main.transform.right * handAwayValue + Camera.main.transform.up * Random.Range(10f, 200f);
                returnTime = pdb.returnTime_hit_punch;
                // Keeps the hit return time at least 0.2 s.
                returnTime = Mathf.Clamp(returnTime, 0.2f, pdb.returnTime_hit_punch);

                state = State.Back;
                sCount = 0;
                mCount = 0;
                windSoundSource.Stop();

                // The rock is knocked away and destroyed 5 s later. A tutorial rock returns from
                // the whole handler, which skips the pillar check below.
                if (collision.gameObject.TryGetComponent<ThrowRockScript>(out ThrowRockScript ts))
                {
                    if (ts.isTutorial)
                    {
                        return;
                    }
                    ts.gameObject.layer = 23;
                    ts.isStart = false;
                    ts.rb.AddForce(transform.forward * 100f, ForceMode.Impulse);
                    ts.rb.AddTorque(transform.up * 100f, ForceMode.Impulse);
                    ts.rb.AddTorque(transform.right * 100f, ForceMode.Impulse);
                    ts.rb.useGravity = true;
                    ts.DestroyShadowLight();

                    Destroy(collision.gameObject, 5);
                }
                if (collision.gameObject.layer == 28)
                {
                    collision.gameObject.GetComponent<RockPillar>().Break(transform.rotation);
                }
            }
            if (collision.gameObject.CompareTag("Enemy"))
            {
                pc.conboCount++;


                Instantiate(hitEffPf, collision.contacts[0].point, Quaternion.identity);
                Instantiate(effectPf_hitPunch, collision.contacts[0].point, Quaternion.identity);
                Destroy(handAura);

                shakeSource.GenerateImpulse();
                gameObject.layer = 14;
                soundManagar.GetCreatedPfCASource(collision.contacts[0].point, 12).Play();
                float handAwayValue = side == 0 ? -awayValue : awayValue;
                initialV_back = Camera.main.transform.right * handAwayValue + Camera.main.transform.up * Random.Range(10f, 200f);
                returnTime = pdb.returnTime_hit_punch;
                returnTime = Mathf.Clamp(returnTime, 0.2f, pdb.returnTime_hit_punch);


                state = State.Back;
                sCount = 0;
                mCount = 0;

                if(collision.gameObject.TryGetComponent(out IDamagable enemy))
                {
                    // Damage goes to the IDamagable on the hit object itself; the enemy field used
                    // by drill ticks is not changed here.
                    enemy.AddDamaged(pdb.damage_punch);
                }

                windSoundSource.Stop();
                // Cover damage is added on top of enemy damage while the hand is inside a
                // WeaknessCover trigger.
                if (isCoverHit)
                {
                    rockCover.AddPartDamage(pc.pdb.partDamage_punch);
                }

                if(collision.gameObject.TryGetComponent(out EnemyController ec))
                {
                    if(enemyController == null)
                    {
                        enemyController = ec;
                    }
                }

                if(collision.gameObject.TryGetComponent(out Sandbag sb))
                {
                    sb.Hit_Punch();
                }

                if(enemyController != null)
                {
                    enemyController.AddContinueHitCount();
                }
            }
        }

        if(state == State.DrillPunch)
        {
            // Only the first Enemy contact counts; later collisions while the hand is stuck are
            // ignored.
            if(!isArrivedDrillPunch)
            {
                if (collision.gameObject.CompareTag("Enemy"))
                {
                    isArrivedDrillPunch = true;
                    shakeSource.GenerateImpulse();
                    windSoundSource.Stop();
                    stayPos = transform.position;
                    // Zeroed so the return after the stay starts a fresh flight.
                    mCount = 0;

                    // Searches parents so that a collider on a child object resolves to the object
                    // that takes damage.
                    enemy = collision.gameObject.GetComponentInParent<IDamagable>();

                    if(collision.gameObject.TryGetComponent(out EnemyController ec))
                    {
                        if(enemyController == null)
                        {
                            enemyController = ec;
                        }
                    }

                    if(enemyController != null)
                    {
                        enemyController.AddContinueHitCount();
                    }
                }
                if (collision.gameObject.layer == 28)
                {
                    collision.gameObject.GetComponent<RockPillar>().Break(transform.rotation);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.TryGetComponent(out WeaknessCover wc))
        {
            // Set in every state, not only during attacks.
            isCoverHit = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (state == State.DrillPunch)
        {
            if (other.gameObject.CompareTag("Enemy"))
            {
                // Re-set on each physics step of overlap, so ticks resume if the hand leaves and
                // re-enters.
                isHitDrillPunch = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(state == State.DrillPunch)
        {
            if (other.gameObject.CompareTag("Enemy"))
            {
                if(isHitDrillPunch == true)
                {
                    isHitDrillPunch = false;
                }
            }
        }
        if (other.TryGetComponent(out WeaknessCover wc))
        {
            isCoverHit = false;
        }
    }
}
