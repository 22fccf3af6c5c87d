/*
 * Rotates this object from one Joy-Con's gyro. Start picks the left or right controller according
 * to joyconType. Update adds each frame's remapped gyro reading, times rotSpeed, to the local
 * Euler angles and zeroes them on DPAD_DOWN. OnGUI prints that controller's stick, gyro, accel and
 * orientation, with usage hints.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class JoyConTest : MonoBehaviour
{
    [SerializeField] LorR joyconType;

	// 変数の宣言
	public float rotSpeed = 0.5f;

	List<Joycon> joycons;
	Joycon joycon;
	Vector3 angle;

	void Start()
	{
		// インスタンス生成
		joycons = JoyconManager.Instance.j;

		// どちらかが接続していると実行
		if(joycons == null || joycons.Count <= 0)
		{
			return;
		}

		// 種類を分別して格納
		switch(joyconType)
		{
			case LorR.Left:
				joycon = joycons.Find(c => c.isLeft);
				break;
			case LorR.Right:
				joycon = joycons.Find(c => !c.isLeft);
				break;
			// Any other joyconType leaves joycon null, so Update and OnGUI do nothing.
			default:
				break;
		}
	}

	void Update()
	{
		// 選んだ側のジョイコンが接続していると実行
		if(joycons == null || joycons.Count <= 0 || joycon == null)
		{
			return;
		}

		// ジャイロ取得
		Vector3 gyroData = joycon.GetGyro();

		// JoyconPivotのローカルを取得
		angle = transform.localEulerAngles;
		// 取得したジャイロの値を変換して格納
		angle.x += -gyroData.y * rotSpeed;
		// Example: a gyro z of 10 with rotSpeed 0.5 adds 5 degrees of yaw this frame; the step is
		// not scaled by deltaTime, so the turn rate follows the frame rate.
		angle.y += gyroData.z * rotSpeed;
		angle.z += -gyroData.x * rotSpeed;

		// ローカル値を反映して、JoyconPivotの回転をジャイロ同期
		transform.localEulerAngles = angle;
		
		// 回転値をリセット
		if(joycon.GetButtonDown(Joycon.Button.DPAD_DOWN))
		{
			// Runs after the rotation is applied, so the reset wins on the frame the button goes
			// down.
			transform.localEulerAngles = Vector3.zero;
		}
	}

	void OnGUI()
	{
		// 選んだ側が接続していなければ実行しない
		if(joycons == null || joycons.Count <= 0 || joycon == null)
		{
			return;
		}

		// 画面全体をラベルで占領することでコンソールの代わりにする
		GUI.skin.GetStyle("label").fontSize = 24;

		// Joy-Con の情報を出力する
		GUILayout.BeginHorizontal(GUILayout.Width(960));

		string joyconName = joycon.isLeft ? "Joy-Con (L)" : "Joy-Con (R)";
		float[] stick = joycon.GetStick();
		Vector3 gyro = joycon.GetGyro();
		Vector3 accel = joycon.GetAccel();
		Quaternion orientation = joycon.GetVector();

		GUILayout.BeginVertical(GUILayout.Width(480));

		GUILayout.Label(joyconName);
		GUILayout.Label(string.Format("スティック：({0}, {1})", stick[0], stick[1]));
		GUILayout.Label("ジャイロ：" + gyro);							// ジャイロ値
		GUILayout.Label("加速度：" + accel);							// 加速度値
		GUILayout.Label("傾き：" + orientation);						// 傾き情報
		GUILayout.Label("十字下ボタンで回転をリセット");
		GUILayout.Label("回転感度はJoyconPivotオブジェクトのJoyconTestスクリプトのrotSpeedプロパティで要調整");

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}
}
