using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class U10PS_SnowOverTime : MonoBehaviour
{

    private MeshRenderer meshRenderer;

    public float speed = 0.6f;

    private float totalTime;

    // Use this for initialization
    void Start()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        // Starting at 4.71 / speed makes sin(totalTime * speed) begin near -1, so _SnowAmount
        // starts near 0; speed must be nonzero.
        totalTime = (1 / speed) * 4.71f;
    }

    // Update is called once per frame
    void Update()
    {
        var mats = meshRenderer.materials;

        //In Update we will change Mat[0]/Shader property "_SnowAmount" 
        mats[0].SetFloat("_SnowAmount", (Mathf.Sin(totalTime * speed) + 1) / 2);
        totalTime += Time.deltaTime;
        meshRenderer.materials = mats;// turn the material(s) back on
    }
}
