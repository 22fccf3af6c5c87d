using UnityEngine;

public class ADSCamera : JoyconInput
{
    // Start is called before the first frame update
    void Start()
    {
        PrepareJCInput();

    }

    // Update is called once per frame
    void Update()
    {
        if (m_joycons == null || m_joycons.Count <= 0) return;
        float[] stick = m_joyconR.GetStick();



        transform.RotateAround(transform.position, transform.right, -stick[1] * Time.deltaTime * 100);
    }
}
