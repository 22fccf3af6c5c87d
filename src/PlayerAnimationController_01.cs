using UnityEngine;

public class PlayerAnimationController_01 : MonoBehaviour
{
    private PlayerController_01 playerController;
    private Animator animator;

    private string actionNum = "ActionNum";
    private string stickDirection = "StickDirection";

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        playerController = GetComponent<PlayerController_01>();
    }

    // Update is called once per frame
    void Update()
    {
        AnimationMGR();
    }

    private void AnimationMGR()
    {
        animator.SetInteger(actionNum, (int)playerController.state);
        animator.SetInteger(stickDirection, (int)playerController.stickDirection);
    }
}
