using UnityEngine;

public class HandAnimController_01 : MonoBehaviour
{  // Start is called before the first frame update
    Animator animator;
    string ActionNum = "ActionNum";
    HandController_02 handController; //手の状態を取得するための参照
    void Start()
    {
        animator = GetComponent<Animator>();

        handController = GetComponentInParent<HandController_02>();
    }

    // Update is called once per frame
    void Update()
    {
        AnimationMGR();
    }

    //状態に合わせてアニメーションを切り替える
    void AnimationMGR()
    {
        animator.SetInteger(ActionNum,(int)handController.state);
    }
}
