/*
 * Spawns short-lived audio objects that play CriWare cues. Awake finds the CriAtom component on
 * the object named CRIWARE. Start caches its cue sheets and the cue lists of the BGM and SFX
 * sheets, so the spawn methods work only after Start. Each spawn instantiates the audio prefab and
 * points its CriAtomSource at an SFX cue chosen by index. When asked, it destroys the object after
 * five seconds, and the caller is expected to call Play.
 */
using CriWare;
using UnityEngine;

public class SoundManagar_01 : MonoBehaviour
{
    public GameObject audioSourcePrefab_object;

    public enum SoundType
    {
        BGM,
        SFX,
    }

    public CriAtom atom { get; set; }

    private CriAtomCueSheet[] cueSheets;
    private CriAtomEx.CueInfo[] cueBGMInfoList;
    private CriAtomEx.CueInfo[] cueSFXInfoList;

    void Awake()
    {
        atom = GameObject.Find("CRIWARE").GetComponent<CriAtom>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (cueSheets == null) {
            cueSheets = atom.cueSheets;
        }
        if (cueBGMInfoList == null) {
            // The SoundType value doubles as the cue sheet index, so the CriAtom sheets must be
            // ordered BGM first, then SFX.
            cueBGMInfoList = cueSheets[(int)SoundType.BGM].acb.GetCueInfoList();
        }
        if (cueSFXInfoList == null) {
            cueSFXInfoList = cueSheets[(int)SoundType.SFX].acb.GetCueInfoList();
        }
    }
    void Update()
    {
    }

    /// <summary>
    /// 世界に残しつつ、破棄もする
    /// </summary>
    public CriAtomSource GetCreatedPfCASource(Vector3 position, int cue_id, bool willDestroy = true)
    {
        GameObject newSource = Instantiate(audioSourcePrefab_object, position, Quaternion.identity);
        AudioSourcePrefab pfCue = newSource.GetComponent<AudioSourcePrefab>();
        //新しく生成したオブジェクトを、自身の子オブジェクトに設定
        newSource.transform.parent = transform;
        pfCue.source.cueSheet = cueSheets[(int)SoundType.SFX].name;
        // cue_id indexes the SFX cue list in its stored order; an id outside the list throws
        // IndexOutOfRangeException.
        pfCue.source.cueName = cueSFXInfoList[cue_id].name;
        if (willDestroy) {
            // Passing false leaves the object alive as a child of this manager until something
            // else destroys it.
            Destroy(newSource, 5.0f); // 一応これ書かないと消えてくれないので書いている
        }

        return pfCue.source;
    }

    public CriAtomSource GetCreatedPfCASourceWithParent(Vector3 position, GameObject parent, int cue_id, bool willDestroy = true)
    {
        GameObject newSource = Instantiate(audioSourcePrefab_object, position, Quaternion.identity);
        AudioSourcePrefab pfCue = newSource.GetComponent<AudioSourcePrefab>();
        //新しく生成したオブジェクトを、指定した親の子オブジェクトに設定
        newSource.transform.parent = parent.transform;
        pfCue.source.cueSheet = cueSheets[(int)SoundType.SFX].name;
        pfCue.source.cueName = cueSFXInfoList[cue_id].name;
        if (willDestroy) {
            Destroy(newSource, 5.0f); // 一応これ書かないと消えてくれないので書いている
        }

        return pfCue.source;
    }

    /// <summary>
    /// Returns the whole object and never schedules its destruction, so the caller owns its
    /// lifetime.
    /// </summary>
    public GameObject GetCreatedPf(Vector3 position, GameObject parent, int cue_id)
    {
        GameObject newSource = Instantiate(audioSourcePrefab_object, position, Quaternion.identity);
        AudioSourcePrefab pfCue = newSource.GetComponent<AudioSourcePrefab>();
        //新しく生成したオブジェクトを、指定した親の子オブジェクトに設定
        newSource.transform.parent = parent.transform;
        pfCue.source.cueSheet = cueSheets[(int)SoundType.SFX].name;
        pfCue.source.cueName = cueSFXInfoList[cue_id].name;
        return newSource;
    }

    public string GetCueSheetsName(SoundType soundType)
    {
        return cueSheets[(int)soundType].name;
    }

    /// <summary>
    /// BGM ids index the BGM cue list, and every other type indexes the SFX list.
    /// </summary>
    public string GetCueName(SoundType soundType, int cue_id)
    {
        return soundType == SoundType.BGM ? cueBGMInfoList[cue_id].name : cueSFXInfoList[cue_id].name;
    }
}
