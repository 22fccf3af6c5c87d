/*
 * Shows the best recorded time as minutes:seconds in a UI Text. Start shares the record array into
 * PlayerSaveData, and every frame element 0 of that array is re-rendered.
 */
using UnityEngine.UI;
using UnityEngine;

public class BestTimePreview : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        PlayerSaveData.recordTimes = timeRecord.recordTimes;
        TimeConvert(PlayerSaveData.recordTimes[0]);
    }

    // Update is called once per frame
    void Update()
    {
        TimeConvert(PlayerSaveData.recordTimes[0]);
    }

    /// <summary>
    /// The int cast applies before the division, so 125.5 gives minute 2 and second 5.5, shown as
    /// 2:05.500.
    /// </summary>
    public void TimeConvert(float inputTime)
    {
        bestTime = inputTime;
        minute = (int)bestTime / 60;
        second = bestTime % 60;
        timeText = string.Format("{0}:{1:00.000}", minute, second);
        timeCount.text = timeText;
    }

    private string timeText;

    [SerializeField]
    private Text timeCount;
    private int minute;
    private float second;

    private float bestTime{get;set;}

    public TimeRecord timeRecord;
}
