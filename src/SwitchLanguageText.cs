using UnityEngine;

public class SwitchLanguageText : MonoBehaviour
{
    public GameObject[] japaneseObj;
    public GameObject[] englishObj;

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerSaveData.isEnglishMode == true)
        {
            for(int i = 0; i < englishObj.Length; i++)
            {
                englishObj[i].SetActive(true);
            }
        }
        else
        {
            for(int i = 0; i < japaneseObj.Length; i++)
            {
                japaneseObj[i].SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
