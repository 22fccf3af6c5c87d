/*
 * Plays CRI Atom cues by spawning a prefab that carries a CriAtomSource. Start loads the cue
 * sheets from the CriAtom and caches the cue lists of the BGM and SFX sheets. CreateAudioSource
 * instantiates the prefab at a position and sets its sheet and cue name. SimplePlay then starts
 * playback on the instance that this call left in audioSourcePf.
 */
using UnityEngine;
using CriWare;

public class SoundManager : MonoBehaviour
{

    public enum SoundType
    {
        BGM,
        SFX
    }
    
    public CriAtom atom ;
    public GameObject audioSourcePrefab;
    private CriAtomCueSheet[] cueSheets;
    private CriAtomEx.CueInfo[] cueBGMInfoList ;
    private CriAtomEx.CueInfo[] cueSFXInfoList ;
    private AudioSourcePrefab audioSourcePf ;

    // Start is called before the first frame update
    void Start()
    {
        if(cueSheets == null )
        {
            cueSheets = atom.cueSheets ;
        }

        if(cueBGMInfoList == null )
        {
            // The enum values double as sheet indexes, so the CriAtom must list the BGM sheet
            // first and the SFX sheet second.
            cueBGMInfoList = cueSheets[(int)SoundType.BGM].acb.GetCueInfoList();
        }

        if(cueSFXInfoList == null )
        {
            cueSFXInfoList = cueSheets[(int)SoundType.SFX].acb.GetCueInfoList();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keys 1 and 2 play SFX cues 0 and 1 at the world origin.
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            SimplePlay(new Vector3(0f,0f,0f),0,SoundType.SFX);
        }

        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            SimplePlay(new Vector3(0f,0f,0f),1,SoundType.SFX);
        }
    }

    public void CreateAudioSource(Vector3 position,int cue_id,SoundType soundType)
    {
        GameObject aSource = Instantiate(audioSourcePrefab,position,Quaternion.identity);

        audioSourcePf = aSource.GetComponent<AudioSourcePrefab>();

        audioSourcePf.source.cueSheet = cueSheets[(int)soundType].name ;

        // cue_id indexes the cue list of the chosen sheet; a value outside it throws.
        audioSourcePf.source.cueName = soundType == SoundType.BGM ? cueBGMInfoList[cue_id].name : cueSFXInfoList[cue_id].name ;

        // Each spawned source is destroyed 5 seconds after creation, whatever the cue length.
        Destroy(aSource, 5f);
    }

    public void SimplePlay(Vector3 position,int cue_id,SoundType soundType)
    {
        CreateAudioSource(position,cue_id,soundType);

        audioSourcePf.source.Play();
    }
}
