/*
 * Turns the ScreenRoot object using right Joy-Con stick input and, in gyro mode, gyro input, and
 * switches between normal and ADS Cinemachine cameras. FixedUpdate reloads tuning values from
 * GameSetter, updates the camera switch when ADSMode is on, then accumulates stick and gyro
 * angles. It writes these angles to ScreenRoot unless target-camera mode is active. It also keeps
 * punchPos as the point hit by a ray through the centre of the main camera's view.
 */
using Cinemachine;
using UnityEngine;

/// <summary>
/// カメラ制御を行う
/// </summary>
public class CameraController : JoyconInput
{
    GameSetter gameSetter;

    public bool isTargetCamera { get; set; } = false;

    public float rotSpeed = 5.0f;

    public float imageStabilization = 0.02f;

    public float gyroSensitivity = 50.0f;

    public CinemachineVirtualCamera normalCamera, ADSCamera;
    public GameObject ScreenRoot;

    public GameObject player;
    PlayerController pc;

    Vector3 gyro = Vector3.zero;

    public Vector3 punchPos { get; set; }

    /// <summary>
    /// The stick and gyro angles accumulate separately and are combined only in RotateCamera.
    /// </summary>
    float eulerAngleX_stick;
    float eulerAngleX_gyro;

    float eulerAngleY_stick;
    float eulerAngleY_gyro;

    bool isADS;

    bool isPressedButton = false;

    void Start()
    {
        gameSetter = GameObject.Find("GameSetter").GetComponent<GameSetter>();

        pc = player.GetComponent<PlayerController>();

        PrepareJCInput();
    }

    void FixedUpdate()
    {
        // Settings are read again every physics step, so changes in GameSetter take effect at
        // once.
        UpdateParam();

        if (gameSetter.ADSMode == true)
        {
            isADS = pc.GetIsADS();
            SwitchCamera_ADS();
        }

        if (m_joyconR.GetButtonDown(Joycon.Button.SHOULDER_2))
        {
            Debug.Log("ZRボタンが押されました。カメコン");
        }


        PlayerInput();
    }

    /// <summary>
    /// Overwrites the public tuning fields, so values set on them in the inspector are replaced
    /// after the first step.
    /// </summary>
    void UpdateParam()
    {
        imageStabilization = gameSetter.GetIS_Gyro();
        gyroSensitivity = gameSetter.GetGyroSpeed_Gyro();
        rotSpeed = gameSetter.GetRotSpeed();
    }

    void SwitchCamera_ADS()
    {
        if (isADS)
        {
            normalCamera.enabled = false;
            ADSCamera.enabled = true;
        }
        else
        {
            normalCamera.enabled = true;
            ADSCamera.enabled = false;
        }
    }

    void PlayerInput()
    {
        InputStick();

        // Order matters: stick angles are added first, gyro input may then zero the stick pitch,
        // and only then are the angles applied.
        if(gameSetter.controlMode == GameSetter.ControlMode.Gyro)
        {
            InputGyro();
        }

        RotateCamera();

        //カメラターゲットスイッチと、ボタンが一緒だとValueが反映されない。
        if (m_joyconR.GetButtonDown(Joycon.Button.STICK)
            && gameSetter.controlMode != GameSetter.ControlMode.Gyro)
        {
            SwitchIsTargetCamera();
        }
    }

    /// <summary>
    /// Angles accumulate every fixed step, scaled by rotSpeed. For example, stick y 0.5 with
    /// rotSpeed 5 subtracts 2.5 from X per step. X is kept within -20 to 50, while Y has no limit.
    /// </summary>
    void InputStick()
    {
        stick = m_joyconR.GetStick();
        eulerAngleX_stick += (-stick[1] * rotSpeed);
        eulerAngleY_stick += (stick[0] * rotSpeed);

        eulerAngleX_stick = Mathf.Clamp(eulerAngleX_stick, -20.0f, 50.0f);
    }

    /// <summary>
    /// In shake mode, holding a shoulder button freezes gyro rotation, but only after punchPos has
    /// been refreshed.
    /// </summary>
    void InputGyro()
    {
        PunchPosUpdate();

        if(isPressedButton && gameSetter.ShakeMode)
        {
            return;
        }

        // Without shake mode, punchPos follows the view centre on every step.
        if(gameSetter.ShakeMode == false)
        {
            RayGenerate();
        }

        gyro = m_joyconR.GetGyro();

        // imageStabilization acts as a dead zone: gyro components whose magnitude is at or below
        // it add nothing. Gyro y drives pitch, and gyro z drives yaw.
        if (Mathf.Abs(gyro.y) > imageStabilization)
        {
            eulerAngleX_gyro += gyro.y * gyroSensitivity;

        }
        if (Mathf.Abs(gyro.z) > imageStabilization)
        {
            eulerAngleY_gyro += gyro.z * gyroSensitivity;
        }

        // Only the gyro pitch is limited, to ±100; gyro yaw accumulates without bound.
        eulerAngleX_gyro = Mathf.Clamp(eulerAngleX_gyro, -100.0f, 100.0f);

        if(m_joyconR.GetButtonDown(Joycon.Button.DPAD_LEFT))
        {
            eulerAngleX_gyro = 0;
        }

        // In gyro mode the stick pitch is discarded on every step, so only the gyro sets pitch and
        // GetEulerAngleX returns 0.
        eulerAngleX_stick = 0;
    }

    /// <summary>
    /// Pitch combines the stick angle with the negated gyro angle and is clamped to -20..50 in
    /// local space. For example, stick 10 and gyro 40 give -30, which is clamped to -20. Yaw is
    /// written in world space without a clamp.
    /// </summary>
    void RotateCamera()
    {
        if (!isTargetCamera)
        {
            Vector3 angle = ScreenRoot.transform.localEulerAngles;
            angle.x = eulerAngleX_stick + -eulerAngleX_gyro ;
            angle.x = Mathf.Clamp(angle.x, -20.0f, 50.0f);
            ScreenRoot.transform.localEulerAngles = angle;

            Vector3 angle2 = ScreenRoot.transform.eulerAngles;
            angle2.y = eulerAngleY_stick + eulerAngleY_gyro;
            ScreenRoot.transform.eulerAngles = angle2;
        }
    }

    void PunchPosUpdate()
    {
        // Any shoulder button on either Joy-Con counts as a press and refreshes punchPos for that
        // step.
        if (m_joyconL.GetButton(Joycon.Button.SHOULDER_1)
            || m_joyconL.GetButton(Joycon.Button.SHOULDER_2)
            || m_joyconR.GetButton(Joycon.Button.SHOULDER_1)
            || m_joyconR.GetButton(Joycon.Button.SHOULDER_2))
        {
            isPressedButton = true;
            RayGenerate();
        }
        else
        {
            isPressedButton = false;
        }
    }

    void RayGenerate()
    {
        RaycastHit hit;
        // Viewport (0.5, 0.5) is the centre of the view; when the ray hits nothing, punchPos keeps
        // its previous value.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        if (Physics.Raycast(ray, out hit))
        {
            punchPos = hit.point;
        }
    }


    void SwitchIsTargetCamera()
    {
        isTargetCamera = !isTargetCamera;
    }

    public bool GetIsTargetCamera()
    {
        return isTargetCamera;
    }

    /// <summary>
    /// Returns only the stick part of the pitch, not the combined angle applied to ScreenRoot.
    /// </summary>
    public float GetEulerAngleX()
    {
        return eulerAngleX_stick;
    }
}
