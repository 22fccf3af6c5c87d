using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalDestroyer : MonoBehaviour
{
    // Start is called before the first frame update

    private IEnumerator Start()
    {

        // lifeTime is read once when Start runs, so later changes do not change the delay.
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }

    public float lifeTime = 5f;

}
