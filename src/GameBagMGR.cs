/*
 * Records each player object's position in Awake. Whenever an object tagged Player collides with
 * this object, every one of them is moved back to its recorded position.
 */
using JetBrains.Annotations;
using UnityEngine;

public class GameBagMGR : MonoBehaviour
{
    public GameObject[] playerObjs;
    private Vector3[] beginPositions;

    private BoxCollider collider;

    private void Awake()
    {
        // beginPositions is indexed in step with playerObjs, so the two arrays share their length.
        beginPositions = new Vector3[playerObjs.Length];
        for (int i = 0; i < playerObjs.Length; i++)
        {
            beginPositions[i] = playerObjs[i].transform.position;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        collider = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") == true)
        {
            for(int i = 0; i < playerObjs.Length; i++)
            {
                playerObjs[i].transform.position = beginPositions[i];
            }
        }
        
    }
}
