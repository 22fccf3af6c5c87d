using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public SoundManagar_01 soundManagar;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlaySound(int cue_id)
    {
        soundManagar.GetCreatedPfCASource(new Vector3(0, 0, 0),cue_id, true).Play();
    }

    public void StopSound(CriWare.CriAtomSource source)
    {
        Debug.Log("ストップかかってんで");
        source.Stop();
    }
}
