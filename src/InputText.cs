using UnityEngine;
using UnityEngine.UI;

public class InputText : MonoBehaviour
{
    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TextAppare()
    {
        Text originalText = GameObject.Find("InputField/Text").GetComponent<Text>();
        text.text = originalText.text;

        GameObject.Find("InputField").GetComponent<InputField>().text = "";
    }
}
