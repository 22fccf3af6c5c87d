/*
 * Moves a UI pointer with one controller's gyro, presses a tagged UI button under it, and counts
 * circular swings while enabled. Update integrates the gyro into the pointer position, then, if
 * ButtonPressed has switched state to Start, runs the circle detector and shows its count;
 * DPAD_LEFT on the right controller clears the accumulators. A button press needs the pointer over
 * a collider tagged Button plus DPAD_RIGHT, and is followed by a half-second lockout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JoyconControl : JoyconInput
{
    enum State
    {
        Start,
        Stop
    }

    public float gyroSensitivity = 50;
    public float imageStabilization = 0.02f;
    public float distStabilization = 3f;

    //移動量
    private Vector3 gyro = Vector3.zero;

    State state;

    public bool isLeft;
    private float x;
    private float y;
    private Vector3 gyroSum = Vector3.zero;
    //振った回数
    private int count;
    private int rotateCount = 0;
    RectTransform pointerPos;
    public Text text;
    public Button button;
    private bool canPressed = true;

    void Start()
    {
        PrepareJCInput();

        state = State.Stop;
        pointerPos = this.GetComponent<RectTransform>();
        pointerPos.localPosition = Vector3.zero;
    }

    void Update()
    {
        // 使うジョイコンが接続されていなければ何もしない
        if (m_joyconR == null || (isLeft && m_joyconL == null)) return;

        MoveTransform();

        if (state == State.Start)
        {
            JoyconRotateMGR();
            text.enabled = true;
        }
        else
        {
            text.enabled = false;
        }

        //Rをリセット
        if (m_joyconR.GetButtonDown(Joycon.Button.DPAD_LEFT))
        {
            ResetParam();
        }
    }

    void MoveTransform()
    {
        //左か右かで使うジャイロを変える。
        Vector3 joyconGyro = (isLeft) ? m_joyconL.GetGyro() : m_joyconR.GetGyro();

        // Readings at or below imageStabilization in magnitude are ignored so small tremor does
        // not drift the pointer; larger ones add gyroSensitivity times the reading, e.g. 0.1 × 50
        // adds 5 units per frame.
        if (Mathf.Abs(joyconGyro.y) > imageStabilization)
        {
            gyro.y += joyconGyro.y * gyroSensitivity;
        }
        if (Mathf.Abs(joyconGyro.z) > imageStabilization)
        {
            gyro.z += joyconGyro.z * gyroSensitivity;
        }

        gyro.y = Mathf.Clamp(gyro.y, -537, 537);
        gyro.z = Mathf.Clamp(gyro.z, -951, 951);

        // Gyro z drives horizontal position and gyro y vertical.
        pointerPos.localPosition = new Vector3(gyro.z, gyro.y, 0);

        Collider2D col = Physics2D.OverlapPoint(pointerPos.position);
        if (canPressed == false) { return; }
        if (col == null) { return; }

        if (col.CompareTag("Button") && m_joyconR.GetButtonDown(Joycon.Button.DPAD_RIGHT))
        {
            // canPressed blocks repeats until UpdateCanPressed restores it 0.5 s later.
            canPressed = false;
            StartCoroutine("UpdateCanPressed");
            button.onClick.Invoke();
        }
    }

    IEnumerator UpdateCanPressed()
    {
        yield return (new WaitForSeconds(0.5f));
        canPressed = true;
    }

    //Rボタンが押されたときに呼び出される。値をリセットする。
    void ResetParam()
    {
        gyro = Vector3.zero;
        gyroSum = Vector3.zero;

        x = 0;
        y = 0;
        count = 0;
    }

    /// <summary>
    /// Leaving Start also clears the circle counter, so each Start begins from 0.
    /// </summary>
    public void ButtonPressed()
    {
        if (state == State.Start)
        {
            ResetParam();
            rotateCount = 0;
        }

        state = (state == State.Stop) ? State.Start : State.Stop;
    }

    /// <summary>
    /// Detects one circle as four phases, each needing a rotation reading above distStabilization;
    /// phases 1 to 3 compare running sums with the snapshot taken by the previous phase. Example:
    /// snapshot (x −5, y 4) and sums (−3, 6) pass phase 1 because both grew.
    /// </summary>
    void JoyconRotateMGR()
    {
        Vector3 rotate = (isLeft) ? m_joyconL.GetGyro() : m_joyconR.GetGyro();

        //今回は上下左右の動きしか見ないので、Zとyの値だけ見る。
        Vector3 tmpVec = new Vector3(rotate.z, rotate.y, 0);
        gyroSum.x += tmpVec.x;
        gyroSum.y += tmpVec.y;

        switch (count)
        {
            //横回転を始めた
            case 0:
                if (rotate.magnitude > distStabilization &&
                    tmpVec.x < 0 && tmpVec.y > 0)
                {
                    x = gyroSum.x;
                    y = gyroSum.y;
                    count++;
                }
                break;
            //横回転正常
            case 1:
                if (rotate.magnitude > distStabilization &&
                    gyroSum.x > x && gyroSum.y > y)
                {
                    x = gyroSum.x;
                    y = gyroSum.y;
                    count++;
                }
                break;
            //斜め回転正常
            case 2:
                if (rotate.magnitude > distStabilization &&
                    gyroSum.x > x && gyroSum.y < y)
                {
                    x = gyroSum.x;
                    y = gyroSum.y;
                    count++;
                }
                break;
            //縦回転正常
            case 3:
                //円を書いた
                if (rotate.magnitude > distStabilization &&
                    gyroSum.x < x && gyroSum.y < y)
                {
                    // A completed circle resets the phase and snapshot but not gyroSum, so the
                    // next circle compares against 0.
                    count = 0;
                    x = 0;
                    y = 0;
                    rotateCount++;
                    Debug.Log(rotateCount);
                }
                break;
        }

        text.text = "count: " + rotateCount.ToString();
    }
}
