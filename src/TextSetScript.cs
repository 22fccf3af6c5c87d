/*
 * At start, sets a button's label to its English text when isEnglishMode is on. When TextSet is
 * called, it sends the matching Japanese or English explanation, along with the button name, to
 * the ExplanationText object.
 */
using UnityEngine;
using UnityEngine.UI;
using SceneSelect;

/// <summary>
/// TextObjに、ExplanationTextに送る文章を渡す
/// </summary>

public class TextSetScript : PlayerSaveData
{
    ExplanationTextScript ets;

    public ButtonName buttonName;

    [SerializeField]
    string explaneJanText;

    [SerializeField]
    string explaneEngText;

    [SerializeField]

    [TextArea(1, 2)]
    string buttonEngText;

    [SerializeField]
    Text textSpt;

    // Start is called before the first frame update
    void Start()
    {
        // TextSet depends on this lookup, so it must not run before Start.
        ets = GameObject.Find("ExplanationText").GetComponent<ExplanationTextScript>();

        if (isEnglishMode)
        {
            textSpt.text = buttonEngText;
        }
    }

    public void TextSet()
    {
        // The language is checked on each call, not cached at start.
        if (isEnglishMode)
        {
            ets.ShowExplanationText(explaneEngText, buttonName);
        }
        else
        {
            ets.ShowExplanationText(explaneJanText, buttonName);
        }

    }
}
