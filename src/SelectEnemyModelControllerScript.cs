/*
 * Spins a model about its own up axis by angleSpd degrees per physics step while started. When
 * stopped, it pauses its animation and turns it to face Vector3.back.
 */
using UnityEngine;

public class SelectEnemyModelControllerScript : MonoBehaviour
{
    [SerializeField]
    private float angleSpd;

    [SerializeField]
    private Animator anim;

    Quaternion rot;
    Quaternion nowAngle;

    bool isRot;

    private void FixedUpdate()
    {
        if (isRot)
        {
            Rotate();
        }
    }

    private void Rotate()
    {
        Vector3 axis = Vector3.up;

        rot = Quaternion.AngleAxis(angleSpd, axis);
        nowAngle = transform.rotation;
        // Multiplying on the right applies the turn in local space; for example, angleSpd 2 at 50
        // fixed steps per second gives 100 degrees per second.
        this.transform.rotation = this.nowAngle * rot;
    }

    public void MoveStart()
    {
        this.isRot = true;

        anim.SetFloat("AnimationSpeed", 1);
    }

    public void MoveStop()
    {
        this.isRot = false;

        // Setting AnimationSpeed to 0 pauses the animation, and resetting the rotation makes every
        // stop end in the same pose.
        anim.SetFloat("AnimationSpeed", 0);

        transform.rotation = Quaternion.LookRotation(Vector3.back);
    }
}
