using UnityEngine;

/// <summary>
/// チュートリアルのサンドバッグ。パンチが当たった回数を数える
/// </summary>
public class Sandbag : MonoBehaviour
{
    public int hitCount { get; private set; }

    public void Hit_Punch()
    {
        hitCount++;
        Debug.Log("Sandbag hit: " + hitCount);
    }
}
