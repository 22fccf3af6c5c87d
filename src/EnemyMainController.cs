/*
 * Drives an enemy that chases a target with a NavMeshAgent and picks a close or a long-range
 * attack by distance. Each frame Update reads the agent's desired speed, lets CheckDistance turn
 * the enemy or start an attack coroutine, re-targets the agent, and feeds the speed to the
 * animator. The isAttack flag is held true by the attack coroutines for their interval and blocks
 * new attacks. The agent is halted by zeroing its speed and resumed with the speed saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMainController : MonoBehaviour
{
    // Start is called before the first frame update

    void Start()
    {
        // With the default attackDistance of 21, the long-attack range begins beyond 63 units.
        longAttackDistance = attackDistance * 3;
        animator = gameObject.GetComponent<Animator>();
        nav = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
        // The WaitForSeconds objects are built once and reused by every attack.
        attackIntervalWait = new WaitForSeconds(attackInterval);
        longAttackIntervalWait = new WaitForSeconds(longAttackInterval);
        navSpeed = nav.speed;
    }

    // Update is called once per frame

    void Update()
    {
        transfarSpeed = nav.desiredVelocity.magnitude;

        CheckDistance();
        Move();
        UpdateAnimator();
    }

    void Move()
    {
        nav.SetDestination(target.position);
    }

    void UpdateAnimator()
    {
        animator.SetFloat(speedStr, transfarSpeed);
    }

    void NaviStop()
    {
        nav.speed = 0;
    }

    void NaviStart()
    {
        nav.speed = navSpeed;
    }

    void CheckDistance()
    {
        Vector3 targetPosition = target.position;

        // The squared distance is compared with squared thresholds, which avoids a square root.
        float distance = (targetPosition - transform.position).sqrMagnitude;
        Vector3 targetDir = targetPosition - transform.position;

        // Vector3.Angle is unsigned (0 to 180). The enemy turns at 240 degrees per second, about 4
        // degrees per frame at 60 fps, until it is within 20 degrees for the close attack or 5
        // degrees for the long one.
        float angle = Vector3.Angle(targetDir, transform.forward);

        if (distance < attackDistance * attackDistance)
        {
            if (!isAttack)
            {

                if (angle > 20.0f)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(targetDir);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 240 * Time.deltaTime);
                }
                else
                {
                    StartCoroutine("Attack");
                }
            }
        }
        else if (distance > longAttackDistance * longAttackDistance)
        {
            if (!isAttack)
            {
                if (angle > 5.0f)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(targetDir);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 240 * Time.deltaTime);
                }
                else
                {
                    StartCoroutine("LongAttack");
                }
            }
        }
        else
        {
            // Between the two ranges the agent is stopped while an attack runs and otherwise gets
            // its saved speed back. This is the only place speed is restored, so after an attack
            // the enemy stays still while the target remains inside the near range or beyond the
            // far one.
            if (isAttack)
            {
                NaviStop();
            }
            else
            {
                StopCoroutine("Attack");
                NaviStart();
                isAttack = false;
            }
        }
    }

    IEnumerator Attack()
    {
        NaviStop();
        isAttack = true;
        animator.SetTrigger(attackStr);
        yield return attackIntervalWait;
        isAttack = false;

    }

    IEnumerator LongAttack()
    {
        NaviStop();
        isAttack = true;
        animator.SetTrigger(longAttackStr);
        yield return longAttackIntervalWait;
        isAttack = false;

    }

    private Animator animator;
    private UnityEngine.AI.NavMeshAgent nav;
    [SerializeField]
    private Transform target;
    private float transfarSpeed;
    private string speedStr = "Speed";
    private string attackStr = "Attack";
    private string longAttackStr = "LongAttack";
    private float longAttackDistance;
    private bool isAttack = false;
    [SerializeField]
    private float attackDistance = 21f;
    [SerializeField]
    private float attackInterval = 3f;
    private float longAttackInterval = 2.8f;
    private WaitForSeconds attackIntervalWait;
    private WaitForSeconds longAttackIntervalWait;
    private float navSpeed;

}
