/*
 * Launches this hand as a punch through its Rigidbody. Update reads the chosen side's gyro and
 * remapped accelerometer. FixedUpdate adds the gyro into running totals, starts a punch when a
 * trigger holds, drives velocity along punchDirection, and after punchTime seconds stops the hand
 * and returns it to handPos. In controlType 0 the punch aims along the acceleration and in 1 it
 * fires forward and steers by summed gyro x; both need SHOULDER_2 and a strong motion. Type 2
 * fires forward on a strong motion once summed gyro z falls below -30.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HandController_Gyro : MonoBehaviour
{
	// 変数の宣言
	public float punchTime = 2.0f;
	public GameObject handPos;
	/// <summary>
	/// Compared with the exact float values 0, 1 and 2 to choose the trigger and direction.
	/// </summary>
	public float controlType = 0.0f;
	public float gyroSpeed = 0.5f;
	public float punchSpeed = 5.0f;
	public bool isLeft = false;

	private Vector3 accel;
	private Vector3 gyro;

	private float gyroX;
	private float gyroY;
	private float gyroZ;

	private Vector3 changeGyro;
	Vector3 cameraForward;
	Vector3 punchDirection;

	Rigidbody rb;
	bool isPunching;

	float count;

	List<Joycon> m_joycons;
	Joycon m_joyconL;
	Joycon m_joyconR;

    void Start()
	{
		// コンポーネント取得
		rb = GetComponent<Rigidbody>();

		// インスタンス生成
		m_joycons = JoyconManager.Instance.j;

		// どちらかが接続していると実行
		if(m_joycons == null || m_joycons.Count <= 0)
		{
			return;
		}

		//　Joyconの左、右を判別
		m_joyconL = m_joycons.Find(c => c.isLeft);
		m_joyconR = m_joycons.Find(c => !c.isLeft);
	}

	void Update()
	{
		// この手のジョイコンが接続していると実行
		if(m_joycons == null || m_joycons.Count <= 0 || (isLeft ? m_joyconL : m_joyconR) == null)
		{
			return;
		}
		
		// ジャイロを取得
		gyro = isLeft ? m_joyconL.GetGyro() : m_joyconR.GetGyro();

		// 加速度を格納
		accel =  isLeft ? m_joyconL.GetAccel() : m_joyconR.GetAccel();

		// 指定の軸に合わせるように
		accel = TransformAxis(accel);
	}

	void FixedUpdate()
	{
		// どちらかが接続していると実行
		if(m_joycons == null || m_joycons.Count <= 0)
		{
			return;
		}

		cameraForward = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized;

		// ジャイロ受け取る
		gyroX += gyro.x;
		gyroY += gyro.y;
		gyroZ += gyro.z;

		if((m_joyconR != null && m_joyconR.GetButton(Joycon.Button.SHOULDER_2)&&accel.magnitude > 2.0f)&&!isPunching)
		{
			if(controlType == 0.0f)
			{
				// Scaling by (1, 1, 1) leaves accel unchanged, so this is just its normalized
				// direction.
				punchDirection = Vector3.Scale(accel, new Vector3(1f, 1f, 1f)).normalized;
			}
			if(controlType == 1.0f)
			{
				punchDirection = transform.forward;				
			}

			isPunching = true;
		}
		if((controlType == 2.0f && accel.magnitude > 2.0f)&&!isPunching)
		{
			if(gyroZ + 30f < 0)
			{
				punchDirection = transform.forward;
	
				isPunching = true;
			}
		}

		if(isPunching)
		{
			count += Time.deltaTime;

			rb.velocity = punchDirection * punchSpeed;

			//　ロケットパンチ用
			if(controlType == 1.0f)
			{
				// Each step with gyroX beyond ±40 bends punchDirection.x by 0.1, without
				// renormalizing. Example: forward (0, 0, 1) becomes (0.5, 0, 1) after five steps,
				// about 1.12 × punchSpeed.
				if(gyroX > 40.0f)
				{
					punchDirection.x += 0.1f;
				}
				if(gyroX < -40.0f)
				{
					punchDirection.x += -0.1f;
				}
			}
		}

		// count only advances while punching, so this ends a punch punchTime seconds after it
		// starts (2 s by default).
		if(count > punchTime)
		{
			isPunching = false;

			rb.velocity = Vector3.zero;

			transform.position = handPos.transform.position;

			//　最初にジャイロをリセットする
			if(controlType == 1.0f)
			{
				gyroX = 0.0f;
			}
			
			//　経過時間リセット
			count = 0.0f;
		}
	}

	/// <summary>
	/// Swaps axes and subtracts fixed offsets. Example: (0.1, 0, -1) becomes (0, 0, 0), so
	/// accel.magnitude &gt; 2 needs readings far from that point.
	/// </summary>
	Vector3 TransformAxis(Vector3 a)
    {
        Vector3 v;
        //コントローラの方向と、ユーザ視点の絶対方向を調整
        v.x = a.y;
        v.y = -a.z-1.0f;
        v.z = a.x-0.1f;

        return v;
    }

	void OnGUI()
	{
		// 画面全体をラベルで占領することでコンソールの代わりにする
		GUI.skin.GetStyle("label").fontSize = 24;

		GUILayout.BeginHorizontal(GUILayout.Width(960));

		GUILayout.BeginVertical(GUILayout.Width(480));

		GUILayout.Label("accel = " + accel.ToString());
		GUILayout.Label("pos = " + transform.position.ToString());
		GUILayout.Label("gyroX =" + gyroX.ToString());
		GUILayout.Label("gyroY =" + gyroY.ToString());
		GUILayout.Label("gyroZ =" + gyroZ.ToString());

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}
}
