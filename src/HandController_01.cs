/*
 * Runs one state machine per large hand, where index i uses button Punch_L + i or GripPunch_L + i.
 * Update reads input and changes states. FixedUpdate moves each hand for its state. Idle and
 * StandByPunch pin a hand to its arm root. Punch and GripPunch carry it toward a point aimed
 * through the camera's ray end, and Back returns it. UniformLinearMotion does both moves, keeping
 * per-hand progress in its arrays so that one move ending lets the next one start fresh.
 */
using UnityEngine;

public class HandController_01 : MonoBehaviour
{
    //手の状態管理用State
    public enum State
    {
        Idle,           //何もしてない時
        StandByPunch,   //パンチ構え
        Punch,          //パンチ
        GripPunch,      //パンチ（掴んでるとき）
        StandByThrow,   //投げ構え
        Throw,          //投げ
        Back            //手を戻す時
    };
    public State[] states { get; private set; }  //状態取得用のプロパティ

    public JoyconInputManager jim;  //コントローラー入力管理用クラスの参照
    public SoundManagar_01 soundManagar;    //オーディオの参照
    public CameraController_01 cameraController;    //カメラの参照
    bool[] canTrantions = {true,true};   //特定の動作中に別の動作を行わないようにフラグで管理する
    public GameObject[] hugeHands;    //大きい手の参照
    public Transform[] handPositions;   //腕の付け根の参照（位置リセット用）
    public float punchRange = 100;  //パンチの届く範囲（レイの当たり判定の距離と同じ）
    float[] fCounts = new float[2];  //フレーム管理用変数
    float[] sCounts = new float[2];  //秒数管理用変数
    Vector3[] punchDirections = new Vector3[2];  //カメラから飛ばしたレイの方向
    public float punchTime = 2;  //パンチしている間の時間
    public float returnTime = 1;  //手を戻すのにかかる時間
    Vector3[] accels = { Vector3.zero, Vector3.zero };   //等速でパンチする力を求める際に必要な加速度
    Vector3[] initialVs = new Vector3[2];
    Vector3[] velocities = { Vector3.zero, Vector3.zero };    //速度
    Vector3[] diffs = new Vector3[2];    //位置の差分をとっておく
    Vector3[] positions = new Vector3[2];    //現在地
    Rigidbody[] rbs;    //Rigidbodyの取得
    Vector3 punchPos;   //パンチ位置を目標値として取得
    GameObject enemyShell;  //当たり判定範囲の修正用
    Rigidbody rb_enemyShell;//当たり判定範囲の修正用
    public GameObject hitEffPf;
    // Start is called before the first frame update
    void Start()
    {
        // Every per-hand array is sized from hugeHands, and handPositions is indexed the same way.
        states = new State[hugeHands.Length];
        rbs = new Rigidbody[hugeHands.Length];
        for (int i = 0; i < hugeHands.Length; i++)
        {
            rbs[i] = hugeHands[i].GetComponent<Rigidbody>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0;i < hugeHands.Length;i++)
        {
            PlayerInput(i);
        }
    }
    private void FixedUpdate()
    {
        for (int i = 0; i < hugeHands.Length; i++)
        {
            ActionMGR(i);
        }
    }
    void PlayerInput(int i)
    {
        //待機中の動作切り替え
        if (states[i] == State.Idle)
        {
            //パンチするボタンが押されたら状態遷移
            if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Punch_L + i, JoyconInputManager.Type.Stay)
                || jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.GripPunch_L + i, JoyconInputManager.Type.Stay))
            {
                states[i] = State.StandByPunch;
            }
        }
        //パンチ構え中の動作切り替え
        if (states[i] == State.StandByPunch)
        {
            // These checks run in order in one call, so a hand that just entered StandByPunch can
            // punch in the same frame. It needs a shake while the button is held. Releasing both
            // buttons returns it to Idle.
            if (jim.IsShaked(i, 2) && (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Punch_L + i, JoyconInputManager.Type.Stay)))
            {

                states[i] = State.Punch;
                sCounts[i] = 0;

                // The target lies punchRange along the line from the hand through the ray end.
                // Example: a hand at the origin and a ray end at (0,0,10) give (0,0,100), however
                // near the ray ended.
                punchPos = (cameraController.rayEndPos - hugeHands[i].transform.position).normalized * punchRange + hugeHands[i].transform.position;

                hugeHands[i].layer = 23;    //此処でパンチに入る瞬間にジャストガードできるようにしている
            }
            if (jim.IsShaked(i, 2) && (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.GripPunch_L + i, JoyconInputManager.Type.Stay)))
            {

                states[i] = State.GripPunch;
                sCounts[i] = 0;

                punchPos = (cameraController.rayEndPos - hugeHands[i].transform.position).normalized * punchRange + hugeHands[i].transform.position;
                

                hugeHands[i].layer = 23;    //此処でパンチに入る瞬間にジャストガードできるようにしている
            }
            if (!jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.Punch_L + i, JoyconInputManager.Type.Stay)
                && !jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.GripPunch_L + i, JoyconInputManager.Type.Stay))
            {
                states[i] = State.Idle;
                sCounts[i] = 0;
            }
        }
        //投げ構え中の動作切り替え
        if (states[i] == State.StandByThrow)
        {
            if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.GripPunch_L + i, JoyconInputManager.Type.Stay)&&jim.IsShaked(i, 2))
            {
                states[i] = State.Throw;
            }
        }
    }

    void ActionMGR(int i)
    {
        // States without a case here, such as StandByThrow and Throw, get no movement each step.
        switch (states[i])  //状態で動作を切り替える
        {
            case State.Idle:    //アイドリング
                Idle(i);
                break;
            case State.StandByPunch:    //パンチ構え 
                StandByPunch(i);
                break;
            case State.Punch:   //パンチ中
            case State.GripPunch:   //パンチ中
                Punch(i);
                break;
            case State.Back:
                Back(i);
                break;
        }
    }

    void Idle(int side)
    {
        hugeHands[side].transform.position = handPositions[side].position;
    }

    void StandByPunch(int side)
    {
        //構える際に一回しか再生したくない音
        if (sCounts[side] == 0)
        {
            // sCounts is 0 only on the first step after the state is entered, so this sound plays
            // once.
            soundManagar.GetCreatedPfCASourceWithParent(hugeHands[side].transform.position,hugeHands[side], 9).Play();
        }

        sCounts[side] += Time.deltaTime;

        // 手の座標を移動させる
        hugeHands[side].transform.position = handPositions[side].position;
    }

    void Punch(int side)
    {
        //パンチの一回しか再生したくない音
        if (sCounts[side] == 0)
        {
            soundManagar.GetCreatedPfCASourceWithParent(transform.position, gameObject,10).Play();
            soundManagar.GetCreatedPfCASourceWithParent(transform.position, gameObject,21).Play();
        }

        UniformLinearMotion(side, punchTime, punchPos, Vector3.zero, () =>
        {
            sCounts[side] = 0;//秒数管理用変数のリセット
            states[side] = State.Back;//状態遷移
            // A zero start velocity makes Back begin its return from rest.
            initialVs[side] = Vector3.zero;
            hugeHands[side].layer = 14;//レイヤー当たり判定の変更
        });
        sCounts[side] += Time.deltaTime;
    }

    

    //パンチもしくは投げる為の等速直線運動を求める為の関数
    void UniformLinearMotion(int side, float arrivalTime, Vector3 targetPos, Vector3 initialV, System.Action endEvent)
    {
        // fCounts is 0 or below only before a move starts, or after the previous move finished, so
        // each move starts from the hand's current position and the given start velocity.
        if (fCounts[side] <= 0)//初期値の計算
        {    
            velocities[side] = initialV;    
            positions[side] = hugeHands[side].transform.position;
            fCounts[side] = arrivalTime;
        }
        // Solves d = vT + aT²/2 for a, using the remaining time T, every step. Each step is then
        // corrected toward arriving on time. Example: from rest with d = 100 and T = 2, a = 50,
        // and the first 0.02 s step gives v = 1.
        diffs[side] = targetPos - positions[side];
        accels[side] = Vector3.zero;//加速度の初期化

        //加速度の算出
        accels[side] = (2 * (diffs[side] - (velocities[side] * fCounts[side])) / (fCounts[side]* fCounts[side]));

        fCounts[side] -= Time.deltaTime;    
        // Time.deltaTime here is the fixed step. The step where the remaining time reaches 0 runs
        // endEvent instead of moving the hand.
        if (fCounts[side] > 0)//待機時間
        {
            velocities[side] = velocities[side] + (accels[side] * Time.deltaTime);
            positions[side] = positions[side] + (velocities[side] * Time.deltaTime);
            rbs[side].MovePosition(positions[side]);
        }
        else
        {
            endEvent(); //関数終了後に走らせたい関数を終えるように調整
        }
    }

    void Back(int side)
    {    
        UniformLinearMotion(side, returnTime, handPositions[side].position, initialVs[side], () =>
        {
            sCounts[side] = 0;
            states[side] = State.Idle;
        });
    }
}
