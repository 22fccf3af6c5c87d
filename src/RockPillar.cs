/*
 * Raises a rock pillar under the player, then leaves it as a breakable obstacle. After
 * AppearPillar sets a delay, Update keeps the pillar buried under the player until the delay
 * passes, then sets its height from appearSpeedCurve while firing timed sound and effect stages.
 * After appearCompleteTime more seconds its damaging collider is disabled and it moves to layer
 * 28, where touching an enemy or a layer-18 object smashes it. Break smashes it from outside and
 * drops a throwable rock.
 */
using UnityEngine;

public class RockPillar : MonoBehaviour
{
    public float lifeTime = 30f;

    public float appearCompleteTime = 2f;

    public BoxCollider attackCollider;

    public GameObject throwRockPf;//持てる岩

    public GameObject effectPf_hit;

    public ParameterDatabase_Enemy enemyDatabase;

    SoundManagar_01 soundManagar;

    // Start is called before the first frame update
    void Start()
    {
        soundManagar = GameObject.Find("AudioManager").GetComponent<SoundManagar_01>();

        playerObj = GameObject.Find("HHH_Player02");
    }

    // 出現カーブ
    public AnimationCurve appearSpeedCurve;

    // 出現エフェクト前兆
    public GameObject effectPf_appearPillar;
    public GameObject effectPf_beforePillar;

    // 破壊エフェクト
    public GameObject effectPf_break01;
    public GameObject effectPf_break02;

    GameObject playerObj;

    Vector3 appearPos;
    float waitTime;
    int fCount;
    /// <summary>
    /// Counts from the first Update, not from AppearPillar. For example, AppearPillar(3) with
    /// appearCompleteTime 2 follows the player for 3 s, rises from then on and turns harmless after
    /// 5 s.
    /// </summary>
    float appearCount;
    bool isAttack;
    // Update is called once per frame
    void Update()
    {
        if (isAttack)
        {
            if (appearCount < waitTime)
            {
                // Until the delay ends the pillar tracks the player below ground, so its x and z
                // stay where the player stood when rising starts.
                transform.position = new Vector3(playerObj.transform.position.x, -20f, playerObj.transform.position.z);
            }
            else
            {
                if(fCount == 0 && appearCount > waitTime + 1f)
                {
                    fCount++;
                    soundManagar.GetCreatedPfCASource(transform.position, 33, true).Play();
                    Destroy(Instantiate(effectPf_beforePillar, new Vector3(transform.position.x, 0f, transform.position.z), Quaternion.identity), waitTime + 2.5f);
                }
                if(fCount == 1 && appearCount > waitTime + 2f)
                {
                    fCount++;
                    soundManagar.GetCreatedPfCASource(transform.position, 27, true).Play();
                }
                if(fCount == 2 && appearCount > waitTime + 2.5f)
                {
                    fCount++;
                    Instantiate(effectPf_appearPillar, new Vector3(transform.position.x, 0f, transform.position.z), Quaternion.identity);
                }

                transform.position = new Vector3(transform.position.x, appearSpeedCurve.Evaluate(appearCount - waitTime), transform.position.z);
                if(waitTime == 20f) Debug.Log("appearSpeedCurve = " + appearSpeedCurve.Evaluate(appearCount - waitTime).ToString());
            }
        }

        // Checked even when isAttack is false, so if AppearPillar is not called within
        // appearCompleteTime seconds, the pillar turns harmless with waitTime still at zero.
        if (appearCount > appearCompleteTime + waitTime)
        {
            isAttack = false;
            // 攻撃可能コライダーを切る
            attackCollider.enabled = false;
            // 上に乗って破壊するためのレイヤへ
            gameObject.layer = 28;
        }

        // 生存時間を過ぎたら灰になる
        if (appearCount > enemyDatabase.lifeTime_pillar + waitTime)
        {
            // The lifetime is also offset by the delay, so the pillar is destroyed lifeTime_pillar
            // seconds after rising begins.
            soundManagar.GetCreatedPfCASource(transform.position, 26, true).Play();
            Instantiate(effectPf_break01, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

        appearCount += Time.deltaTime;
    }

    public void AppearPillar(float delay)
    {
        waitTime = delay;
        isAttack = true;
    }


    // 壊し役から呼び出される
    public void Break(Quaternion rotation)
    {
        // 破壊エフェクト
        GenerateBreakEffect(rotation);
        // 生成
        Instantiate(throwRockPf, transform.position + new Vector3(0f, 2f, 0f), Quaternion.identity).GetComponent<GrabableObj>().DestroyTimer();

        // Unlike the layer-28 contact break, this path also drops a throwable rock 2 units up and
        // starts its DestroyTimer before the pillar is removed.
        soundManagar.GetCreatedPfCASource(transform.position, 26, true).Play();
        Destroy(gameObject);
    }

    public void GenerateBreakEffect(Quaternion rot)
    {
        Instantiate(effectPf_break02, transform.position, rot);
    }

    // 当たり判定
    void OnCollisionEnter(Collision collision)
    {
        
    }
    // 当たり判定をトリガーにするとき用
    void OnTriggerEnter(Collider other)
    {
        // 生成されただけのレイヤならば
        if(gameObject.layer == 18)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                if(other.gameObject.layer != 26)
                {
                    // エフェクト生成
                    Instantiate(effectPf_hit, other.gameObject.transform.position, Quaternion.identity);
                    // ダメージ
                    // 吹き飛ばし方向はコライダーの逆方向へ
                    Vector3 dir = other.gameObject.transform.position - gameObject.transform.position;
                    // Zeroing y keeps the knockback horizontal; if the player stands straight
                    // above the pillar, the vector normalizes to zero.
                    dir.y = 0;
                    dir.Normalize();
                    other.gameObject.GetComponent<PlayerController>().DamagedOnEnemyAttack(enemyDatabase.damage_pillar, dir);

                    soundManagar.GetCreatedPfCASource(transform.position, 23, true).Play();
                }
                // プレイヤーレイヤーだった場合
                else
                {
                    Debug.Log("回避中のプレイヤーに当たった");

                    PlayerController pc = other.gameObject.GetComponent<PlayerController>();
                    // A player on layer 26 takes no damage. Only if canJustAvoidance is set does
                    // the hit switch them into JustAvoidance with their counters reset.
                    if(pc.canJustAvoidance == true)
                    {
                        Debug.Log("ジャスト回避発動");
                        pc.action = PlayerController.Action.JustAvoidance;
                        pc.fCount = 0;
                        pc.avoidCount = 0f;
                    }
                }
            }
            
        }

        // 上に乗って破壊するためのレイヤなら
        if(gameObject.layer == 28)
        {
            // On layer 28 the pillar breaks on contact with anything tagged Enemy or on layer 18,
            // playing the break sound and effect without dropping a rock.
            if (other.gameObject.CompareTag("Enemy") || other.gameObject.layer == 18)
            {
                soundManagar.GetCreatedPfCASource(transform.position, 26, true).Play();
                GenerateBreakEffect(gameObject.transform.rotation);
                Destroy(gameObject);
            }
        }
        
    }
}
