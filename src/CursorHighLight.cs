/*
 * Moves a UI cursor onto one of several marker positions, chosen by which scene-select button is
 * highlighted. Start caches each marker's anchored position once, and HighLighted copies the
 * cached position for the given button into the cursor's RectTransform.
 */
using UnityEngine;

public class CursorHighLight : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        cursorRectTransform = cursor.GetComponent<RectTransform>();

        // Positions are cached here only, so markers moved after Start are not followed.
        cursorHighlightVec = new Vector2[highlightPositions.Length];

        for(int i = 0 ; i < highlightPositions.Length ; i++)
        {
            cursorHighlightVec[i] = highlightPositions[i].GetComponent<RectTransform>().anchoredPosition;
        }
    }

    /// <summary>
    /// The button-to-slot mapping is fixed: Battle 0, Battle2 1, Battle3 2, Tutorial 3,
    /// OperationExplantion 4, Setting 5, Title 6. highlightPositions therefore needs at least seven
    /// entries in that order, and any other button value leaves the cursor where it is.
    /// </summary>
    public void HighLighted(SceneSelect.ButtonName buttonName)
    {
        switch (buttonName)
        {
            case SceneSelect.ButtonName.Battle:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[0];
                break;

            case SceneSelect.ButtonName.Battle2:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[1];
                break;

            case SceneSelect.ButtonName.Battle3:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[2];
                break;
            case SceneSelect.ButtonName.Tutorial:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[3];
                break;

            case SceneSelect.ButtonName.OperationExplantion:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[4];
                break;

            case SceneSelect.ButtonName.Setting:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[5];
                break;

            case SceneSelect.ButtonName.Title:
                cursorRectTransform.anchoredPosition = cursorHighlightVec[6];
                break;
                


                
        }
    }

    [SerializeField]
    private GameObject cursor;
    private RectTransform cursorRectTransform;
    [SerializeField]
    private GameObject[] highlightPositions;
    private Vector2[] cursorHighlightVec;
    
}
