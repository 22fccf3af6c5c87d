/*
 * Keeps sound levels, sensitivities, assist strength, the language flag and record times in static
 * members. Every script therefore shares one copy without needing a component instance, and the
 * empty Start and Update add nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSaveData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    [SerializeField] public static float volume_BGM { get; set; }
    [SerializeField] public static float volume_SE { get; set; }
    [SerializeField] public static float sensitivity_vertical { get; set; }
    [SerializeField] public static float sensitivity_horizontal { get; set; }
    [SerializeField] public static float strength_assist { get; set; }

    [SerializeField] public static List<float> recordTimes;

    public static bool isEnglishMode;

    public static bool GetIsLanguageMode()
    {
        return isEnglishMode;
    }
    public static void SetIsLanguageMode(bool b)
    {
        isEnglishMode = b;
    }

    public static void SortRecordTime()
    {
        // Sorts ascending in place; recordTimes has no initializer, so it must be assigned first
        // or this throws NullReferenceException.
        recordTimes.Sort();
    }
}
