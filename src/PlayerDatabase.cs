/*
 * Holds the player's tuning values in one asset that components read by reference; new assets come
 * from the ScriptableObject/PlayerDatabase menu entry. Field initializers set the values a new
 * asset starts with, and edits on the asset apply to every reader. In the shown code,
 * PunchRushInput reads damage_punchRush for each rush punch and PunchRushPlayerAnimation reads
 * damage_punchRushFinish for the final blow, both through PlayerController's pdb.
 */
using UnityEngine;

//プレイヤーのステータスのための構造体
/*
 * ScriptableObjectであれば、そのデータを使いまわせるため
 * オブジェクト自体にコンポーネントとしてつけるよりもメモリを消費しません
 */
[CreateAssetMenu(menuName = "ScriptableObject/PlayerDatabase")]
public class PlayerDatabase : ScriptableObject
{
    [SerializeField, Tooltip("回避の挙動。縦軸：スピード。横軸：経過時間。")] public AnimationCurve avoidSpeedCurve;
    [SerializeField, Tooltip("ジャスト回避の挙動。\nデフォルト：回避と同じカーブ")] public AnimationCurve justAvoidSpeedCurve;
    [SerializeField, Tooltip("プレイヤーの最大HP。\nデフォルト値：1000")] public float maxHp = 1000f;
    [SerializeField, Tooltip("プレイヤーの走る速度。\nデフォルト値：12")] public float runSpeed = 12f;
    [SerializeField, Tooltip("プレイヤーの歩く速度。\nデフォルト値：3")] public float walkSpeed = 3f;
    [SerializeField, Tooltip("プレイヤーのジャンプ力。\nデフォルト値：20")] public float jumpValue = 20f;
    [SerializeField, Tooltip("プレイヤーにかかる重力の強さ。\nデフォルト値：20")] public float gravityValue = 20f;
    /// <summary>
    /// The Range limits inspector entry to 0.01–0.99, keeping the invulnerable part of an avoid
    /// under one second.
    /// </summary>
    [SerializeField, Range(0.01f, 0.99f), Tooltip("回避の無敵時間。\nデフォルト値：0.99")] public float evadeWindowTime = 0.99f;
    [SerializeField, Tooltip("ジャスト回避の受付時間。\nデフォルト値：0.3")] public float justEvadeWindowTime = 0.3f;
    [SerializeField, Tooltip("ダメージを受けた後の無敵時間。\nデフォルト値：1")] public float invalidTime = 1f;
    /// <summary>
    /// These defaults match the 40 horizontal and 10 vertical launch that PlayerController_01
    /// writes directly in DamagedOnEnemyAttack.
    /// </summary>
    [SerializeField, Tooltip("プレイヤーがダメージを受けて吹っ飛ぶ時のベクトルのz軸方向の値。\nデフォルト値：40")] public float blowAwayValue_z = 40f;
    [SerializeField, Tooltip("プレイヤーがダメージを受けて吹っ飛ぶ時のベクトルのy軸方向の値。\nデフォルト値：10")] public float blowAwayValue_y = 10f;
    [SerializeField, Tooltip("パンチのダメージ。\nデフォルト値：30")] public float damage_punch = 30f;
    [SerializeField, Tooltip("パンチの部位ダメージ。\nデフォルト値：100")] public float partDamage_punch = 100f;
    [SerializeField, Tooltip("パンチがヒットした時の帰還時間。\nデフォルト値：2")] public float returnTime_hit_punch = 2f;
    [SerializeField, Tooltip("ドリルパンチの1ヒットのダメージ。\nデフォルト値：8")] public float damage_drillPunch = 8f;
    [SerializeField, Tooltip("ドリルパンチの1ヒットの部位ダメージ。\nデフォルト値：15")] public float partDamage_drillPunch = 15f;
    [SerializeField, Tooltip("ドリルパンチの最大ヒット数。\nデフォルト値：10")] public float maxHitNum_drillPunch = 10f;
    [SerializeField, Tooltip("ドリルパンチがヒットした後、その場で回転し続ける時間。\nデフォルト値：1")] public float stayTime_drillPunch = 1f;
    /// <summary>
    /// An integer, unlike the other count-like values here, which are stored as floats.
    /// </summary>
    [SerializeField, Tooltip("一回のジャスト回避で打てるドリルパンチの数。両手それぞれで個別カウント。\nデフォルト値：1")] public int limitCount_drillPunch = 1;
    [SerializeField, Tooltip("投げた岩のダメージ。\nデフォルト値：50")] public float damage_throwRock = 50f;
    [SerializeField, Tooltip("投げた岩の部位ダメージ。\nデフォルト値：500")] public float partDamage_throwRock = 500f;
    [SerializeField, Tooltip("投げた岩のスピード。\nデフォルト値：60")] public float speed_throwRock = 60f;
    [SerializeField, Tooltip("投げた後、Idleに遷移するまでの硬直時間。\nデフォルト値：1")] public float freezeTime_throwRock = 1f;
    [SerializeField, Tooltip("パンチ/つかみパンチ/ドリルパンチが何にも当たらなかった時の帰還時間。\nデフォルト値：0.5")] public float returnTime_none_allPunch = 0.5f;
    [SerializeField, Tooltip("パンチラッシュ一発のダメージ。\nデフォルト値：30")] public float damage_punchRush = 30f;
    [SerializeField, Tooltip("パンチラッシュのフィニッシュダメージ。\nデフォルト値：500")] public float damage_punchRushFinish = 500f;
}
