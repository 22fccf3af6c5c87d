/*
 * Holds enemy tuning values as a ScriptableObject asset, so they can be edited in the Unity
 * inspector without touching code. The field initializers only seed a newly created asset; after
 * that, the values saved in the asset take precedence. Each field is public and marked
 * SerializeField, and its tooltip shows in the inspector.
 */
using UnityEngine;

/// <summary>
/// Adds an entry at this path to the asset creation menu, so separate tuning assets can be created.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/EnemyDatabase")]
public class ParameterDatabase_Enemy : ScriptableObject
{
    /// <summary>
    /// Changing an initializer here does not update assets that already exist, because those keep
    /// their saved values.
    /// </summary>
    [Tooltip("ヴェルゼンの最大HP。\nデフォルト値：2000"), SerializeField]
    public float maxHp = 2000f;
    
    [Tooltip("岩のカバーの耐久値。\nデフォルト値：1000"), SerializeField]
    public float rockCoverMaxHp = 1000f;
    
    [Tooltip("パンチのダメージ。\nデフォルト値：70"), SerializeField]
    public float damage_punch = 70f;
    
    [Tooltip("ボディプレスのダメージ。\nデフォルト値：150"), SerializeField]
    public float damage_bodyPress = 150f;
    
    [Tooltip("チャージパンチのダメージ。\nデフォルト値：150"), SerializeField]
    public float damage_chargePunch = 150f;
    
    [Tooltip("岩投げのダメージ。\nデフォルト値：100"), SerializeField]
    public float damage_stone = 100f;
    
    [Tooltip("石柱攻撃のダメージ。\nデフォルト値：100"), SerializeField]
    public float damage_pillar = 100f;
    
    [Tooltip("Idleの時間。\nデフォルト値：5"), SerializeField]
    public float time_idle = 5f;

    [Tooltip("ジャスト回避後のIdle時間。\nデフォルト値：2"), SerializeField]
    public float time_idle_afterJustAvoid = 2f;

    [Tooltip("Moveの移動速度。\nデフォルト値：15"), SerializeField]
    public float speed_move = 15f;

    [Tooltip("Move時、次の行動へと移行するプレイヤーとの距離。\nデフォルト値：50"), SerializeField]
    public float endDist_move = 50f;

    [Tooltip("振り向きにかかる時間。\nデフォルト値：1"), SerializeField]
    public float time_turn = 1f;

    /// <summary>
    /// Range shows this field as a slider limited to 0.51–2.0835. It limits only inspector edits,
    /// not values assigned from code.
    /// </summary>
    [Range(0.51f, 2.0835f), Tooltip("パンチ開始からの軸合わせの時間。\nデフォルト値：2.08"), SerializeField]
    public float followTime_punch = 2.08f;

    [Tooltip("軸合わせの回転スピード。\nデフォルト値：7"), SerializeField]
    public float turnSpeed_punch = 7f;

    [Tooltip("軸合わせ中のスライドスピード。\nデフォルト値：7"), SerializeField]
    public float slideSpeed_punch = 7f;

    [Tooltip("パンチ時、前方スライドが発動する下限距離。プレイヤーとの距離が値以上の時、前にスライドする。\nデフォルト値：30"), SerializeField]
    public float slideLine_punch = 30f;

    [Tooltip("パンチ時、後方スライドが発動する上限距離。プレイヤーとの距離が値以下の時、後ろにスライドする。\nデフォルト値：20"), SerializeField]
    public float backSlideLine_punch = 20f;

    [Tooltip("ボディプレスへ移行する時のプレイヤーとの距離。IdleまたはPunch終了後、プレイヤーとの距離が値以下でボディプレスへ移行。\nデフォルト値：20"), SerializeField]
    public float underFootLine_bodyPress = 20f;

    [Tooltip("ボディプレスの飛び上がりから着地までの時間。\nデフォルト値：3"), SerializeField]
    public float time_bodyPress = 3f;

    /// <summary>
    /// Limited to 0–3 in the inspector only, like the range above.
    /// </summary>
    [Range(0f, 3f), Tooltip("チャージパンチ開始からの軸合わせの時間。\nデフォルト値：2.8"), SerializeField]
    public float followTime_chargePunch = 2.8f;

    [Tooltip("チャージパンチのスライド距離。\nデフォルト値：35"), SerializeField]
    public float slideLength_chargePunch = 35f;

    [Tooltip("チャージパンチの初速。スライド距離をいじった後にスライドの見た目を自然にするための値\nデフォルト値：50"), SerializeField]
    public float slideInitialValue_chargePunch = 50f;

    [Tooltip("岩投げの岩が飛んでくる間隔(秒)。\nデフォルト値：0.2"), SerializeField]
    public float intervalTime_throwRock = 0.2f;

    [Tooltip("岩投げの岩が飛び始めてからプレイヤーに到達するまでの時間。\nデフォルト値：1"), SerializeField]
    public float arrivalTime_throwRock = 1f;

    /// <summary>
    /// Declared as an int, so the inspector accepts only whole numbers here, unlike the float
    /// fields.
    /// </summary>
    [Tooltip("石柱攻撃の数。\nデフォルト値：5"), SerializeField]
    public int num_pillar = 5;

    [Tooltip("石柱攻撃の出てくる間隔(秒)。\nデフォルト値：1"), SerializeField]
    public float intervalTime_pillar = 1f;

    [Tooltip("石柱の寿命(秒)。\nデフォルト値：30"), SerializeField]
    public float lifeTime_pillar = 30f;

    [Tooltip("石柱を壊して出てくる岩の寿命。\nデフォルト値：10"), SerializeField]
    public float lifeTime_rock_pillar = 10f;

    [Tooltip("バックジャンプの距離。\nデフォルト値：120"), SerializeField]
    public float jumpDist_backJump = 120f;

    [Tooltip("バックジャンプのジャンプ高度。\nデフォルト値：50"), SerializeField]
    public float jumpHeight_backJump = 50f;

    [Tooltip("特殊バックジャンプの被パンチ回数がカウントされるプレイヤーとの距離。\nデフォルト値：50"), SerializeField]
    public float onHitCountDist_backJump = 50f;

    /// <summary>
    /// Declared as a float, so the inspector accepts fractional values even though the tooltip's
    /// default is a whole number.
    /// </summary>
    [Tooltip("特殊バックジャンプの被パンチ回数。\nデフォルト値：6"), SerializeField]
    public float continueHitCount_backJump = 6f;

}
