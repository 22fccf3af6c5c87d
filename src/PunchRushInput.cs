/*
 * Moves one hand object during a punch rush, with one instance per controller side. While
 * isRushTime is set, a shake or the matching mouse button sends a punch toward a random point near
 * the target, followed by a return to the position saved by BeginShakeInput. Both legs run through
 * UniformLinearMotion on unscaled time, so they keep going while the time scale is zero. The
 * punch's arrival callback spawns the hit effect, plays a sound, damages the enemy and switches to
 * Back.
 */
using System;
using UnityEngine;

public class PunchRushInput : MonoBehaviour
{
    public int side; //どちら側のコントローラーか(0L/1R)

    public PlayerController pc;
    public JoyconInputManager jim;

    public SoundManagar_01 soundManagar;

    public GameObject targetRootObj;
    public GameObject player;

    public float shakeValue = 2f;
    public float initialSpeed = 100f;
    public float initialSpeed_Back = 200f;
    public float punchTime = 0.2f;
    public float returnTime = 0.3f;
    public float randomValue = 50f;

    public float damage_punch = 35f;
    public float damage_bigban = 200f;

    public EnemyController enemyController;

    public Animator animator;
    public Animator animator_rock;

    public GameObject hitEffPf;

    private Vector3 randomPos;

    /// <summary>
    /// Rest position captured in BeginShakeInput; every return leg ends here, and EndShakeInput
    /// snaps back to it.
    /// </summary>
    private Vector3 fixedPosition;

    private Vector3 punchDirection;
    private Vector3 velocity = Vector3.zero;
    private Vector3 position = Vector3.zero;
    private Vector3 initialV_back;

    /// <summary>
    /// mCount zero means UniformLinearMotion must start a new leg, fCount holds the seconds left in
    /// that leg, and sCount counts seconds in the current state.
    /// </summary>
    private float mCount;
    private float fCount;
    private float sCount;

    private bool isHit;

    public enum State
    {
        Idle,
        Punch,
        Back,
    }

    public State state { get; set; }
    public bool isRushTime { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isRushTime)
        {
            RushTimeInput();
            StateMGR();
        }
        
    }

    private void FixedUpdate()
    {
        
    }

    public void BeginShakeInput()
    {
        isRushTime = true;
        fixedPosition = transform.position;
    }

    public void EndShakeInput()//動画後半に動いてほしい（とりあえず）
    {
        isRushTime = false;
        transform.position = fixedPosition;
    }

    public void StartPunchRush()
    {
    }

    private void RushTimeInput()
    {
        if (state == State.Idle)
        {
            // A punch starts only from Idle, so shakes during a punch or return are dropped.
            if (jim.IsShaked(side, shakeValue) || Input.GetMouseButtonDown(side))
            {
                state = State.Punch;
                sCount = 0f;
                // The aim is jittered in world x and y only, by up to ±randomValue, for example
                // ±50 around the target root.
                randomPos = targetRootObj.transform.position + new Vector3(UnityEngine.Random.Range(-randomValue, randomValue), UnityEngine.Random.Range(-randomValue, randomValue), 0);
                punchDirection = (randomPos - transform.position).normalized;
                soundManagar.GetCreatedPfCASourceWithParent(transform.position, gameObject, 62, true).Play();

            }
        }
    }

    void StateMGR()
    {
        switch (state)
        {
            case State.Idle:
                Idle();
                break;
            case State.Punch:
                Punch();
                break;
            case State.Back:
                Back();
                break;
            default:
                break;
        }
    }

    void Idle()
    {
    }

    void Punch()
    {
        sCount += Time.unscaledDeltaTime;

        UniformLinearMotion(punchTime, randomPos, punchDirection * initialSpeed,
           () =>
           {
               Destroy(Instantiate(hitEffPf, randomPos, Quaternion.identity), 1);
               soundManagar.GetCreatedPfCASource(targetRootObj.transform.position, 61, true).Play();

               // The left hand (side 0) gets a negative sideways speed and the right hand a
               // positive one, plus a random upward part of 10–200.
               float backSpeed = (side == 0) ? -initialSpeed_Back : initialSpeed_Back;
               initialV_back = player.transform.right * backSpeed + player.transform.up * UnityEngine.Random.Range(10f, 200f);

               state = State.Back;
               sCount = 0f;
               mCount = 0f;

               // Each landed rush punch deals the database's damage_punchRush through the enemy's
               // IDamagable.
               enemyController.GetComponent<IDamagable>().AddDamaged(pc.pdb.damage_punchRush);

               isHit = true;
               animator_rock.SetBool("isHit", isHit);
           });
    }

    void Back()
    {
        // The first return step clears the hit flag on the rock animator.
        if (sCount == 0)
        {
            isHit = false;
            animator_rock.SetBool("isHit", isHit);
        }
        sCount += Time.unscaledDeltaTime;

        /*逆方向に等加速度で戻る処理*/
        UniformLinearMotion(returnTime, fixedPosition, Vector3.zero, () =>
        {
            sCount = 0f;
            state = State.Idle;
        });
    }

    void UniformLinearMotion(float arrivalTime, Vector3 targetPos, Vector3 initialV, Action endEvent)
    {
        //初回処理
        if (mCount == 0)
        {
            velocity = initialV;
            // Position is tracked in its own field and written to the transform, starting from
            // where the object actually is.
            position = transform.position;
            fCount = arrivalTime;

            mCount++;
        }
        //差分ベクトルを計算する
        Vector3 diff = targetPos - transform.position;
        Vector3 acceleration = new Vector3(0.0f, 0.0f, 0.0f);

        // Solves d = v·t + a·t²/2 for a with the time left, each frame. For example, 30 units away
        // with velocity 100 toward the target and 0.2 s left gives a = 2·(30 − 20)/0.04 = 500, and
        // 20 + 0.5·500·0.04 = 30 lands exactly.
        acceleration += ((diff) - (velocity * fCount)) * 2.0f / (fCount * fCount);

        fCount -= Time.unscaledDeltaTime;

        // On the step where time runs out the object is not moved; the callback fires and mCount
        // resets so the next leg reinitializes.
        if (fCount > 0)
        {
            //更新の直前でベクトルを更新します
            velocity += acceleration * Time.unscaledDeltaTime;

            //位置は速度を反映させます
            position += velocity * Time.unscaledDeltaTime;
            transform.position = position;
        }
        else
        {
            endEvent();
            mCount = 0f;
        }
    }

    /*回転前の標的へ向かう方角を入力し、Slerpで回転するメソッド*/
    void RotateDirUpdate(Vector3 dir, float rotateSpeed)
    {
        Quaternion targetRotation = Quaternion.LookRotation(dir); // 回転量を入れる
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotateSpeed);//回転のpowerは第三引数
    }
}
