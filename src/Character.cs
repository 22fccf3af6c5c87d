/*
 * Tracks hit points and subtracts damage received through IDamagable, without clamping.
 */
using UnityEngine;

public class Character : MonoBehaviour,IDamagable
{
    [SerializeField]
    protected float maxHp;

    protected float myHp;

    public float GetHp()
    {
        return myHp;
    }

    void IDamagable.AddDamaged(float damage)
    {
        myHp -= damage;
    }
}
