using UnityEngine;

public class TargetEnemyController : MonoBehaviour
{
	public Material Green;
	public Material Red;

	Renderer color;

	float count;
	bool isDamaged;

    void Start()
    {
		color = GetComponent<Renderer>();
		color.material.color = Green.color;
    }

    void Update()
    {
        if(isDamaged)
		{
			count += Time.deltaTime;
		}

		color.material.color = (isDamaged) ? Red.color : Green.color;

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
