/*
 * Tracks the health of a breakable cover on an enemy and moves it through Normal, Clacked and
 * Breaked. Start reads the maximum from the parent EnemyController's paramDatabase. AddPartDamage,
 * called from outside and by OnTriggerEnter for thrown rocks, lowers coverHp, and Update turns
 * that into state changes. Breaking hides the mesh, attaches an aura effect and sends the enemy
 * into CoreBreak. After that, non-rock hits start the punch rush through eventMGR, and
 * EndPunchRush restores the cover to full.
 */
using UnityEngine;

public class WeaknessCover : MonoBehaviour
{
    // 壊れた時の再生成時間
    public float regenerateTime = 20f;
    public Material normalMaterial;
    public Material clackedMaterial;
    EnemyController enemyController;
    public enum State
    {
        Normal,
        Clacked,
        Breaked,
    }
    /// <summary>
    /// Defaults to Normal, the enum's first member, until Update changes it.
    /// </summary>
    public State state { set; get; }

    public GameObject effectPf_coreRepare;
    public GameObject effectPf_coreDamage;
    public GameObject effectPf_punchHit;
    public GameObject effectPf_coreAura;
    GameObject effect_coreAura;
    public SoundManagar_01 soundManagar;

    float coverHp;
    //反射装甲突き刺されてる？
    bool isStayDrillPunch;
    int damageCount;
    bool didPunchRush;

    //コアカバーのメッシュレンダラー
    MeshRenderer meshRenderer;

    // Start is called before the first frame update
    void Start()
    {
        //自身のマテリアルとタグと親のEnemyControllerを取得
        meshRenderer = GetComponent<MeshRenderer>();
        enemyController = GetComponentInParent<EnemyController>();
        coverHp = enemyController.paramDatabase.rockCoverMaxHp;
    }

    // Update is called once per frame
    void Update()
    {
        // 通常時でHPが500以下
        if (state == State.Normal && coverHp <= 500f)
        {
            // 状態をヒビ状態に変更
            Debug.Log("ヒビ入ったわ");
            soundManagar.GetCreatedPfCASource(transform.position, 45, true).Play();

            // Both checks run in order each frame, so a hit that takes a Normal cover from above
            // 500 to 0 or below cracks and breaks it in the same Update.
            state = State.Clacked;
            meshRenderer.material = clackedMaterial;
        }
        // ヒビ状態でHPが0以下
        if (state == State.Clacked && coverHp <= 0f)
        {
            // 状態を破壊状態に変更
            Debug.Log("壊れたわ");
            // A dead enemy keeps its state, but the cover still breaks.
            if(enemyController.state != EnemyController.State.Dead)
            {
                enemyController.state = EnemyController.State.CoreBreak;
                enemyController.fCount = 0;
            }

            soundManagar.GetCreatedPfCASource(transform.position, 46, true).Play();

            state = State.Breaked;
            meshRenderer.enabled = false;

            // オーラエフェクト生成
            effect_coreAura = Instantiate(effectPf_coreAura, transform.position, Quaternion.identity);
            effect_coreAura.transform.parent = transform;
            effect_coreAura.transform.localPosition = new Vector3(0f, 0f, 0.2f);
        }
        
    }

    // コアカバーにパンチが当たった時
    public void AddPartDamage(float damage)
    {
        soundManagar.GetCreatedPfCASource(transform.position, 17, true).Play();
        Instantiate(effectPf_coreDamage, transform.position, Quaternion.identity);
        Instantiate(effectPf_punchHit, transform.position, Quaternion.identity);

        // Thrown rocks are told apart only by their damage value, so on a broken cover they just
        // push coverHp lower, while any other hit starts the rush.
        if(state == State.Breaked && damage != enemyController.pc.pdb.partDamage_throwRock) //カバー壊れてたら
        {
            //突き刺し段階への移行を開始
            //パンチラッシュの各処理はEneyEventManagerが担う
            enemyController.eventMGR.BeforePunchRush();
            //カバー破壊後の次の攻撃は段階移行
        }
        else
        {
            coverHp -= damage;
            Debug.Log("部位ダメージ：" + damage + ", 現在の部位：" + coverHp);
        }
    }

    // パンチラッシュが終わったときに無敵状態から通常状態へ戻したい
    public void EndPunchRush()
    {
        // Refills coverHp to the database maximum and puts the enemy into Down with fCount reset,
        // so the cover can be cracked and broken again.
        state = State.Normal;
        enemyController.state = EnemyController.State.Down;      //ダメージ状態へ
        Debug.Log("stateにDownを代入");
        enemyController.fCount = 0;
        coverHp = enemyController.paramDatabase.rockCoverMaxHp;
        meshRenderer.material = normalMaterial;
        meshRenderer.enabled = true;
        Destroy(effect_coreAura);
    }

    void OnTriggerEnter(Collider other)
    {
        // 岩にヒットした時
        if (other.gameObject.layer == 23)
        {
            GrabableObj rock;
            if(other.TryGetComponent<GrabableObj>(out rock)){
                // Rocks pass partDamage_throwRock, the value AddPartDamage checks to keep them
                // from starting the punch rush.
                AddPartDamage(enemyController.pc.pdb.partDamage_throwRock);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        //反射装甲に突き刺さってる間
        if (isStayDrillPunch)
        {
        }
    }
}
