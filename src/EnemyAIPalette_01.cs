/*
 * Stores one enemy's behaviour lottery tables as a Unity asset. Each DistPalette pairs distance
 * thresholds with a parallel list of AIPalette tables, and each AIPalette pairs candidate
 * EnemyController states with parallel probabilities, so entries at the same index belong
 * together.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/AiPalette")]
public class EnemyAIPalette_01 : ScriptableObject
{
    [System.Serializable]
    //自分自身と目的地オブジェクトの距離に応じて抽選結果を変えられるようにする
    public class DistPalette
    {
        //距離
        [SerializeField]
        public List<float> dists = new List<float>();
        //対応する抽選表
        [SerializeField]
        public List<AIPalette> aIPalettes = new List<AIPalette>();
    }

    //行動と確率を保持する
    [System.Serializable]
    public class AIPalette
    {
        [SerializeField]
        public List<EnemyController.State> actions = new List<EnemyController.State>();
        [SerializeField]
        public List<float> probabilities = new List<float>();
    }

    //１体分の挙動抽選表
    [SerializeField]
    public List<DistPalette> behaviours = new List<DistPalette>();
}
