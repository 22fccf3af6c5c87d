/*
 * Drives a body-press explosion hitbox using a SphereCollider, timed by the parent
 * EnemyController's BodyPress state and intervalCount. The layer and collider timing match the
 * charge punch: objects go to layer 22 after intervalCount passes 2, and the collider is open only
 * strictly between beginColliderTime and EndColliderTime. Unlike the punches, the knockback
 * direction is computed from the enemy toward the player, flattened to the horizontal plane. A
 * player on layer 26 gets no damage, only a possible just-avoidance.
 */
using UnityEngine;

public class AttackCollider_Explosion : Attack
{
    public SoundManagar_01 soundManagar;
    public GameObject effectPf_hit;
    EnemyController enemyController;
    private SphereCollider explosionCollider;

    [SerializeField]
    public float beginColliderTime = 4.5f;
    [SerializeField]
    public float EndColliderTime = 4.6f;

    public GameObject[] ColliderObjs;

    // Start is called before the first frame update
    void Start()
    {
        enemyController = GetComponentInParent<EnemyController>();
        explosionCollider = GetComponent<SphereCollider>();

        paramDatabase = enemyController.paramDatabase;
    }

    // Update is called once per frame
    void Update()
    {
        attackValue = paramDatabase.damage_bodyPress;
        if (enemyController.state == EnemyController.State.BodyPress)
        {
            // Once switched, the objects stay on layer 22 past EndColliderTime and return to layer
            // 16 only after the state leaves BodyPress.
            if (enemyController.intervalCount > 2f && enemyController.intervalCount < EndColliderTime)
            {
                foreach (GameObject Obj in ColliderObjs)
                {
                    Obj.layer = 22;
                }
            }

            // With the defaults 4.5 and 4.6, the sphere collider is enabled only while
            // intervalCount is strictly between them.
            if (enemyController.intervalCount < EndColliderTime && enemyController.intervalCount > beginColliderTime)
            {
                explosionCollider.enabled = true;
            }
            else
            {
                explosionCollider.enabled = false;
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

                // The push is horizontal and radial from the enemy, whatever way it faces. For
                // example, a player at (3,5,4) and an enemy at (0,0,0) give (3,0,4), which
                // normalizes to (0.6,0,0.8). If both share the same x and z, Normalize leaves a
                // zero vector.
                Vector3 dir = other.gameObject.transform.position - enemyController.gameObject.transform.position;
                dir.y = 0;
                dir.Normalize();

                other.gameObject.GetComponent<PlayerController>().DamagedOnEnemyAttack(paramDatabase.damage_bodyPress, dir);


                var source = soundManagar.GetCreatedPfCASource(transform.position,23, true);

                source.Play();
            }
            else
            {
                // No damage is dealt on layer 26; the player's action and counters change only
                // when canJustAvoidance is true.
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
