using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/TimeRecord")]
public class TimeRecord : ScriptableObject
{
    public List<float> recordTimes = new List<float> {300f, 300f, 300f, 300f};

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SortRecordTime()
    {
        recordTimes.Sort();
    }
}
