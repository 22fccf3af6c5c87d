using UnityEngine;

public class RockPillarGenerator : MonoBehaviour
{
    public GameObject rockPillarPf;

    public enum Pattern
    {
        Following,
    }
    bool[] isGenerate = new bool[1];

    //投擲速度
    public float rockPillarTime = 5f;
    //投擲回数
    public int pillarNum = 5;

    //プレイヤー
    public GameObject playerObj;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //召喚
    public void StartGeneratePillar(Pattern pattern)
    {
        
    }

    void GeneratePattern01()
    {
        
    }
}
