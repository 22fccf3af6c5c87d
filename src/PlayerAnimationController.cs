/*
 * Copies PlayerController's action, stick direction, stand-up flag and grounded state into
 * Animator parameters each frame, casting the first two to int.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    //変数の宣言
	string actionNum  = "ActionNum";
	string stickDirection = "StickDirection";
	string isStandUp = "isStandUp";
	string isGround = "isGround";
    PlayerController playerController;
	Animator animator;

    void Start()
    {
		// アニメーター・プレイヤーコントローラーの取得
        animator = GetComponent<Animator>();
		playerController = GetComponent<PlayerController>();
    }

    void Update()
    {
		AnimationMGR();
    }

	//アニメーション実行のまとめ部分
	void AnimationMGR()
	{
		//行動
		animator.SetInteger(actionNum, (int)playerController.action);
		//攻撃方向
		animator.SetInteger(stickDirection, (int)playerController.stickDirection);
		//立ち上がるか
		animator.SetBool(isStandUp, playerController.isStandUp);
		//接地判定
		animator.SetBool(isGround, playerController.controller.isGrounded);
	}
}
