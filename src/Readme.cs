/*
 * Holds plain data: a ScriptableObject with an icon, a title and text sections carrying link text
 * and a URL, plus a serializable description of one particle example.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}

[System.Serializable]
public class ParticleExamples
{

    public string title;

    [TextArea]
    public string description;

    public bool isWeaponEffect;

    public GameObject particleSystemGO;

    public Vector3 particlePosition;

    public Vector3 particleRotation;
}
