using System.Linq;
using SceneSelect;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        // ---- build index 2: the stage select ----

        static void Select()
        {
            var m = Common();
            var explanation = UI("ExplanationText", m.canvas, 400, -300);
            explanation.AddComponent<Text>();
            explanation.AddComponent<ExplanationTextScript>();

            string[] japanese = { "ボスと戦う", "準備中のステージ", "準備中のステージ", "操作を練習する", "操作方法を見る", "設定を変える", "タイトルに戻る" };
            string[] english = { "Fight the boss", "Stage in preparation", "Stage in preparation", "Practise the controls", "See the controls", "Change the settings", "Back to the title" };
            var names = new[] { ButtonName.Battle, ButtonName.Battle2, ButtonName.Battle3, ButtonName.Tutorial, ButtonName.OperationExplantion, ButtonName.Setting, ButtonName.Title };
            string[] labels = { "ボス戦", "ステージ2", "ステージ3", "チュートリアル", "操作説明", "設定", "タイトル" };
            string[] englishLabels = { "Battle", "Stage 2", "Stage 3", "Tutorial", "Controls", "Settings", "Title" };
            var buttons = names.Select((n, i) => MenuButton(n, m.canvas, -400, 300 - 100 * i, japanese[i], english[i], labels[i], englishLabels[i])).ToArray();
            var highlights = names.Select((n, i) => UI("Highlight_" + n, m.canvas, -450, 300 - 100 * i)).ToArray();

            // Up and down walk the list; left and right walk the bottom row and the two stages in preparation.
            for (int i = 0; i < buttons.Length; i++)
            {
                var nav = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = buttons[(i + buttons.Length - 1) % buttons.Length],
                    selectOnDown = buttons[(i + 1) % buttons.Length],
                    selectOnLeft = buttons[i], selectOnRight = buttons[i],
                };
                if (i == 1 || i == 2) nav.selectOnLeft = nav.selectOnRight = buttons[3 - i];
                if (i >= 4) { nav.selectOnLeft = buttons[i == 4 ? 6 : i - 1]; nav.selectOnRight = buttons[i == 6 ? 4 : i + 1]; }
                buttons[i].navigation = nav;
            }

            var cursor = UI("Cursor", m.canvas, -450, 300);
            cursor.AddComponent<Image>();
            var chl = Add<CursorHighLight>(Obj("CursorHighLight"), "cursor", cursor, "highlightPositions", highlights);

            var titleJapanese = Label("Title_Japanese", m.canvas, "ステージセレクト", 0, 450).gameObject;
            var titleEnglish = Label("Title_English", m.canvas, "STAGE SELECT", 0, 450).gameObject;
            titleJapanese.SetActive(false);
            titleEnglish.SetActive(false);
            Add<SwitchLanguageText>(Obj("SwitchLanguageText"), "japaneseObj", new[] { titleJapanese }, "englishObj", new[] { titleEnglish });

            Add<BestTimePreview>(Obj("BestTimePreview"), "timeCount", Label("BestTime", m.canvas, "", 400, 0), "timeRecord", timeRecord);

            // The enemy canvas: the boss model turning, and the Fight button.
            var enemyCanvas = UI("EnemyCanvas", m.canvas);
            var model = Obj("EnemyModel", enemyCanvas);
            model.transform.rotation = Quaternion.LookRotation(Vector3.back);
            var enemyModel = Add<SelectEnemyModelControllerScript>(model, "angleSpd", 1f, "anim", model.AddComponent<Animator>());
            var fight = MenuButton(ButtonName.Fight, enemyCanvas, 0, -300, "", "", "たたかう", "Fight");
            fight.onClick.AddListener(() => m.scene.FadeAndLoad(3));
            enemyCanvas.SetActive(false);
            Set(m.scene, "enemyCanvas", enemyCanvas, "enemyModel", enemyModel, "fightButton", fight.gameObject, "battleButton", buttons[0].gameObject);

            // The controls panel and its close button.
            var panel = UI("OperationPanel", m.canvas);
            Label("OperationImage", panel, "L stick: move / shake: punch / ZL ZR + shake: grab and throw");
            var close = MenuButton(ButtonName.OperationClose, panel, 0, -400, "", "", "とじる", "Close");
            panel.SetActive(false);

            var eventSystem = Obj("EventSystemObj");
            var es = eventSystem.AddComponent<EventSystem>();
            es.firstSelectedGameObject = buttons[0].gameObject;
            Add<ButtonSelectScript>(eventSystem, "eventSystem", es, "sms", m.scene, "joycon", m.input, "soundManagar", m.sound);
            Add<JoyConReceiveScript>(Obj("JoyConReceiver"), "eventSystem", es, "chl", chl);

            buttons[0].onClick.AddListener(() => m.scene.ShowEnemyCanvas(true));
            buttons[3].onClick.AddListener(() => m.scene.FadeAndLoad(4));
            buttons[4].onClick.AddListener(() => { panel.SetActive(true); es.SetSelectedGameObject(close.gameObject); });
            close.onClick.AddListener(() => { panel.SetActive(false); es.SetSelectedGameObject(buttons[4].gameObject); });
            buttons[6].onClick.AddListener(() => m.scene.FadeAndLoad(1));
        }

        /// <summary>A select-screen button: its TextSetScript, and an EventTrigger whose Select entry calls TextSet.</summary>
        static Button MenuButton(ButtonName name, GameObject parent, float x, float y, string japanese, string english, string label, string englishLabel)
        {
            var b = Btn(name.ToString(), parent, label, x, y);
            var tss = Add<TextSetScript>(b.gameObject, "buttonName", name, "explaneJanText", japanese, "explaneEngText", english,
                "buttonEngText", englishLabel, "textSpt", b.transform.Find("Text").GetComponent<Text>());
            if (japanese.Length == 0) return b;
            var trigger = b.gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.Select };
            entry.callback.AddListener(_ => tss.TextSet());
            trigger.triggers.Add(entry);
            return b;
        }
    }
}
