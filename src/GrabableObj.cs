/*
 * An object that a hand can catch and throw. Catched parents it to the hand and sets layer 14, and
 * Update keeps it parented while it is held. Throwed unparents it, sets layer 23, launches it with
 * an impulse and spin, and schedules its removal. OnCollisionEnter acts by the object's own layer.
 * On layer 24, it damages a player not on layer 26, may trigger a just-avoidance on one who is,
 * and breaks on layer 28 contact. On layer 23, it damages anything IDamagable.
 */
using UnityEngine;

public class GrabableObj : MonoBehaviour
{
    [SerializeField]
    public float  speed = 60;  //オブジェに与えるforceの大きさを調整
    [SerializeField]
    public float destroyTime = 5;   //存在消滅までの時間
    public GameObject effectPf_punchHit;  //ヒットエフェクトのプレハブの参照
    public GameObject effectPf_punchHit2;
    public GameObject effectPf_break;
    public GameObject shadowObj;    //落ちた瞬間に影を描く際に必要なライトの参照
    protected SoundManagar_01 soundManagar;
    [SerializeField] protected ParameterDatabase_Enemy paramDatabase;
    public Rigidbody rb;   //自身のRigidbodyの参照
    protected bool isGrabed;    //つかまれているかどうかのフラグ
    protected bool isCountDestroy;
    protected float countDestroy;
    protected GameObject heroObj;   //つかんだときに自身の親になるオブジェの参照
    public PlayerController pc { get; set; } //プレイヤーからの参照
    public bool isTutorial;
    protected GameObject pObj;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //つかまれているときは親オブジェを手のオブジェにする
        if (isGrabed == true)
        {
            // Re-applied every frame while held, so the object stays a child of the stored hand
            // object.
            this.transform.parent = pObj.transform;
        }
    }

    public void Throwed(Vector3 ThrowDir)
    {
        //チュートリアル用のオブジェは投げられたらここで物理演算を有効にする
        if (isTutorial)
        {
            rb.isKinematic = false;
        }

        //フラグをfalseにし親オブジェから離脱、layerを変更してRigidbodyに方向×Forceを加えて射出し、一定時間後にDestroyする
        isGrabed = false;
        this.transform.parent = null;
        this.gameObject.layer = 23;
        // The impulse is ThrowDir times the player's throw speed, so a longer ThrowDir throws
        // harder. pc must be set before this runs.
        rb.AddForce(ThrowDir * pc.pdb.speed_throwRock, ForceMode.Impulse);
        rb.AddTorque(transform.up*100, ForceMode.Impulse);
        rb.AddTorque(transform.right*100, ForceMode.Impulse);

        // The object is removed after destroyTime seconds (5 by default) even if it hits nothing.
        Destroy(this.gameObject, destroyTime);
    }

    public void Catched(GameObject parentObj)
    {
        //フラグをtrueにして手のオブジェの子にし、layerを変更してプレイヤーと重ならないようにして
        //手と同じ向きになるようにセットする
        //もし影を描く用の円形ライトが残っていたらここで削除
        isGrabed = true;
        DestroyShadowLight();
        pObj = parentObj;
        // Faces the hand's direction before parenting. Velocity is zeroed after parenting so
        // motion left from before the catch does not carry on.
        transform.forward = parentObj.transform.forward;

        this.gameObject.layer = 14;
        this.transform.parent = pObj.transform;
        this.transform.position = pObj.transform.position;

        rb.velocity = Vector3.zero;
    }

    public void DestroyTimer()
    {
        isCountDestroy = true;
    }


    public void DestroyShadowLight()
    {
        Destroy(shadowObj);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(this.gameObject.layer == 24)
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                // A player not on layer 26 takes the stone damage along this object's forward
                // direction, and the object breaks. On layer 26 the player takes no damage, and
                // may switch to JustAvoidance with its counters reset if that window is open.
                if (collision.gameObject.layer != 26)
                {
                    GameObject.Find("AudioManager").GetComponent<SoundManagar_01>().GetCreatedPfCASource(transform.position, 54).Play();

                    Destroy(Instantiate(effectPf_break, transform.position, Quaternion.identity), 1f);

                    collision.gameObject.GetComponent<PlayerController>().DamagedOnEnemyAttack(paramDatabase.damage_stone, transform.forward);
                    Debug.Log(paramDatabase.damage_stone);
                    Destroy(this.gameObject);
                    Debug.Log("岩側がプレイヤーに当たったことを検知");
                }
                else
                {
                    Debug.Log("回避中のプレイヤーに当たった");
                    PlayerController pc1 = collision.gameObject.GetComponent<PlayerController>();
                    if (pc1.canJustAvoidance)
                    {
                        Debug.Log("ジャスト回避発動");
                        pc1.action = PlayerController.Action.JustAvoidance;
                        pc1.fCount = 0;
                        pc1.avoidCount=0;
                    }
                }

            }
            // This check is separate from the player check above, so any layer-28 contact breaks
            // the object with the effect raised 1 unit.
            if (collision.gameObject.layer == 28)
            {
                soundManagar = GameObject.Find("AudioManager").GetComponent<SoundManagar_01>();
                soundManagar.GetCreatedPfCASource(transform.position, 54).Play();

                Destroy(Instantiate(effectPf_break, transform.position+new Vector3(0,1,0), Quaternion.identity), 1f);

                Destroy(this.gameObject);
            }
        }

        if(this.gameObject.layer == 23)
        {
            // Only objects with an IDamagable component react: they take the player's throw
            // damage, and the object plays effects and sounds and is destroyed.
            if (collision.gameObject.TryGetComponent(out IDamagable damageable))
            {

                Instantiate(effectPf_punchHit, this.transform.position, Quaternion.identity);
                Instantiate(effectPf_punchHit2, this.transform.position, Quaternion.identity);
                soundManagar = GameObject.Find("AudioManager").GetComponent<SoundManagar_01>();
                damageable.AddDamaged(pc.pdb.damage_throwRock);    //敵に当たったらAddDamaged(プレイヤーの遠距離ダメージ)
                soundManagar.GetCreatedPfCASource(transform.position, 12).Play();
                soundManagar.GetCreatedPfCASource(transform.position, 26).Play();
                Destroy(Instantiate(effectPf_break, transform.position, Quaternion.identity), 1f);
                Destroy(this.gameObject);   //自身を消す

            }
        }
    }
}
