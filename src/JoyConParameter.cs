/*
 * Test tool for Joy-Con rumble and readings. Start splits the manager's list into left and right.
 * Update records the last held button per side and fires rumble with fixed values on Z (left) and
 * X (right), or with the Inspector-tuned a, b, strongShake and time on the left DPAD_RIGHT. OnGUI
 * prints each controller's name, rumble key, held button, stick, gyro, accel and orientation. The
 * Range attributes only bound Inspector editing.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class JoyConParameter : MonoBehaviour
{
	// 変数の宣言
	[SerializeField, Range(-1000f, 1000f)]
	public float a = 160;
	[SerializeField, Range(-1000f, 1000f)]
	public float b = 320;
	[SerializeField, Range(0.1f, 0.9f)]
	public float strongShake = 0.6f;
	[SerializeField, Range(100, 2000)]
	public int time = 200;

	List<Joycon> m_joycons;
	Joycon m_joyconL;
	Joycon m_joyconR;
    Joycon.Button? m_pressedButtonL;
    Joycon.Button? m_pressedButtonR;
    // ジョイコンのボタンを代入する配列
    static readonly Joycon.Button[] m_buttons =
		Enum.GetValues(typeof(Joycon.Button)) as Joycon.Button[];

	void Start()
	{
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
		// 押されているボタンを保存
		m_pressedButtonL = null;
		m_pressedButtonR = null;

		// どちらかが接続していると実行
		if(m_joycons == null || m_joycons.Count <= 0)
		{
			return;
		}

		foreach (var button in m_buttons)
		{
			if (m_joyconL != null && m_joyconL.GetButton(button))
			{
				m_pressedButtonL = button;
			}
			if (m_joyconR != null && m_joyconR.GetButton(button))
			{
				m_pressedButtonR = button;
			}
		}

		// 振動テスト
        if (Input.GetKeyDown(KeyCode.Z))
        {
			// The ?. skips rumble when that side was not found.
			m_joyconL?.SetRumble(160, 320, 0.6f, 200);
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
			m_joyconR?.SetRumble(160, 320, 0.6f, 200);
        }

		// インスペクターからチューニング
		if(m_joyconL != null && m_joyconL.GetButtonDown(Joycon.Button.DPAD_RIGHT))
		{
			m_joyconL.SetRumble(a, b, strongShake, time);
		}
	}

	void OnGUI()
	{
		// 画面全体をラベルで占領することでコンソールの代わりにする
		GUI.skin.GetStyle("label").fontSize = 24;
		
		// Checked in order, so when no left controller is listed only the left message shows, even
		// if the right is missing too.
		if (m_joycons == null || m_joycons.Count <= 0)
		{
			// Joy-Con が接続されていない
			GUILayout.Label("Joy-Con が接続されていません");
			return;
		}

		if (!m_joycons.Any(c => c.isLeft))
		{
			// Joy-Con (L) が接続されていない
			GUILayout.Label("Joy-Con (L) が接続されていません");
			return;
		}
	
		if (!m_joycons.Any(c => !c.isLeft))
		{
			// Joy-Con (R) が接続されていない
			GUILayout.Label("Joy-Con (R) が接続されていません");
			return;
		}

		// Joy-Con の情報を出力する
		GUILayout.BeginHorizontal(GUILayout.Width(960));

		// Each listed controller gets its own 480-pixel column inside the 960-pixel row.
		foreach (Joycon j in m_joycons)
		{
			bool l = j.isLeft;
			string joyconName = l ? "Joy-Con (L)" : "Joy-Con (R)";
			string rumbleKey = l ? "Z キー" : "X キー";
			Joycon.Button? pressedButton = l ? m_pressedButtonL : m_pressedButtonR;
			float[] stick = j.GetStick();
			Vector3 gyro = j.GetGyro();
			Vector3 accel = j.GetAccel();
			Quaternion orientation = j.GetVector();

			GUILayout.BeginVertical(GUILayout.Width(480));
			
			GUILayout.Label(joyconName);
			GUILayout.Label(rumbleKey + "：振動");
			// A null button adds nothing after the label, so nothing held shows an empty value.
			GUILayout.Label("押されているボタン：" + pressedButton);		// 押されているボタン情報
			GUILayout.Label(string.Format("スティック：({0}, {1})", stick[0], stick[1]));
			GUILayout.Label("ジャイロ：" + gyro);							// ジャイロ値
			GUILayout.Label("加速度：" + accel);							// 加速度値
			GUILayout.Label("傾き：" + orientation);						// 傾き情報

			GUILayout.EndVertical();
		}

		GUILayout.EndHorizontal();
	}
}
