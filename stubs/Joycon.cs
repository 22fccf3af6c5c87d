// Stand-in for the Joy-Con library (Joycon, JoyconManager). The devices are stand-ins: each Joycon
// keeps the buttons, stick, accel, gyro and orientation the start feeds it. Written from src/'s calls.
using System.Collections.Generic;
using UnityEngine;

public class Joycon
{
    public enum Button { DPAD_DOWN, DPAD_RIGHT, DPAD_LEFT, DPAD_UP, SL, SR, MINUS, HOME, PLUS, CAPTURE, STICK, SHOULDER_1, SHOULDER_2 }

    public bool isLeft;
    readonly HashSet<Button> held = new HashSet<Button>(), down = new HashSet<Button>(), up = new HashSet<Button>();
    readonly float[] stick = new float[2];
    Vector3 accel, gyro;
    Quaternion orientation = Quaternion.identity;

    public Joycon(bool isLeft)
    {
        this.isLeft = isLeft;
        Engine.FrameEnded += () =>
        {
            down.Clear(); up.Clear();
            // The orientation follows the gyro rate (radians a second) over the frame, as the library's fusion does.
            if (gyro != Vector3.zero) orientation = (orientation * Quaternion.AngleAxis(gyro.magnitude * 0.02f * Mathf.Rad2Deg, gyro)).normalized;
        };
    }

    /// <summary>Stand-in only: the start presses and releases a button.</summary>
    public void SetButton(Button b, bool pressed)
    {
        if (pressed && held.Add(b)) down.Add(b);
        if (!pressed && held.Remove(b)) up.Add(b);
    }

    /// <summary>Stand-in only: the start sets the stick, accel and gyro; the orientation follows the gyro.</summary>
    public void SetStick(float x, float y) { stick[0] = x; stick[1] = y; }
    public void SetAccel(Vector3 a) { accel = a; }
    public void SetGyro(Vector3 g) { gyro = g; }
    public void ResetOrientation() { orientation = Quaternion.identity; }

    public bool GetButton(Button b) => held.Contains(b);
    public bool GetButtonDown(Button b) => down.Contains(b);
    public bool GetButtonUp(Button b) => up.Contains(b);
    public float[] GetStick() => new[] { stick[0], stick[1] };
    public Vector3 GetAccel() => accel;
    public Vector3 GetGyro() => gyro;
    public Quaternion GetVector() => orientation;

    public void SetRumble(float lowFreq, float highFreq, float amp, int time = 0) =>
        Engine.Log("[rumble] " + (isLeft ? "L" : "R") + " " + lowFreq + " " + highFreq + " " + amp + " " + time);
}

public class JoyconManager : MonoBehaviour
{
    /// <summary>Stand-in only: the two devices the start feeds, and whether they are connected.</summary>
    public static readonly Joycon Left = new Joycon(true), Right = new Joycon(false);
    public static bool connected = true;

    public static JoyconManager Instance { get; private set; }
    public List<Joycon> j;

    void Awake()
    {
        if (Instance != null && Instance != this) return;
        Instance = this;
        j = connected ? new List<Joycon> { Left, Right } : new List<Joycon>();
    }
}
