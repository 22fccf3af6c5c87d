/*
 * Moves an on-screen UI pointer by adding up one Joy-Con's gyro readings and turns the pointer
 * into a world aim point. Each physics step it refreshes sensitivity and dead zone from GameSetter
 * and, in ADS mode, shows the pointer only while the player aims. It then reads the shoulder and
 * reset buttons and either moves the pointer or raycasts from it. In shake mode, holding a
 * shoulder button freezes the pointer and fixes punchPos; otherwise the pointer moves and punchPos
 * is refreshed every step.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointerController : JoyconInput
{
    /// <summary>ゲーム開始から値をセットしておく</summary>
    private GameSetter gameSetter;

    /// <summary>
    /// Running pointer offset in canvas units: y holds the vertical sum and z the horizontal sum.
    /// It is clamped in MoveTransform and cleared by ResetTransform.
    /// </summary>
    private Vector3 gyro = Vector3.zero;

    /// <summary>ジャイロの感度 0.1 ~ 50</summary>
    public float gyroSensitivity = 50f;

    /// <summary>画像ブレ補正  0.01 ~ 0.1</summary>
    public float imageStabilization = 0.02f;

    public bool isLeft;

    /// <summary>最終的なポイントの座標 transformWorldになる</summary>
    public Vector3 punchPos { get; set; }

    /// <summary>
    /// Distance along the ray used for punchPos when the raycast hits nothing.
    /// </summary>
    public float punchDist { get; set; }

    private RectTransform pointerPos;

    private Image img;
    private bool isPressedButton;

    public GameObject player;
    private PlayerController playerController;

    public GameObject cube;

    // Start is called before the first frame update
    private void Start()
    {
        gameSetter = GameObject.Find("GameSetter").GetComponent<GameSetter>();
        PrepareJCInput();
        pointerPos = GetComponent<RectTransform>();
        pointerPos.localPosition = Vector3.zero;
        img = GetComponent<Image>();
        playerController = player.GetComponent<PlayerController>();
    }

    private void FixedUpdate()
    {
        // m_joycons comes from the JoyconInput base after PrepareJCInput; with no controller
        // connected, the pointer and punchPos stay as they were.
        if (m_joycons == null || m_joycons.Count <= 0) {
            return;
        }

        UpdateParam();

        // Outside ADS mode the image keeps whatever enabled state it last had.
        if (gameSetter.ADSMode) {
            bool isADS = playerController.GetIsADS();
            img.enabled = isADS;
        }

        InputMGR();

        // Outside shake mode, both run every step, so the marker cube is hidden by MoveTransform
        // and shown again by StopTransform within the same step.
        if (gameSetter.ShakeMode) {
            if (isPressedButton) {
                StopTransform();
            }
            else {
                MoveTransform();
            }
        }
        else {
            MoveTransform();
            StopTransform();
        }
    }

    private void UpdateParam()
    {
        imageStabilization = gameSetter.GetIS_Pointer();
        gyroSensitivity = gameSetter.GetGyroSpeed_Pointer();
    }

    private void InputMGR()
    {
        // With two pointers, each pointer reads its own Joy-Con's shoulders and reset button.
        // Otherwise any shoulder on either Joy-Con counts, and only the right Joy-Con's DPAD_LEFT
        // resets.
        if (gameSetter.twoPointer) {
            if (isLeft) {
                isPressedButton = m_joyconL.GetButton(Joycon.Button.SHOULDER_1) || m_joyconL.GetButton(Joycon.Button.SHOULDER_2);
                if (m_joyconL.GetButtonDown(Joycon.Button.DPAD_RIGHT)) {
                    ResetTransform();
                }
            }
            else {
                isPressedButton = m_joyconR.GetButton(Joycon.Button.SHOULDER_1) || m_joyconR.GetButton(Joycon.Button.SHOULDER_2);
                if (m_joyconR.GetButtonDown(Joycon.Button.DPAD_LEFT)) {
                    ResetTransform();
                }
            }
        }
        else {
            isPressedButton = m_joyconL.GetButton(Joycon.Button.SHOULDER_1) || m_joyconL.GetButton(Joycon.Button.SHOULDER_2)
                                                || m_joyconR.GetButton(Joycon.Button.SHOULDER_1) || m_joyconR.GetButton(Joycon.Button.SHOULDER_2);
            if (m_joyconR.GetButtonDown(Joycon.Button.DPAD_LEFT)) {
                ResetTransform();
            }
        }
    }

    private void MoveTransform()
    {
        cube.SetActive(false);
        Vector3 gyroVal = isLeft ? m_joyconL.GetGyro() : m_joyconR.GetGyro();

        // Readings within plus or minus imageStabilization are dropped as jitter. Example:
        // sensitivity 50 and a gyro y of 0.1 move the pointer 5 units in one step.
        if (Mathf.Abs(gyroVal.y) > imageStabilization) {
            gyro.y += gyroVal.y * gyroSensitivity;
        }

        if (Mathf.Abs(gyroVal.z) > imageStabilization) {
            gyro.z += gyroVal.z * gyroSensitivity;
        }

        // Keeps the pointer within plus or minus 400 horizontally and 225 vertically of its
        // parent's centre.
        gyro.y = Mathf.Clamp(gyro.y, -225f, 225f);
        gyro.z = Mathf.Clamp(gyro.z, -400f, 400f);
        // Gyro z drives screen x and gyro y drives screen y.
        pointerPos.localPosition = new Vector3(gyro.z, gyro.y);
    }

    private void StopTransform()
    {
        Ray ray = Camera.main.ScreenPointToRay(pointerPos.position); // スクリーンからRayを飛ばす

        RaycastHit hit;
        // A hit takes the surface point; a miss places punchPos punchDist along the ray. The
        // marker cube is shown at either point.
        if (Physics.Raycast(ray, out hit)) { // 飛ばしたRayに触れたオブジェクトがあるか
            punchPos = hit.point;
        }
        else {
            punchPos = ray.origin + ray.direction * punchDist;
        }
        cube.SetActive(true);
        cube.transform.position = punchPos;
    }

    private void ResetTransform()
    {
        gyro = Vector3.zero;
    }
}
