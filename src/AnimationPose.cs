using UnityEngine;

public class AnimationPose : MonoBehaviour
{
    private Animator anim;

    public bool isPose;

    [Range(0.0f, 1.0f)]
    [SerializeField] public float time;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        if (isPose)
        {
            anim.speed = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isPose)
        {
            /// 指定したモーションステートを現在のレイヤーから再生する
            anim.Play(anim.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, time);
        }
    }
}
