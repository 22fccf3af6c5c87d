/*
 * Moves a player that keeps facing playerLookAtPos and needs both Joy-Cons. Start and Update keep
 * isConnect current; Update also toggles aiming on the right DPAD_UP and latches a jump press.
 * FixedUpdate turns the left stick into movement along one axis at a time, applies jump, hover and
 * gravity, and moves the CharacterController. The unityChan model turns to face the movement while
 * the root keeps looking at the target.
 */
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class PlayerController_CircleOrbit : MonoBehaviour
{
	// 変数の宣言
	public float runSpeed = 12f;
	public float walkSpeed = 3f;
	public float jumpSpeed = 12f;
	public float hoverSpeed = 2f;
	public float gravity = 20f;
	public CinemachineVirtualCamera followCamera;
	public CinemachineVirtualCamera adsCamera;
	public GameObject unityChan;
	public GameObject playerLookAtPos;
	bool isHovering;
	public bool isADS;
	/// <summary>
	/// Current ground speed: it starts at 12 and is set to walkSpeed or runSpeed on each aiming
	/// toggle.
	/// </summary>
	public float speed = 12f;
	public Vector3 moveDirection = Vector3.zero;
	Vector3 cameraForward;

	// プレイヤーのコリジョン
	CharacterController controller;

	List<Joycon> m_joycons;
	Joycon m_joyconL;
	Joycon m_joyconR;
	Joycon.Button? m_pressedButtonL;
	Joycon.Button? m_pressedButtonR;
	bool isConnect;
	/// <summary>
	/// Set in Update and cleared at the end of FixedUpdate, so a press reaches the next physics
	/// step and is then dropped.
	/// </summary>
	bool isJumpPressed;

	void Start()
	{
		// JoyConの取得に関する処理をまとめる
		PrepareJCInput();

		// ジョイコンが接続されていなければここで終了
		if(!isConnect)
		{	
			return;
		}

		// プレイヤーのコリジョン
		controller = GetComponent<CharacterController>();
	}

	void Update()
	{
		// JoinConの入力に関する処理をまとめる
		UpdateJCInput();

		// ジョイコンが接続されていなければここで終了
		if(!isConnect)
		{	
			return;
		}

		// カメラFollowCamera切り替え
		if(m_joyconR.GetButtonDown(Joycon.Button.DPAD_UP))	
		{	
			isADS = !isADS;
			speed = isADS ? walkSpeed : runSpeed;
			Debug.Log("Xボタンが押されました");
		}

		// ジャンプの入力は次の物理更新まで残す
		if(m_joyconR.GetButtonDown(Joycon.Button.DPAD_DOWN))
		{
			isJumpPressed = true;
		}
	}

	void FixedUpdate()
    {
		// ジョイコンが接続されていなければここで終了
		if(!isConnect)
		{
			return;
		}

		// 常に向かせる
		transform.LookAt(playerLookAtPos.transform);
	
		// キャラクターコントローラーがGroundに設置していれば実行
		if (controller.isGrounded) 
		{
			float[] stick = m_joyconL.GetStick();

			// Only the dominant stick axis counts. Example: stick (0.3, -0.8) moves backward at
			// 0.8 × speed and drops the sideways part; ties go to the sideways branch.
			if(Mathf.Abs(stick[1]) > Mathf.Abs(stick[0]))
			{
				// プレイヤーの地上での移動処理
				moveDirection = transform.forward * stick[1];
				moveDirection *= speed;
			}
			else
			{
				moveDirection = transform.right * stick[0];
				moveDirection *= speed;				
			}
		
			//キャラクターが向くべき方向を向き
			if(moveDirection != Vector3.zero)
			{
				unityChan.transform.rotation = Quaternion.LookRotation(moveDirection);
			}			
			
			//ジャンプの処理を記述
			if (isJumpPressed)
			{
				
				moveDirection.y = jumpSpeed;
			}
		}
		// ホバリング処理
		else if(m_joyconR.GetButton(Joycon.Button.DPAD_DOWN)&&transform.position.y > 3.5f)
		{
			isHovering = true;
			moveDirection.y = hoverSpeed;
		}
		else
		{
			isHovering = false;
		}

		// y軸方向の移動
		moveDirection.y -= gravity * Time.deltaTime;

		// Playerを移動
		controller.Move(moveDirection * Time.deltaTime);

		//着地時にmoveDirection.yをリセットする
		if(controller.isGrounded)
		{
			// Clearing y on landing stops gravity from building up while grounded; the next step
			// subtracts only one step's worth.
			moveDirection.y = 0;
		}
		isJumpPressed = false;
	}

	//　JoyCon判別に関する関数をまとめる
	public void PrepareJCInput()
	{
		// Order matters: the list must be fetched before ConnectCheck reads its count, and sides
		// are split only when connected.
		InstanceJCMGR();
		ConnectCheck();

		// JoyCon未接続なら実行しない
		if(!isConnect)
		{
			return;
		}

		DiscriminationLR();		
	}

	public void UpdateJCInput()
	{
		ConnectCheck();
	}

	public void ConnectCheck()
	{
		// 接続状態を確認（左右両方が要る）
		isConnect = (m_joycons == null || m_joycons.Count < 2) ? false : true;
	}

	public void InstanceJCMGR()
	{
		// インスタンス生成
		m_joycons = JoyconManager.Instance.j;
	}

	public void DiscriminationLR()
	{
		//　Joyconの左、右を判別
		m_joyconL = m_joycons.Find(c => c.isLeft);
		m_joyconR = m_joycons.Find(c => !c.isLeft);
	}

	void OnGUI()
	{
		// ジョイコンが接続されていなければ表示しない
		if(!isConnect || m_joyconL == null)
		{
			return;
		}

		float[] stick = m_joyconL.GetStick();

		// 画面全体をラベルで占領することでコンソールの代わりにする
		GUI.skin.GetStyle("label").fontSize = 24;

		GUILayout.BeginHorizontal(GUILayout.Width(960));

		GUILayout.BeginVertical(GUILayout.Width(480));

		GUILayout.Label("speed = " + speed.ToString());
		GUILayout.Label("moveDirection = " + moveDirection.ToString());
		GUILayout.Label("stick = (" + stick[0].ToString() + ", " + stick[1].ToString() + ")");

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}
}
