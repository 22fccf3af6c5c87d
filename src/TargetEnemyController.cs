/*
 * Turns red for about one second after a collision with an object tagged Hand, then returns to
 * green.
 */
using UnityEngine;

public class TargetEnemyController : MonoBehaviour
{
	public Material Green;
	public Material Red;

	Renderer rend;

	float count;
	bool isDamaged;

    void Start()
    {
		rend = GetComponent<Renderer>();
		rend.material.color = Green.color;
    }

    void Update()
    {
        if(isDamaged)
		{
			count += Time.deltaTime;
		}

		rend.material.color = (isDamaged) ? Red.color : Green.color;

		// count only advances while damaged, so this clears the damage about one second after a
		// hit; a new hit during that time does not restart the timer.
		if(count > 1.0f)
		{
			isDamaged = false;
			count = 0.0f;
		}

		Debug.Log(isDamaged);
		Debug.Log(count);
    }

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Hand")
		{
			isDamaged = true;

		}
	}
}
