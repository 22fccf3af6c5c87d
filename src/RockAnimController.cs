using UnityEngine;

public class RockAnimController : MonoBehaviour
{
    private EnemyController enemyController;
    private Animator animator;
    public string actionNum = "actionNum";
    private float weight = 1.0f;

    // Start is called before the first frame update
    private void Start()
    {
        enemyController = GetComponent<EnemyController>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        animator.SetInteger(actionNum, (int)enemyController.state);
        animator.SetLayerWeight(1, weight);
    }
}
