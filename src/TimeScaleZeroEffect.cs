using UnityEngine;

public class TimeScaleZeroEffect : MonoBehaviour
{
    public float destroyTime = 5f;
    float count = 0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        count += Time.unscaledDeltaTime;
        if(count > destroyTime)
        {
            Destroy(gameObject);
        }
    }
}
