// Stand-in for the particle sample's ExtinguishableFire: Extinguish puts the fire out.
using UnityEngine;

public class ExtinguishableFire : MonoBehaviour
{
    public bool isExtinguished { get; private set; }

    public void Extinguish()
    {
        if (isExtinguished) return;
        isExtinguished = true;
        Debug.Log("[fire] " + gameObject.name + " extinguished");
    }
}
