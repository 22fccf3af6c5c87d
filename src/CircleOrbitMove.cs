/*
 * Moves a CharacterController player relative to the main camera, using either a pair of Joy-Cons
 * or the keyboard axes depending on whether JoyconManager lists at least two controllers. Update
 * re-checks that mode every frame, samples input, toggles aiming on the right controller's DPAD_UP
 * and sets the deceleration factor. FixedUpdate turns that state into movement, jumping and
 * gravity, and switches between the follow and aiming virtual cameras. Horizontal movement is only
 * recomputed while grounded, so velocity set on the ground carries through a jump while gravity
 * keeps building in moveDirection.y.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class CircleOrbitMove : MonoBehaviour
{
	// 変数の宣言
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public CinemachineVirtualCamera followCamera;
	public CinemachineVirtualCamera adsCamera;
	private bool isADS;
	/// <summary>
	/// Update overwrites this each frame with 0.4 while aiming and 1.0 otherwise, so the Inspector
	/// value is replaced from the first Update on.
	/// </summary>
	public float deceleration = 0.5f;
	public float rotSpeed = 0.5f;
	Vector3 angle = Vector3.zero;
	Vector3 moveDirection = Vector3.zero;
	float inputHorizontal;
	float inputVertical;

	// プレイヤーのコリジョン
	CharacterController controller;

	List<Joycon> m_joycons;
	Joycon m_joyconL;
	Joycon m_joyconR;
	Joycon.Button? m_pressedButtonL;
	Joycon.Button? m_pressedButtonR;

	// Inspectorで変更できる変数

	public bool joyconMode = false;

	// ジョイコンのボタンを代入する配列
	static readonly Joycon.Button[] m_buttons =
		Enum.GetValues(typeof(Joycon.Button)) as Joycon.Button[];

	void Start()
	{
        controller = GetComponent<CharacterController>();

		// インスタンス生成
		m_joycons = JoyconManager.Instance.j;

		//　ジョイコンモードかを判定
		joyconMode = CheckMode(m_joycons, joyconMode);

		//　Joyconの左、右を判別
		m_joyconL = m_joycons.Find(c => c.isLeft);
		m_joyconR = m_joycons.Find(c => !c.isLeft);

		//　Joyconが接続されていなければDebug.Logで通知
		if(!joyconMode)
		{
			Debug.Log("ジョイコンが接続されていません");
		}
	}

	void Update()
	{
		// Re-evaluated each frame against the list taken in Start, so a change in its count
		// switches between Joy-Con and keyboard control without a restart.
		joyconMode = CheckMode(m_joycons, joyconMode);

		// ジョイコンかキーボードで操作するよう分岐
		if(joyconMode)
		{
			// ジョイコンの入力
			// 押されているボタンを保存
			m_pressedButtonL = null;
            m_pressedButtonR = null;

            // すべてのボタンについて押されているかチェック
            foreach (Joycon.Button button in m_buttons)
            {
                // それぞれのジョイコンで押されていれば、保存されているボタン情報を更新
                if (m_joyconL.GetButton(button))
                {
                    m_pressedButtonL = button;
                }

                if (m_joyconR.GetButton(button))
                {
                    m_pressedButtonR = button;
                }
            }
		}
		else
		{
			// キーボードの入力
			// WSADキーに応じてplayerを移動
			// X軸方向の入力（-1.0 ~ 1.0）
			inputHorizontal = Input.GetAxis("Horizontal");

			// Z軸方向の入力（-1.0 ~ 1.0）
			inputVertical = Input.GetAxis("Vertical");
		}

		if(joyconMode && m_joyconR.GetButtonDown(Joycon.Button.DPAD_UP))
		{
			ChangeADSmode();
		}

		// ADS中は移動速度を制限する
		deceleration = (isADS) ? 0.4f : 1.0f;
    }

    void FixedUpdate()
    {
		// キャラクターコントローラーがGroundに設置していれば実行
		if (controller.isGrounded) 
		{
			// キャラクターが向くべき方向を向き
			var forward = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized;

			// X軸Z軸の移動方向
			if (joyconMode)
			{
				Quaternion gyroQua = m_joyconR.GetVector();
				// Dead zone: a y within ±0.2 stops horizontal movement. Example: y = 0.5 with
				// speed 6 and deceleration 1 gives 3 units/s toward the camera's left, because the
				// sign is flipped.
				if(gyroQua.y < -0.2f || gyroQua.y > 0.2f)
				{
					moveDirection = Camera.main.transform.right * -gyroQua.y;

					moveDirection = moveDirection * speed * deceleration;

					// プレイヤーを加速した方向に動かす
					if(moveDirection != Vector3.zero)
					{
						transform.rotation = Quaternion.LookRotation(moveDirection);
					}
				}
				else
				{
					moveDirection = Vector3.zero;
				}

                //　ジャンプ処理
                if (m_joyconR.GetButton(Joycon.Button.DPAD_DOWN))
                {
                    // Set after the horizontal vector is built, so the jump replaces the y that
                    // the tilt branch just produced.
                    moveDirection.y = jumpSpeed;
                }
            }
			else
			{
				// Diagonal input is not normalized, so W plus D together moves about 1.41 times
				// faster than either key alone.
				moveDirection = forward * inputVertical + Camera.main.transform.right * inputHorizontal;
				// スピードを掛けて、減速要素を掛ける
				moveDirection = moveDirection * speed * deceleration;

				// プレイヤーを加速した方向に動かす
				if(moveDirection != Vector3.zero)
				{
					transform.rotation = Quaternion.LookRotation(moveDirection);
				}

				// ジャンプの処理を記述
				if (Input.GetButton("Jump")) 
				{
					moveDirection.y = jumpSpeed * 1.0f;
				}
			}
		}
		// y軸方向の移動
		moveDirection.y -= gravity * Time.deltaTime;

		// Playerを移動
		controller.Move(moveDirection * Time.deltaTime);

		// Holding the left mouse button shows the aiming camera even in Joy-Con mode, without
		// changing isADS or the speed factor.
		if(Input.GetMouseButton(0)||isADS)
		{
			followCamera.enabled = false;
			adsCamera.enabled = true;
		}
		else
		{
			followCamera.enabled = true;
			adsCamera.enabled = false;
		}
	}

	/// <summary>
	/// モード判定用メソッド
	/// </summary>
	/// <param name="joycons">Joyconリスト</param>
	/// <param name="jc">modeを格納するbool変数</param>
	bool CheckMode(List<Joycon> joycons, bool jc)
	{
		if(joycons == null || joycons.Count < 2)
		{
			jc = false;
		}
		else
		{
			jc = true;
		}

		return jc;
	}

	void ChangeADSmode()
	{
		if(!isADS)
		{
			isADS = true;
		}
		else
		{
			isADS = false;
		}
	}
}
