/*
 * Shows a countdown with a fill image and text, then resumes a timeline. StartCountDown launches
 * the CountDown coroutine, which advances on unscaled time so it keeps running while the time
 * scale is zero. At the end it shows Go, starts a fade on the Fade component and sets the
 * timeline's root playable speed to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;

public class PunchRushCountDown : MonoBehaviour
{
    public PlayableDirector playableDirector;
    public Fade fadeMGR_countDown;

    //カウントダウン関連
    [SerializeField] Image countDownImage;
    [SerializeField] Text countDownText;
    public Animation countDownGoAnim;
    private int countDownCount = 0;
    public float countDownDuration = 3f;   // カウントダウンにかかる時間
    private float countDownElapsedTime = 0f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartTimeline()
    {
        playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(1);
    }

    public void StartCountDown()
    {
        StartCoroutine("CountDown");
    }

    IEnumerator CountDown()
    {
        //カウント初期化
        countDownCount = 0;
        countDownElapsedTime = 0;

        //UIオン
        countDownText.text = string.Format("{0}", Mathf.FloorToInt(countDownDuration));
        countDownImage.gameObject.SetActive(true);
        countDownText.gameObject.SetActive(true);

        //カウントダウン開始
        while (true)
        {
            countDownElapsedTime += Time.unscaledDeltaTime;
            // With the default 3 s each digit lasts 1 s, and the % 1 wrap refills the image from 0
            // to 1 once per digit.
            countDownImage.fillAmount = countDownElapsedTime / (countDownDuration / 3f) % 1f;

            // The first frame already passes the zero threshold, so the text shows 3 at once, 2
            // after one segment and 1 after two; 4 - count assumes exactly three steps.
            if (countDownElapsedTime > (countDownDuration / 3f) * countDownCount)
            {
                countDownCount++;
                countDownText.text = string.Format("{0}", Mathf.FloorToInt(4 - countDownCount));
            }

            if (countDownDuration <= countDownElapsedTime)
            {
                //カウントダウン終了
                countDownImage.gameObject.SetActive(false);
                countDownText.text = "Go";
                StartCoroutine(fadeMGR_countDown.FadeIn(0.2f));
                StartTimeline();

                yield break;
            }

            yield return null;
        }
    }
}
