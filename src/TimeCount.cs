using UnityEngine;

/// <summary>
/// バトルの経過時間（分と、その分の中の秒）
/// </summary>
public class TimeCount : MonoBehaviour
{
    public int minutes { get; private set; }
    public float elapsedTime { get; private set; }

    bool isCount;

    void Update()
    {
        if (!isCount) { return; }

        elapsedTime += Time.deltaTime;
        if (elapsedTime >= 60f)
        {
            minutes++;
            elapsedTime -= 60f;
        }
    }

    public void CountStart()
    {
        isCount = true;
    }

    public void CountStop()
    {
        isCount = false;
    }
}
