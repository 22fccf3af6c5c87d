/*
 * Drives a punch hitbox from the parent EnemyController's state and timer, and applies damage when
 * the player enters it. Each frame, Update copies the punch damage into attackValue. It then
 * toggles the BoxCollider by comparing intervalCount with colliderTime, and moves the listed
 * objects between layers 22 and 16 depending on whether the state is Punch. OnTriggerEnter spawns
 * a hit effect, damages the player along the enemy's forward direction and plays a sound. If the
 * player is on layer 26, it instead may trigger a just-avoidance.
 */
using UnityEngine;

public class AttackCollider : Attack
{
    public GameObject effectPf_hit;

    public SoundManagar_01 soundManagar;
    EnemyController enemyController;

    public GameObject Enemy;

    BoxCollider punchCollider;

    [Range(0.01f, 2.8085f)]
    public float colliderTime = 2.6f;

    public GameObject[] colliders;

    // Start is called before the first frame update
    void Start()
    {
        // paramDatabase comes from the parent EnemyController, so an EnemyController must exist
        // above this object before Update runs.
        enemyController = GetComponentInParent<EnemyController>();
        punchCollider = GetComponent<BoxCollider>();

        paramDatabase = enemyController.paramDatabase;
    }

    // Update is called once per frame
    void Update()
    {
        attackValue = paramDatabase.damage_punch;

        if (enemyController.state == EnemyController.State.Punch)
        {
            // The collider is enabled only while intervalCount is below colliderTime; with the
            // default 2.6, a value of 2.5 enables it and 2.6 disables it.
            if (enemyController.intervalCount < colliderTime)
            {
                punchCollider.enabled = true;
            }
            else
            {
                punchCollider.enabled = false;
            }

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].layer = 22;
            }
        }
        else
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].layer = 16;
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // A layer-26 hit never deals damage or plays the hit sound; at most it switches the
            // player into just-avoidance below.
            if (other.gameObject.layer != 26)
            {
                Instantiate(effectPf_hit,
               other.gameObject.transform.position,
               Quaternion.identity);

                other.gameObject.GetComponent<PlayerController>().DamagedOnEnemyAttack(paramDatabase.damage_punch, Enemy.transform.forward);

                var source = soundManagar.GetCreatedPfCASource(transform.position,23,true);
                source.Play();
            }
            else
            {
                Debug.Log("回避中のプレイヤーに当たった");
                PlayerController pc = other.gameObject.GetComponent<PlayerController>();

                // Only when canJustAvoidance is set does the player's action change and its fCount
                // and avoidCount reset to 0; otherwise the touch is ignored.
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
