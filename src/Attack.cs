/*
 * Holds a parameter database and a damage value shared by attack colliders.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    protected ParameterDatabase_Enemy paramDatabase;

    public float attackValue;
}
