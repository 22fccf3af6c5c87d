using UnityEngine;

public class BigJumpTest : MonoBehaviour
{
    public GameObject unityChan;
    private Vector3 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = unityChan.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            unityChan.transform.position = startPos;
        }
    }
}
