using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class U10PS_DissolveOverTime : MonoBehaviour
{

    private MeshRenderer meshRenderer;

    public float speed = 0.5f;

    private float t;

    // Use this for initialization
    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        var mats = meshRenderer.materials;

        //In Update we will change Mat[0]/Shader property "_Cutoff" 
        mats[0].SetFloat("_Cutoff", Mathf.Sin(t * speed));
        // _Cutoff follows sin(t * speed), so at speed 0.5 one full cycle takes 2π / 0.5 ≈ 12.6
        // seconds; the first frame uses t = 0.
        t += Time.deltaTime;
        // Reading materials gives an array, so the edited array must be assigned back for the
        // change to reach the renderer.
        meshRenderer.materials = mats;// turn the material(s) back on
    }
}
