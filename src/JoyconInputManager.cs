/*
 * Wraps exactly two controllers into per-hand motion and button queries for other components.
 * Start takes the controller list from the JoyconManager singleton and, when it holds two entries,
 * orders it so index 0 is the left hand and 1 the right; with any other count every query returns
 * false or zero. Update refreshes axis-remapped acceleration and gyro per hand, runs the shake
 * cooldown that zeroes acceleration after a detected shake, and releases the stick latch once the
 * stick returns near center. Shake, button and stick queries read that cached state, with side 0
 * meaning left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JoyconInputManager : MonoBehaviour
{
    public enum StickDirection
    {
        Up,Down,Left,Right
    }

    public enum Type
    {
        Down,
        Stay,
        Up
    }
    //拡張性を高めるためにボタンを一部登録できるようにする。
    public enum ButtonOutput
    {
        Jump,
        Avoid,
        CameraReset,
        Punch_L,
        Punch_R,
        GripPunch_L,
        GripPunch_R,
    }
    /// <summary>
    /// Indexed by ButtonOutput's numeric value, so entries must follow that enum's order;
    /// buttonConfig_isLeft picks the controller per entry in the same order.
    /// </summary>
    [SerializeField] private Joycon.Button[] buttonConfig = default;
    //ｔｒｕｅの場合は左。左右で分ける利点は、後から左でだけジャンプしたいからとか、ローリングは右手だけ。そっちの方が分かりやすいからそんな感じです。
    [SerializeField] private bool[] buttonConfig_isLeft = default;
    //マウスでゲームをプレイできるようにする時に使う。
    public bool isKeyMouMode;
    /* プロパティ */
    //Joyconクラスのリストによるジャイロ制御
    private List<Joycon> m_joycons;
    public Joycon m_joyconL { get; private set; }
    public Joycon m_joyconR { get; private set; }
    public bool isConected { get; set; }
    public Vector3 accel_L { get; private set; }
    public Vector3 accel_R { get; private set; }
    public Vector3 gyro_L { get; private set; }
    public Vector3 gyro_R { get; private set; }
    /* フィールド */
    //加速度(accelで利用)
    private Vector3[] accel = new Vector3[2];
    //角速度(国語で言うところの角和というやつ。一周したら360度になる、あれの変化した分の量がgyroです。)
    private Vector3[] gyro = new Vector3[2];
    //Acceleration Input
    //アクセルインプットを受け取ることを可能状態にするかどうか。
    private bool[] enblAccInput = { true, true };
    //シェイクを連続で認識させないようにするクールタイム。
    private float[] shakeCoolTime = new float[2];
    /// <summary>
    /// Stick latch: false after InclinationStick reports a tilt until Update sees that stick drop
    /// below notInclinationValue, so one hold yields one report. Example: 0.8 up reports, 0.5 keeps
    /// the latch, 0.2 releases it.
    /// </summary>
    private bool isAcceptStickInclination = true;
    private float inclinationMinValue = 0.7f;
    private float notInclinationValue = 0.3f;

    /// <summary>
    /// Direction and hand of the tilt that set the latch, read by Update to decide when to release
    /// it.
    /// </summary>
    private int currentStickDir;
    private int currentSide;
    public Text param;
    public float shakeInterval = 0.1f;

    private float count = 0;

    // Start is called before the first frame update
    void Start()
    {
        m_joycons = SingletonMonoBehaviour<JoyconManager>.Instance.j;
        if (m_joycons.Count != 2)
        {
            isConected = false;
            Debug.Log("joyconが接続されていません。");
        }
        else
        {
            isConected = true;
        }

        if (!isConected) { return; }

        Debug.Log("JoyconInputManagerあるよ");

        //上手く動かない場合は、右左反転を行う。
        if (!m_joycons[0].isLeft)
        {
            m_joycons.Reverse();
        }
        //Joycon類を変数に格納する
        m_joyconL = m_joycons.Find(c => c.isLeft);
        m_joyconR = m_joycons.Find(c => !c.isLeft);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isConected) { return; }

        for (int i = 0; i < m_joycons.Count; i++)
        {
            //シェイクの間隔を調整
            CountShakeCT(i);
            //Accellの取得
            accel[i] = (enblAccInput[i]) ? GetConvertedAccel(m_joycons[i].GetAccel()) : Vector3.zero;
            //Gyroの取得
            gyro[i] = GetConvertedGyro(m_joycons[i].GetGyro());
        }

        accel_L = accel[0];
        accel_R = accel[1];
        gyro_L = gyro[0];
        gyro_R = gyro[1];

        if (isAcceptStickInclination == false)
        {
            Joycon currentJoycon = (currentSide == 0) ? m_joyconL : m_joyconR;

            switch (currentStickDir)
            {
                case (int)StickDirection.Up:
                    // Each case checks only the axis of the latched direction: Up and Right
                    // release below 0.3, Down and Left above −0.3.
                    if (currentJoycon.GetStick()[1] < notInclinationValue)
                    {
                        isAcceptStickInclination = true;
                    }
                    break;
                case (int)StickDirection.Down:
                    if (currentJoycon.GetStick()[1] > -notInclinationValue)
                    {
                        isAcceptStickInclination = true;
                    }
                    break;
                case (int)StickDirection.Left:
                    if (currentJoycon.GetStick()[0] > -notInclinationValue)
                    {
                        isAcceptStickInclination = true;
                    }
                    break;
                case (int)StickDirection.Right:
                    if (currentJoycon.GetStick()[0] < notInclinationValue)
                    {
                        isAcceptStickInclination = true;
                    }
                    break;
            }
        }

        count += Time.deltaTime;
    }

    //切断の可能性を確かめるメソッド
    //Joyconクラスの接続性はここで判定を行っています。
    void CheckJoyconConected()
    {
        // Only ever clears the flag; it never sets isConected back to true.
        if (m_joycons.Count == 2)
        {
            return;
        }

        isConected = false;
    }
    //もしも、重力加速度を考慮したい場合は、g=-ｚの成分を含める方が考えやすいので、自分で設定してください。
    Vector3 GetConvertedAccel(Vector3 a)
    {
        if (!isConected)
        {
            return Vector3.zero;
        }

        // Axis remap: (x, y, z) becomes (y, −z, x); for example (1, 2, 3) gives (2, −3, 1).
        return new Vector3(a.y, -a.z, a.x);
    }

    Vector3 GetConvertedGyro(Vector3 g)
    {
        if (!isConected)
        {
            return Vector3.zero;
        }

        // Swaps x and z: (1, 2, 3) gives (3, 2, 1).
        return new Vector3(g.z, g.y, g.x);
    }
    public bool IsShakedDirection(int side, float threshold, Vector3 direction, float angle)
    {
        if (!isConected)
        {
            return false;
        }

        // Any reading over threshold starts the cooldown, even when the direction test below
        // fails.
        if (accel[side].magnitude > threshold)
        {
            enblAccInput[side] = false;
            param.text = "accel = " + accel[side].ToString();
            float dot = Vector3.Dot(accel[side], direction.normalized);

            // |a| < dot / cos(angle/2) holds when the angle between acceleration and direction is
            // under angle/2, so angle is the full cone width. Example: angle 90, a = (0, 3, 0),
            // direction up: dot 3, and 3 < 3 / 0.707 ≈ 4.24, so true.
            if (accel[side].magnitude < (1 / Mathf.Cos(angle / 2 * Mathf.Deg2Rad) * dot))
            {
                Debug.Log("a = " + accel[side].ToString());
                return true;
            }
        }
        return false;
    }

    public bool IsShaked(int side, float threshold)
    {
        if (!isConected)
        {
            return false;
        }

        if (accel[side].magnitude > threshold)
        {
            enblAccInput[side] = false;
            return true;
        }
        return false;
    }

    //クールタイムの計測用であり、一回シェイク判定を行った時に、連続で行わないように一定のクールタイムが経過する間は
    //Accelを行わないようにします。
    void CountShakeCT(int side)
    {
        // The cooldown counts unscaled time, so it still runs while time is paused. Input returns
        // after more than shakeInterval seconds.
        shakeCoolTime[side] += (enblAccInput[side]) ? 0 : Time.unscaledDeltaTime;
        if (shakeCoolTime[side] > shakeInterval)
        {
            enblAccInput[side] = true;
            shakeCoolTime[side] = 0f;
        }
    }

    public bool ButtonPressedConfig(ButtonOutput output, Type type)
    {
        if (!isConected)
        {
            return false;
        }

        Joycon joycon = (buttonConfig_isLeft[(int)output]) ? m_joyconL : m_joyconR;

        // Down, Stay and Up map to pressed this frame, held, and released this frame.
        if (type == Type.Down)
        {
            return joycon.GetButtonDown(buttonConfig[(int)output]);
        }
        else if (type == Type.Stay)
        {
            return joycon.GetButton(buttonConfig[(int)output]);
        }
        else if (type == Type.Up)
        {
            return joycon.GetButtonUp(buttonConfig[(int)output]);
        }

        return false;
    }

    public bool ButtonPressed(int side, Joycon.Button button, Type type)
    {
        if (!isConected)
        {
            return false;
        }

        // Any side other than 0 selects the right controller.
        Joycon joycon = (side == 0) ? m_joyconL : m_joyconR;

        if (type == Type.Down)
        {
            return joycon.GetButtonDown(button);
        }
        else if (type == Type.Stay)
        {
            return joycon.GetButton(button);
        }
        else if (type == Type.Up)
        {
            return joycon.GetButtonUp(button);
        }

        return false;
    }

    //ジョイコンスティックの傾き判定
    public bool InclinationStick(int side, StickDirection dir)
    {
        if (!isConected)
        {
            return false;
        }

        if (!isAcceptStickInclination)
        {
            return false;
        }

        Joycon joycon = (side == 0) ? m_joyconL : m_joyconR;

        // A tilt beyond inclinationMinValue (0.7) on the requested axis reports once and sets the
        // latch, recording which stick to watch; a tilt in any other direction returns false
        // without latching.
        if (dir == StickDirection.Up && joycon.GetStick()[1] > inclinationMinValue)
        {
            isAcceptStickInclination = false;
            currentStickDir = (int)dir;
            currentSide = side;
            return true;
        }
        else if (dir == StickDirection.Down && joycon.GetStick()[1] < -inclinationMinValue)
        {
            isAcceptStickInclination = false;
            currentStickDir = (int)dir;
            currentSide = side;
            return true;
        }
        else if (dir == StickDirection.Left && joycon.GetStick()[0] < -inclinationMinValue)
        {
            isAcceptStickInclination = false;
            currentStickDir = (int)dir;
            currentSide = side;
            return true;
        }
        else if (dir == StickDirection.Right && joycon.GetStick()[0] > inclinationMinValue)
        {
            isAcceptStickInclination = false;
            currentStickDir = (int)dir;
            currentSide = side;
            return true;
        }

        return false;
    }
}
