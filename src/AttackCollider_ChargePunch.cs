/*
 * Drives a charge-punch hitbox from the parent EnemyController's ChargePunch state and timer. In
 * Update, the listed objects move to layer 22 once intervalCount passes 2, and they return to
 * layer 16 only after the state changes. The BoxCollider is open only inside a short window
 * between beginColliderTime and EndColliderTime. On contact, the player is damaged with the
 * charge-punch value along the enemy's forward direction, with an effect and a sound. If the
 * player is on layer 26, only a just-avoidance check runs.
 */
using UnityEngine;

public class AttackCollider_ChargePunch : Attack
{
    public GameObject effectPf_hit;

    public SoundManagar_01 soundManagar;
    EnemyController enemyController;

    private BoxCollider chargePunchCollider;

    [SerializeField]
    public float beginColliderTime = 4.5f;
    [SerializeField]
    public float EndColliderTime = 4.6f;

    public GameObject[] ColliderObjs;

    // Start is called before the first frame update
    void Start()
    {
        enemyController = GetComponentInParent<EnemyController>();
        chargePunchCollider = GetComponent<BoxCollider>();

        paramDatabase = enemyController.paramDatabase;
    }

    // Update is called once per frame
    void Update()
    {
        attackValue = paramDatabase.damage_chargePunch;
        if (enemyController.state == EnemyController.State.ChargePunch)
        {
            // The layer switch starts before the collider opens; after EndColliderTime the objects
            // stay on layer 22 until the state leaves ChargePunch.
            if (enemyController.intervalCount > 2f && enemyController.intervalCount < EndColliderTime)
            {
                foreach (GameObject Obj in ColliderObjs)
                {
                    Obj.layer = 22;
                }
            }

            // Both bounds are strict, so with the defaults 4.5 and 4.6 the collider is enabled
            // only for intervalCount values strictly between them, a 0.1 window.
            if (enemyController.intervalCount < EndColliderTime && enemyController.intervalCount > beginColliderTime)
            {
                chargePunchCollider.enabled = true;
            }
            else
            {
                chargePunchCollider.enabled = false;
            }
        }
        else
        {
            foreach (GameObject Obj in ColliderObjs)
            {
                Obj.layer = 16;
            }
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (other.gameObject.layer != 26)
            {
                Instantiate(effectPf_hit,
               other.gameObject.transform.position,
               Quaternion.identity);



                // The knockback direction is the enemy root's forward, not this collider's, so it
                // does not depend on how the hitbox object is rotated.
                other.gameObject.GetComponent<PlayerController>().DamagedOnEnemyAttack(paramDatabase.damage_chargePunch, enemyController.gameObject.transform.forward);

                var source = soundManagar.GetCreatedPfCASource(transform.position,57,true);
                source.Play();




            }
            else
            {
                // On layer 26 no damage is applied; the player enters JustAvoidance and its
                // counters reset only when canJustAvoidance is true.
                Debug.Log("回避中のプレイヤーに当たった");
                PlayerController pc = other.gameObject.GetComponent<PlayerController>();

                if (pc.canJustAvoidance == true)
                {
                    Debug.Log("ジャスト回避発動");
                    pc.action = PlayerController.Action.JustAvoidance;
                    pc.fCount = 0;
                    pc.avoidCount = 0;
                }

            }



        }



    }
}
