/*
 * Mirrors the parent HandController's state onto this object's Animator and spawns a hand aura
 * when a punch starts. Each physics step it copies the controller's change flag, writes the
 * current action as an integer animator parameter, and creates an aura only on the step the action
 * has just become Punch.
 */
using UnityEngine;

public class HandAnimationController : MonoBehaviour
{
    private Animator animator;
    private string ActionNum = "ActionNum";

    public GameObject HandAuraPf;
    public GameObject HandAura_Pos;
    public GameObject HandTrailPf;

    private HandController handController;

    private bool isChanged;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        handController = GetComponentInParent<HandController>();
    }

    void FixedUpdate()
    {
        this.isChanged = handController.GetIsChanged();

        AnimationMGR();
        EffectMGR();
    }

    private void AnimationMGR()
    {
        // The value is the enum's position, so None gives 0, Punch 2 and Back 6; reordering
        // HandController.Action changes what the animator receives.
        animator.SetInteger(ActionNum, (int)handController.action);
    }

    private void EffectMGR()
    {

        if (handController.action == HandController.Action.Punch)
        {
            if (isChanged == true)
            {
                // The aura is parented to HandAura_Pos so it follows the hand, and it is destroyed
                // after the controller's punchTime seconds.
                GameObject handAura = Instantiate(HandAuraPf, HandAura_Pos.transform.position, Quaternion.identity);
                handAura.transform.forward = HandAura_Pos.transform.forward;
                handAura.transform.parent = HandAura_Pos.transform;
                Destroy(handAura, handController.punchTime);
            }
        }
    }
}
