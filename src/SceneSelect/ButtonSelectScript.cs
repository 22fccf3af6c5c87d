/*
 * Drives a menu screen from a right Joy-Con. Callers pass a ButtonName to JoyconControl, which
 * picks the handlers for that button. Stick tilts move the EventSystem selection along the cached
 * Selectable's navigation links, and D-pad presses invoke that object's Button onClick. Update
 * caches the selection and its Selectable for the handlers to read. An accepted input sets
 * interval, which blocks further input until SelectMethod clears it; each action plays sound index
 * 1 for moves or 0 for presses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SceneSelect
{
    public class ButtonSelectScript : MonoBehaviour
    {
        /// <summary>
        /// Delay in seconds that handlers pass to Invoke before SelectMethod clears interval.
        /// </summary>
        private float seconds = 0.1f;

        [SerializeField] private EventSystem eventSystem;

        [SerializeField] private SceneManagerScript sms;

        private Selectable selectable;

        private GameObject selectObj;

        public JoyconInputManager joycon;

        public SoundManagar_01 soundManagar;

        /// <summary>
        /// Every handler checks this flag first, so a stick held over many frames moves the
        /// selection at most once per delay rather than once per frame.
        /// </summary>
        public bool interval;
        /// <summary>
        /// Set by FadeInputJoyconButton together with interval, with no reset scheduled; within
        /// this class only Start clears either flag after that.
        /// </summary>
        public bool fadeInterval;

        // ButtonNameを受け取って格納するだけ
        private ButtonName recButton;

        // Start is called before the first frame update
        void Start()
        {
            // Invoke runs on scaled time, so at a time scale of 0 SelectMethod would never fire
            // and interval would stay set.
            Time.timeScale = 1f;
            interval = false;
            fadeInterval = false;
        }

        // Update is called once per frame
        void Update()
        {
            // The handlers act on this cached selection, not on the one current when they run.
            // While nothing is selected, the last selection stays.
            if (eventSystem.currentSelectedGameObject != null) selectObj = eventSystem.currentSelectedGameObject;
            if (selectObj == null) return;

            // Refreshed every frame so the stick handlers read navigation from the object cached
            // above.
            selectable = selectObj.GetComponent<Selectable>();
        }

        // ジョイコン処理の連続起因を遅延させる関数
        private void SelectMethod()
        {
            // Invoked by name after the delay to reopen input.
            if (interval)
            {
                interval = false;
            }
        }

        private void InputJoyconStickUpDown()
        {
            // Up is tested before down, so a reading that reports both only moves up.
            if (joycon.InclinationStick(0, JoyconInputManager.StickDirection.Up) && !interval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 1, true).Play();
                EventSystem.current.SetSelectedGameObject(selectable.navigation.selectOnUp.gameObject);
                interval = true;
                Invoke("SelectMethod", seconds);
            }
            else if (joycon.InclinationStick(0, JoyconInputManager.StickDirection.Down) && !interval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 1, true).Play();
                EventSystem.current.SetSelectedGameObject(selectable.navigation.selectOnDown.gameObject);
                interval = true;
                Invoke("SelectMethod", seconds);
            }
        }

        private void InputJoyconStickLeftRight()
        {
            // Right is tested before left, so only one move is made per accepted input.
            if (joycon.InclinationStick(0, JoyconInputManager.StickDirection.Right) && !interval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 1, true).Play();
                EventSystem.current.SetSelectedGameObject(selectable.navigation.selectOnRight.gameObject);
                interval = true;
                Invoke("SelectMethod", seconds);
            }
            else if (joycon.InclinationStick(0, JoyconInputManager.StickDirection.Left) && !interval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 1, true).Play();
                EventSystem.current.SetSelectedGameObject(selectable.navigation.selectOnLeft.gameObject);
                interval = true;
                Invoke("SelectMethod", seconds);
            }
        }

        private void InputJoyconButton()
        {
            if (joycon.m_joyconR.GetButtonDown(Joycon.Button.DPAD_RIGHT) && !interval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 0, true).Play();
                // Clicks the cached object, which is the last non-null selection even if the
                // EventSystem currently has none.
                selectObj.GetComponent<Button>().onClick.Invoke();
                interval = true;
                Invoke("SelectMethod", seconds);
            }
        }

        private void FadeInputJoyconButton()
        {
            // Also requires fadeInterval to be clear and schedules no reset, so this press is
            // accepted once until something else clears the flags.
            if (joycon.m_joyconR.GetButtonDown(Joycon.Button.DPAD_RIGHT) && !interval && !fadeInterval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 0, true).Play();
                selectObj.GetComponent<Button>().onClick.Invoke();
                interval = true;
                fadeInterval = true;
            }
        }

        private void InputJoyconCancelButton()
        {
            // Uses the down D-pad button but clicks the same selected Button as the confirm
            // handlers.
            if (joycon.m_joyconR.GetButtonDown(Joycon.Button.DPAD_DOWN) && !interval)
            {
                soundManagar.GetCreatedPfCASource(Vector3.zero, 0, true).Play();
                selectObj.GetComponent<Button>().onClick.Invoke();
                interval = true;
                Invoke("SelectMethod", seconds);
            }
        }

        // ジョイコン制御を呼び出す関数
        public void JoyconControl(ButtonName buttonName)
        {
            // Without a connected Joy-Con no handler runs and the flags stay as they are.
            if (!joycon.isConected) return;

            recButton = buttonName;

            // Each case sets which inputs a screen accepts; for example Tutorial allows only
            // up/down movement and a single fading confirm, and values not listed are ignored.
            switch (recButton)
            {
                case ButtonName.Battle:
                    InputJoyconButton();
                    InputJoyconStickUpDown();

                    break;

                case ButtonName.Battle2:

                    InputJoyconStickUpDown();
                    InputJoyconStickLeftRight();

                    break;

                case ButtonName.Battle3:

                    InputJoyconStickUpDown();
                    InputJoyconStickLeftRight();

                    break;

                case ButtonName.OperationExplantion:

                    InputJoyconButton();
                    InputJoyconStickUpDown();
                    InputJoyconStickLeftRight();

                    break;

                case ButtonName.Setting:

                    InputJoyconButton();
                    InputJoyconStickUpDown();
                    InputJoyconStickLeftRight();

                    break;

                case ButtonName.Title:

                    FadeInputJoyconButton();
                    InputJoyconStickUpDown();
                    InputJoyconStickLeftRight();

                    break;

                case ButtonName.Tutorial:

                    FadeInputJoyconButton();
                    InputJoyconStickUpDown();

                    break;

                case ButtonName.Fight:

                    FadeInputJoyconButton();

                    // Hides the enemy canvas without setting interval, so holding across frames is
                    // guarded only by GetButtonDown.
                    if (joycon.m_joyconR.GetButtonDown(Joycon.Button.DPAD_DOWN) && !interval)
                    {
                        sms.ShowEnemyCanvas(false);

                        soundManagar.GetCreatedPfCASource(Vector3.zero, 0, true).Play();
                    }

                    break;

                case ButtonName.OperationClose:

                    InputJoyconCancelButton();

                    break;

                case ButtonName.Slider:

                    InputJoyconStickUpDown();

                    break;

                default:

                    break;
            }
        }
    }
}
