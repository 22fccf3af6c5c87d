using UnityEngine;
using UnityEngine.UI;

public class DisplayRecordTime : MonoBehaviour
{
    public Text currentClearTime;
    public Text one;
    public Text two;
    public Text three;
    public TimeRecord timeRecord;
    public TimeCount timeCount;
    private void Start()
    {
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        PlayerSaveData.recordTimes = timeRecord.recordTimes;
        string timeStrTwo = string.Format("{0}:{1:00.000}",timeCount.minutes,timeCount.elapsedTime);    
        currentClearTime.text = timeStrTwo;

        PlayerSaveData.recordTimes[3] = timeCount.minutes * 60 + timeCount.elapsedTime;
        PlayerSaveData.SortRecordTime();

        string timeStr = string.Format("{0}:{1:00.000}",(int)(PlayerSaveData.recordTimes[0] / 60), PlayerSaveData.recordTimes[0] % 60);
        one.text = timeStr;
        string timeStr2 = string.Format("{0}:{1:00.000}", (int)(PlayerSaveData.recordTimes[1] / 60), PlayerSaveData.recordTimes[1] % 60);
        two.text = timeStr2;
        string timeStr3 = string.Format("{0}:{1:00.000}", (int)(PlayerSaveData.recordTimes[2] / 60), PlayerSaveData.recordTimes[2] % 60);
        three.text = timeStr3;
    }
}
