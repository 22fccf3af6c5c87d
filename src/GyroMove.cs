/*
 * Drives the player's CharacterController from the right Joy-Con's rotation rate. Each Update
 * remaps and scales the gyro reading into changeGyro; when its x or z part passes a dead zone, the
 * player moves along the flattened camera axes and turns to face that way. Keyboard Jump sets the
 * vertical speed, then gravity is subtracted and Move is called. OnGUI prints changeGyro.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class GyroMove : MonoBehaviour
{
	// ジョイコンのボタンを代入する配列
	static readonly Joycon.Button[] m_buttons =
		Enum.GetValues(typeof(Joycon.Button)) as Joycon.Button[];
	// 変数の宣言
	public float gyroSpeed = 0.5f;
	public float playerSpeed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;

	List<Joycon> m_joycons;
	Joycon m_joyconL;
	Joycon m_joyconR;
	Joycon.Button? m_pressedButtonL;
	Joycon.Button? m_pressedButtonR;

	public CinemachineVirtualCamera followCamera;
	public CinemachineVirtualCamera adsCamera;
	CharacterController controller;
	Vector3 changeGyro;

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

		// プレイヤーのコリジョン
		controller = GetComponent<CharacterController>();
	}

	void Update()
	{
		// 右のジョイコンが接続していると実行
		if(m_joycons == null || m_joycons.Count <= 0 || m_joyconR == null)
		{
			return;
		}
		else
		{
			// 押されているボタンを保存
			m_pressedButtonL = null;
            m_pressedButtonR = null;
		}

		// ジャイロ取得
		Vector3 gyroData = m_joyconR.GetGyro();
		// Zeroed each frame, so changeGyro reflects the current rotation rate times gyroSpeed, not
		// an accumulated angle; the player stops once the controller stops turning.
		changeGyro = Vector3.zero;
		changeGyro.x += -gyroData.y * gyroSpeed;
		changeGyro.y += gyroData.z * gyroSpeed;
		changeGyro.z += -gyroData.x * gyroSpeed;

		// キャラクターが向くべき方向を向き
		var forward = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized;

		Vector3 moveDirection = Vector3.zero;
		// ジャイロを回すとPlayer移動
		if (Mathf.Abs(changeGyro.x) > 0.3f || Mathf.Abs(changeGyro.z) > 0.3f) 
		{
			moveDirection = forward * changeGyro.x + Camera.main.transform.right * -changeGyro.z;

			moveDirection *= playerSpeed;
		}

		if(moveDirection != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(moveDirection);
		}

		// ジャンプの処理
		if (Input.GetButton("Jump")) 
		{
			// moveDirection is local and starts at zero each frame, so vertical speed does not
			// build up: it is jumpSpeed minus gravity×deltaTime while Jump is held, and
			// -gravity×deltaTime otherwise.
			moveDirection.y = jumpSpeed * 1.0f;
		}

		//　changGYroをリセット
		if(Input.GetKeyDown(KeyCode.J))
		{
			changeGyro = Vector3.zero;
		}
		// y軸方向の移動
		moveDirection.y -= gravity * Time.deltaTime;

		// Playerを移動
		controller.Move(moveDirection * Time.deltaTime);
    }

	void OnGUI()
	{
		// 画面全体をラベルで占領することでコンソールの代わりにする
		GUI.skin.GetStyle("label").fontSize = 24;

		GUILayout.BeginHorizontal(GUILayout.Width(960));

		GUILayout.BeginVertical(GUILayout.Width(480));

		GUILayout.Label("ジャイロ：" + changeGyro.ToString());

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}
}
