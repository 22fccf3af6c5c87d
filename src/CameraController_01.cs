/*
 * Turns a pivot object that follows the player, building pitch and yaw in a cached angle from
 * Joy-Con stick, gyro or mouse input. FixedUpdate moves the pivot to the player and either adds
 * input to that angle or runs the reset turn. Update copies the angle onto the pivot, starts a
 * reset on the reset button or Q, and casts a ray from the screen centre. That ray sets the
 * reticle, the point hands punch toward, and a factor that slows stick and mouse turning. Escape
 * frees the cursor and a left click locks it again.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//JoyconInputManagerを使用したカメラ用コード、スティック用の入力モードとジャイロ用の入力モードが存在する

public class CameraController_01 : MonoBehaviour
{
    public ControlParameterDatabase cpdb;
    [SerializeField]
    public float rotSpeed_Y_mouse = 1f;  //マウスの入力の最大値でカメラを回転させる速度
    [SerializeField]
    public float rotSpeed_X_mouse = 1f;
    [SerializeField]
    public float minAngleX = -20f; //カメラの回転のリミット
    [SerializeField]
    public float maxAngleX = 50f;
    [SerializeField]
    public float imageStabilization = 0.02f;  //手ぶれを防ぐ閾値
    [SerializeField]
    public float gyroSensitivity = 50f;   //入力の感度
    [SerializeField]
    public float punchRange = 100f;   //ゲーム内の当たり判定用レイの長さ
    /// <summary>
    /// Pitch (x) and yaw (y) in degrees. Only x is clamped, so yaw can grow without bound.
    /// </summary>
    Vector3 srLocalAngle = Vector3.zero; //ScreenRootのローカル座標の角度をキャッシュ
    /// <summary>
    /// Bit flags for the layers the centre ray can hit. Every layer in the assist mask below is
    /// also in this one.
    /// </summary>
    int layerMask = (1 << 15) + (1 << 16) + (1 << 22) + (1 << 24) + (1 << 25) + (1 << 28); //レイを飛ばすレイヤーを設定
    int aimAssistLayerMask = (1 << 16) + (1 << 22) + (1 << 24); //エイムアシスト用にレイを飛ばすレイヤーを設定
    public GameObject punchLimitPoint;  //パンチできる上限の限界点
    public JoyconInputManager jim; //コントローラー入力管理用クラスの参照
    Camera mainCamera; //このスクリプトがアタッチされたカメラの参照
    [SerializeField]
    public float rotateCompTime = 0.3f;    //lookTargetの遷移完了時間
    public GameObject screenRoot; //カメラの回転中心オブジェクトの参照
    public GameObject player;   //プレイヤーの参照
    public GameObject targetRoot;  //戻り地点
    public Image reticle;  //UIのレティクル
    public Sprite[] reticleSprites;    //レティクルの絵を変えるために使う。[0]はパンチ可能、[1]はパンチ不可
    public bool isGyroMode; //ジャイロかスティックを切り替えるフラグ
    private bool isCursorLock;
    //エイムアシスト用の係数、エイムアシスト範囲に標的が入っている時は1-PlayerSaveData.strength_assist、入っていない時は１になる
    private float reduceSensitivityValue;
    private bool isStopGyro;
    private Quaternion preRotation;
    private Vector3 postDir;
    private float elapsedTime;
    public Vector3 rayEndPos { get; private set; } //パンチを当てようとする地点
    public bool isRotateTarget { get; set; }= false;    //lookTargetに遷移中のフラグ
    public int fCount { get; set; } = 0;   //Updateのカウント用の変数
    private bool isStop;
    public UnityEvent targetCameraEndEvent;
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        mainCamera = GetComponent<Camera>();
        PlayerSaveData.sensitivity_vertical = cpdb.sensitivity_vertical;
        PlayerSaveData.sensitivity_horizontal = cpdb.sensitivity_horizontal;
        PlayerSaveData.strength_assist = cpdb.strength_assist;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        isCursorLock = true;
    }

    void Update()
    {
        //遷移中でなければカメラの入力を取る
        if (!isRotateTarget)
        {
            // Skipped while a reset turn runs, so the cached angle does not overwrite the rotation
            // RotateToTarget sets on the pivot.
            PlayerInput();
        }
        //レティクルのUIを描くための当たり判定のレイを飛ばす
        GenerateRayfromCamera();

        if (isCursorLock&&Input.GetKeyDown(KeyCode.Escape))
        {
            isCursorLock = false;
        }
        if (isCursorLock)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            if (Input.GetMouseButtonDown(0))
            {
                isCursorLock = true;
            }
        }
    }

    private void FixedUpdate()
    {
        screenRoot.transform.position = player.transform.position;

        //遷移中はロットが遷移する関数を動かす
        if (isRotateTarget)
        {
            RotateToTarget();
        }
        //遷移中でなければ入力でローテートさせる
        else
        {
            //入力をスティック、ジャイロ、マウスの順に行う
            InputStick();
            InputGyro();
            //デバッグ用にマウス操作でローテート
            InputMousePos();
        }
    }

    void PlayerInput()
    {
        //screenRootのローテートの取得
        screenRoot.transform.localEulerAngles = srLocalAngle;
        
        if (jim.ButtonPressedConfig(JoyconInputManager.ButtonOutput.CameraReset, JoyconInputManager.Type.Down)||Input.GetKeyDown(KeyCode.Q))
        {
            isRotateTarget = true;
            // fCount 0 tells RotateToTarget to capture its start rotation and direction on its
            // next call.
            fCount = 0;
        }
    }


    //スティックの入力を取る
    void InputStick()
    {
        if (!jim.isConected) return;
        var stick = jim.m_joyconR.GetStick();
        // Example: full stick (1) with vertical sensitivity 2 and assist factor 0.5 lowers pitch
        // by 1 degree per physics step, then the clamp holds it within -20..50 by default.
        srLocalAngle.x -= stick[1] * PlayerSaveData.sensitivity_vertical * reduceSensitivityValue;  //入力に応じてカメラをローテーション
        srLocalAngle.x = Mathf.Clamp(srLocalAngle.x, minAngleX, maxAngleX);
        srLocalAngle.y += stick[0] * PlayerSaveData.sensitivity_horizontal * reduceSensitivityValue;  //入力に応じてカメラをローテーション
    }

    //ジャイロ入力を取る
    void InputGyro()
    {

        if (isStopGyro||!isGyroMode) return;
        if (!jim.isConected) return;


        // Each axis ignores readings at or below imageStabilization. With the defaults, 0.015 does
        // nothing and 0.1 turns 5 degrees (0.1 × 50). Gyro turning is not scaled by the assist
        // factor.
        if(Mathf.Abs(jim.gyro_R.y) > imageStabilization)
        {
            srLocalAngle.x -= jim.gyro_R.y * gyroSensitivity;  //入力に応じてカメラをローテーション
        }
        srLocalAngle.x = Mathf.Clamp(srLocalAngle.x, minAngleX, maxAngleX);


        if (Mathf.Abs(jim.gyro_R.x) > imageStabilization)
        {
            srLocalAngle.y += jim.gyro_R.x * gyroSensitivity;  //入力に応じてカメラをローテーション
        }
    }

    void InputMousePos()   //マウス入力用、操作感の確認用
    {
        //ジャイロが繋がってる時は入力は取らない
        if (jim.isConected) return;

        srLocalAngle.x += Input.GetAxis("Mouse Y") * -rotSpeed_X_mouse*reduceSensitivityValue;
        srLocalAngle.x = Mathf.Clamp(srLocalAngle.x, minAngleX, maxAngleX);   //入力を限界値に抑える為にクランプ

        srLocalAngle.y += Input.GetAxis("Mouse X") * rotSpeed_Y_mouse * reduceSensitivityValue;
    }

    public void RotateToTarget()
    {
        // Runs once per reset. It keeps the start rotation and a direction to targetRoot lowered
        // by 10 units, so the pivot ends tilted downward.
        if (fCount == 0)
        {
            fCount++;
            elapsedTime = 0;//パラメータ類のリセット
            preRotation = screenRoot.transform.rotation;
            postDir = targetRoot.transform.position - screenRoot.transform.position;//一瞬の現在位置と目的位置のベクトル取得
            postDir.y -= 10;
            postDir.Normalize();    //正規化
        }
        // Time.deltaTime inside FixedUpdate is the fixed step. With 0.3 s and a 0.02 s step, t
        // grows about 0.067 per step and the turn takes about 16 steps.
        var t = Mathf.Clamp01(elapsedTime / rotateCompTime);    //遷移完了までの時間をtに0-1で反映
        screenRoot.transform.rotation = Quaternion.Slerp(preRotation, Quaternion.LookRotation(postDir), t); //回転量を線形補完
        srLocalAngle = screenRoot.transform.eulerAngles;
        srLocalAngle.x = Mathf.Clamp(srLocalAngle.x, minAngleX, maxAngleX);
        elapsedTime += Time.deltaTime;  //更新
        if (elapsedTime > rotateCompTime)
        {
            targetCameraEndEvent.Invoke();
            isRotateTarget = false;  //遷移完了フラグを返す
            srLocalAngle = screenRoot.transform.eulerAngles;
            // eulerAngles reports x in 0..360, so a reading of 350 becomes -10 to match the signed
            // range the input clamps use.
            if (srLocalAngle.x > 180) srLocalAngle.x -= 360;
        }
    }

    //カメラの中心から飛ばすレイの当たり判定でレティクルとエイムアシストを更新する
    private void GenerateRayfromCamera()
    {
        //画面の中心点から、画面の外側に向かって伸びるレイを変える
        Ray centerRay = mainCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));

        RaycastHit hit;
        // A masked hit within punchRange becomes the punch target. Otherwise the limit point is
        // used, so rayEndPos always holds a position.
        if (Physics.Raycast(centerRay, out hit, punchRange, layerMask))
        {
            rayEndPos = hit.point;

            //ここでパンチできる感じの絵を描かせる
            reticle.sprite = reticleSprites[0];
        }
        else
        {
            rayEndPos = punchLimitPoint.transform.position;

            //ここでパンチできない感じの絵を描かせる
            reticle.sprite = reticleSprites[1];
        }


        //アシスト動作中は操作感度を落とす処理
        //エイムアシスト中かどうかをSaveDataに入っている係数からエイムアシスト用の感度用の係数に変える
        bool assistHit = Physics.Raycast(centerRay, out hit, punchRange, aimAssistLayerMask);
        if (assistHit)
        {
            // Example: assist strength 0.5 halves stick and mouse turning while the assist ray
            // hits something.
            reduceSensitivityValue = 1 - PlayerSaveData.strength_assist;
        }
        else
        {
            reduceSensitivityValue = 1;   
        }
    }
}
