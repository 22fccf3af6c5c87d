/*
 * When enabled, shows the finished run's time, puts it into the records and shows the first three
 * record slots as minutes:seconds.
 */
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
        currentClearTime.text = string.Format("{0}:{1:00.000}",timeCount.minutes,timeCount.elapsedTime);

        // Slot 3 takes the new run in seconds, for example 1 minute 5.5 s gives 65.5, before
        // sorting.
        PlayerSaveData.recordTimes[3] = timeCount.minutes * 60 + timeCount.elapsedTime;
        PlayerSaveData.SortRecordTime();

        // Converts seconds back for display: 65.5 gives "1:05.500".
        one.text = string.Format("{0}:{1:00.000}",(int)(PlayerSaveData.recordTimes[0] / 60), PlayerSaveData.recordTimes[0] % 60);
        two.text = string.Format("{0}:{1:00.000}", (int)(PlayerSaveData.recordTimes[1] / 60), PlayerSaveData.recordTimes[1] % 60);
        three.text = string.Format("{0}:{1:00.000}", (int)(PlayerSaveData.recordTimes[2] / 60), PlayerSaveData.recordTimes[2] % 60);
    }
}
