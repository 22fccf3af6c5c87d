using UnityEngine;
using CriWare;

public class AudioSourcePrefab : MonoBehaviour
{
    /// <summary>
    /// SoundManager sets cueSheet and cueName on this source before playing, so it must be assigned
    /// in the prefab.
    /// </summary>
    public CriAtomSource source;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
