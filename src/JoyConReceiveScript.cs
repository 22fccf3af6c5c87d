/*
 * Each frame, forwards the button name of the currently or last selected UI object to a
 * ButtonSelectScript and a CursorHighLight. This bridges EventSystem selection to Joy-Con
 * handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SceneSelect;

/// <summary>
/// JoyCon<space/>とState<space/>ButtonSelectScript<space/>の伝達役
/// </summary>


public class JoyConReceiveScript : MonoBehaviour
{
    [SerializeField]
    EventSystem eventSystem;
    GameObject selectObj;
    ButtonSelectScript bss;
    TextSetScript tss;
    [SerializeField]
    CursorHighLight chl;
    ButtonName recButton;

    // Start is called before the first frame update
    void Start()
    {
        bss = GameObject.Find("EventSystemObj").GetComponent<ButtonSelectScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // 何も選択されていない時は、最後に選択されていたものを使う
        if (eventSystem.currentSelectedGameObject != null) selectObj = eventSystem.currentSelectedGameObject;
        // Nothing is forwarded until something has been selected at least once.
        if (selectObj == null) return;
        // Every selectable object must carry a TextSetScript; its buttonName is what both
        // receivers act on.
        tss = selectObj.GetComponent<TextSetScript>();
        recButton = tss.buttonName;
        bss.JoyconControl(recButton);
        chl.HighLighted(recButton);
    }
}
