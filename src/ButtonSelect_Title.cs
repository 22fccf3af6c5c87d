/*
 * Handles Joy-Con navigation on the title screen across two menus: a main pair of buttons and a
 * language panel. Each frame, Update first recolours the main buttons from selectButton, then does
 * nothing more until the input manager reports a connection. In the main menu, left/right input
 * moves the selection; a DPAD_RIGHT press on Joy-Con 1 at index 0 opens the language panel, and a
 * right Joy-Con press at index 1 quits through the scene manager. In language mode, choices are
 * blocked for 0.2 seconds after opening, and a DPAD_DOWN press closes the panel. Picking a
 * language stores it through PlayerSaveData and invokes that button's onClick.
 */
using UnityEngine;
using UnityEngine.UI;
using SceneSelect;

public class ButtonSelect_Title : MonoBehaviour
{
    /// <summary>
    /// When true, Update skips the main menu and runs the language-panel branch.
    /// </summary>
    bool isSelectLanguageMode;

    public GameObject selectLaunguagePanel;

    public SoundManagar_01 soundManager;

    public JoyconInputManager jcInputMGR;

    public Button[] buttons;
    public Button[] buttons_language;

    [SerializeField]
    int selectButton;
    [SerializeField]
    int selectButton_language;

    public Color nonSelectColor = Color.white;
    public Color selectColor = Color.gray;

    [SerializeField]
    public SceneManagerScript sceneManager;

    /// <summary>
    /// isInterval blocks reopening the panel until it is closed again; isInterval_select allows one
    /// language pick per opening.
    /// </summary>
    bool isInterval;
    bool isInterval_select;

    /// <summary>
    /// Seconds since the language panel was opened or closed, used for the 0.2 second input
    /// lockout.
    /// </summary>
    float count;

    // Start is called before the first frame update
    void Start()
    {
        sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManagerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only indices 0 and 1 are recoloured; any further buttons in the array keep their
        // colours.
        for (int i = 0; i < buttons.Length; i++) 
        {
            ColorBlock cb = buttons[i].colors;

            // Button 0 shows the highlight through selectedColor, while button 1 uses normalColor.
            if (i == 0) { cb.selectedColor = ((selectButton == i) ? selectColor : nonSelectColor); }
            if (i == 1) { cb.normalColor = ((selectButton == i) ? selectColor : nonSelectColor); }
            buttons[i].colors = cb;


        }

        // Recolouring runs even without a controller; all input handling below waits for a
        // connection.
        if (!jcInputMGR.isConected) { return; }

        if (!isSelectLanguageMode)
        {
            switch (selectButton)
            {
                case 0:
                    if (jcInputMGR.m_joyconL.GetButtonDown(Joycon.Button.DPAD_RIGHT) ||
                        jcInputMGR.InclinationStick(0, JoyconInputManager.StickDirection.Right))
                    {
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 1, true).Play();
                        selectButton = 1;
                    }


                    // The early return after opening keeps the language branch from also running
                    // in this frame.
                    if (jcInputMGR.ButtonPressed(1, Joycon.Button.DPAD_RIGHT, JoyconInputManager.Type.Down) && !isInterval)
                    {
                        Debug.Log("????????");
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 0, true).Play();
                        isInterval = true;
                        // Clearing isInterval_select lets exactly one language be picked during
                        // this opening of the panel.
                        isInterval_select = false;
                        isSelectLanguageMode = true;
                        selectLaunguagePanel.SetActive(true);

                        count = 0;

                        return;
                    }




                    break;

                case 1:

                    if (jcInputMGR.m_joyconL.GetButtonDown(Joycon.Button.DPAD_LEFT) ||
                        jcInputMGR.InclinationStick(0, JoyconInputManager.StickDirection.Left))
                    {
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 1, true).Play();
                        selectButton = 0;
                    }

                    if (jcInputMGR.m_joyconR.GetButtonDown(Joycon.Button.DPAD_RIGHT))
                    {
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 0, true).Play();
                        sceneManager.QuitGame();
                        return;
                    }
                    break;
                default:
                    break;
            }
        }




        else
        {
            // count grows only while the panel is open; it starts from 0 because opening resets
            // it.
            count += Time.deltaTime;

            // The close press is checked before the lockout, so it works immediately. Because
            // count is reset to 0 here, the 0.2 second check below returns in the same frame, and
            // no language pick can follow the close.
            if (jcInputMGR.ButtonPressed(1, Joycon.Button.DPAD_DOWN, JoyconInputManager.Type.Down))
            {
                soundManager.GetCreatedPfCASource(transform.position, 2, true).Play();
                selectLaunguagePanel.SetActive(false);
                isInterval = false;
                isSelectLanguageMode = false;

                count = 0;
            }


            for (int i = 0; i < buttons_language.Length; i++)
            {
                ColorBlock cb = buttons_language[i].colors;

                // Both language buttons show selection through normalColor.
                if (i == 0) { cb.normalColor = ((selectButton_language == 0) ? selectColor : nonSelectColor); }
                if (i == 1) { cb.normalColor = ((selectButton_language == 1) ? selectColor : nonSelectColor); }
                buttons_language[i].colors = cb;


            }

            // For example, 0.1 s after opening only closing and recolouring run; from 0.2 s on,
            // moving and picking are processed.
            if (count < 0.2f) { return; }

            switch (selectButton_language)
            {
                case 0:

                    if (jcInputMGR.m_joyconL.GetButtonDown(Joycon.Button.DPAD_RIGHT) ||
                        jcInputMGR.InclinationStick(0, JoyconInputManager.StickDirection.Right))
                    {
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 1, true).Play();
                        selectButton_language = 1;
                    }

                    if (jcInputMGR.ButtonPressed(1, Joycon.Button.DPAD_RIGHT, JoyconInputManager.Type.Down) && !isInterval_select)
                    {
                        // Only the first pick per opening takes effect; index 0 stores false and
                        // index 1 stores true as the language mode.
                        isInterval_select = true;
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 0, true).Play();
                        PlayerSaveData.SetIsLanguageMode(false);
                        buttons_language[0].onClick.Invoke();
                    }



                    break;

                case 1:
                    if (jcInputMGR.m_joyconL.GetButtonDown(Joycon.Button.DPAD_LEFT)||
                        jcInputMGR.InclinationStick(0, JoyconInputManager.StickDirection.Left))
                    {
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 1, true).Play();
                        selectButton_language = 0;
                    }


                    if (jcInputMGR.m_joyconR.GetButtonDown(Joycon.Button.DPAD_RIGHT)&&!isInterval_select)
                    {
                        isInterval_select = true;
                        soundManager.GetCreatedPfCASource(new Vector3(0, 0, 0), 0, true).Play();
                        PlayerSaveData.SetIsLanguageMode(true);
                        buttons_language[1].onClick.Invoke();
                    }
                    break;
            }
        }


    }
}
