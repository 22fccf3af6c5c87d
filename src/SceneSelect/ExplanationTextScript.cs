/*
 * Writes an explanation string into the Text component on the same GameObject, but only for the
 * ButtonName values listed in the switch. Start must run first, because it caches that component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SceneSelect
{
    public class ExplanationTextScript : MonoBehaviour
    {
        // 説明文
        private string explanationText;

        // ボタンの定数
        private ButtonName button;

        // ギミックの入ったテキスト
        private Text textCmp;

        private void Start()
        {
            textCmp = this.gameObject.GetComponent<Text>();
        }

        public void ShowExplanationText(string text, ButtonName buttonName)
        {
            explanationText = text;
            button = buttonName;

            // Every listed case writes the same text. Unlisted values still store the string and
            // button but leave the display unchanged.
            switch (button)
            {
                case ButtonName.Battle:
                    textCmp.text = explanationText;

                    break;

                case ButtonName.Battle2:
                    textCmp.text = explanationText;

                    break;

                case ButtonName.Battle3:
                    textCmp.text = explanationText;

                    break;

                case ButtonName.Tutorial:
                    textCmp.text = explanationText;

                    break;

                case ButtonName.OperationExplantion:
                    textCmp.text = explanationText;

                    break;

                case ButtonName.Setting:
                    textCmp.text = explanationText;

                    break;

                case ButtonName.Title:
                    textCmp.text = explanationText;

                    break;

                default:

                    break;
            }
        }
    }
}
