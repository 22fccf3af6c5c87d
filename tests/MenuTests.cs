/*
 * Drives the title and stage-select scenes with scripted Joy-Con, stick and mouse commands through
 * Run.Scene, then checks the printed log for its [show], [scene], [sound] and [quit] lines. Each
 * script builds one command string in which Run.Press holds a button for one frame, and the waits
 * give a menu time to open or a scene time to load before a show command snapshots an object. The
 * chosen language is read back afterwards from the static PlayerSaveData.isEnglishMode flag that
 * the run sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitlePicksEnglishAndLoadsTheSelectScreen()
    {
        // L right moves the focus to QuitButton and L left moves it back, R right opens the
        // language panel, then L right and R right pick English and start the load of the select
        // scene.
        var output = Run.Scene("title",
            Run.Press("L", "DPAD_RIGHT") + "wait 1\nshow QuitButton\n" + Run.Press("L", "DPAD_LEFT") +
            Run.Press("R", "DPAD_RIGHT") + "wait 15\nshow LanguagePanel\n" +
            Run.Press("L", "DPAD_RIGHT") + Run.Press("R", "DPAD_RIGHT") + "wait 60\nshow Battle/Text\n");
        // The expected text stops partway through the normal color, so only the start of that
        // value is pinned.
        Assert.Contains("[show] QuitButton active=True pos=(0.00, -200.00, 0.00) rot=(0.00, 0.00, 0.00) anchored=(0.00, -200.00) fill=1.00 color=RGBA(1.000, 1.000, 1.000, 1.000) sprite=none normal=RGBA(0.500", output);
        Assert.Contains("[show] LanguagePanel active=True", output);
        Assert.True(PlayerSaveData.isEnglishMode);
        Assert.Contains("[scene] loading select", output);
        // Battle/Text is read in the select scene after the 60-frame wait, so its label reflects
        // the language picked on the title.
        Assert.Contains("text=\"Battle\"", output);
    }

    [Fact]
    public void TitleLanguagePanelClosesAndJapaneseLoadsInJapanese()
    {
        // R down closes the opened panel; after it is reopened, R right with no left or right move
        // confirms the panel's starting choice, which these asserts expect to be Japanese.
        var output = Run.Scene("title", Run.Press("R", "DPAD_RIGHT") + "wait 15\n" + Run.Press("R", "DPAD_DOWN") + "wait 1\nshow LanguagePanel\n" +
            Run.Press("R", "DPAD_RIGHT") + "wait 15\n" + Run.Press("R", "DPAD_RIGHT") + "wait 60\nshow Battle/Text\nshow Title_Japanese\n");
        Assert.Contains("[sound] SFX 2", output);
        Assert.Contains("[show] LanguagePanel active=False", output);
        Assert.False(PlayerSaveData.isEnglishMode);
        // Battle/Text shows the Japanese label where the English test expects "Battle".
        Assert.Contains("text=\"ボス戦\"", output);
        Assert.Contains("[show] Title_Japanese active=True", output);
    }

    [Fact]
    public void TitleQuitsFromTheQuitButton()
    {
        // The same L right that focused QuitButton in the first test, confirmed with R right,
        // quits without loading any scene.
        var output = Run.Scene("title", Run.Press("L", "DPAD_RIGHT") + Run.Press("R", "DPAD_RIGHT") + "wait 5\n");
        Assert.Contains("[quit]", output);
        Assert.DoesNotContain("[scene] loading", output);
    }

    [Fact]
    public void SelectMovesTheCursorExplainsAndShowsTheBestTime()
    {
        // A stick tilt lasts one frame and is then released, and the 10-frame waits let the cursor
        // settle before the snapshots; the first R right opens EnemyCanvas and the second starts
        // the battle load.
        var output = Run.Scene("select",
            "wait 2\nshow BestTime\njc L stick 0 -1\nwait 1\njc L stick 0 0\nwait 10\nshow ExplanationText\nshow Cursor\n" +
            "jc L stick 0 1\nwait 1\njc L stick 0 0\nwait 10\n" + Run.Press("R", "DPAD_RIGHT") + "wait 10\nshow EnemyCanvas\n" +
            Run.Press("R", "DPAD_RIGHT") + "wait 60\n");
        Assert.Contains("text=\"5:00.000\"", output);
        Assert.Contains("text=\"準備中のステージ\"", output);
        Assert.Contains("anchored=(-450.00, 200.00)", output);
        Assert.Contains("[show] EnemyCanvas active=True", output);
        Assert.Contains("[scene] loading battle", output);
    }

    /// <summary>
    /// Tilts the left stick for one frame, recentres it, and leaves 6 frames before the next
    /// command.
    /// </summary>
    static string Move(float x, float y) => $"jc L stick {x} {y}\nwait 1\njc L stick 0 0\nwait 6\n";

    [Fact]
    public void SelectGoesOnAfterAClickOnEmptySpaceAndWithoutJoyCon()
    {
        // The click deselects; the stick moves on from the last selection.
        var output = Run.Scene("select", "wait 2\nmouse 0 down\nwait 1\nmouse 0 up\nwait 2\n" + Move(0, -1) + "show ExplanationText\n");
        // A log with no [exception] line shows that the stick move after the deselecting click did
        // not throw.
        Assert.DoesNotContain("[exception]", output);
        Assert.Contains("text=\"準備中のステージ\"", output);

        // With joycon false the scene runs without a Joy-Con, and a mouse click on Tutorial alone
        // still loads it.
        output = Run.Scene("select", "wait 2\nclick Tutorial\nwait 80\n", joycon: false);
        Assert.DoesNotContain("[exception]", output);
        Assert.Contains("[scene] loading tutorial", output);
    }

    [Fact]
    public void SelectOpensAndClosesTheControlsAndTheEnemyCanvasThenLoadsTheTutorial()
    {
        // Down and right reach an entry whose explanation is checked, two more downs reach the
        // controls entry whose panel R right opens and R down closes, four ups reach the enemy
        // entry, and after that canvas is closed three downs and R right load the tutorial.
        var output = Run.Scene("select", "wait 2\n" + Move(0, -1) + Move(1, 0) + "show ExplanationText\n" + Move(0, -1) + Move(0, -1) +
            Run.Press("R", "DPAD_RIGHT") + "wait 10\nshow OperationPanel\n" + Run.Press("R", "DPAD_DOWN") + "wait 10\nshow OperationPanel\nshow ExplanationText\n" +
            Move(0, 1) + Move(0, 1) + Move(0, 1) + Move(0, 1) + Run.Press("R", "DPAD_RIGHT") + "wait 20\nshow EnemyModel\n" +
            Run.Press("R", "DPAD_DOWN") + "wait 10\nshow EnemyCanvas\nshow EnemyModel\n" + Move(0, -1) + Move(0, -1) + Move(0, -1) +
            Run.Press("R", "DPAD_RIGHT") + "wait 60\n");
        Assert.Contains("anchored=(400.00, -300.00) text=\"準備中のステージ\"", output);
        Assert.Contains("[show] OperationPanel active=True", output);
        Assert.Contains("[show] OperationPanel active=False", output);
        Assert.Contains("text=\"操作方法を見る\"", output);
        // The EnemyModel lines come in log order: the first is taken while the canvas is open, the
        // second after R down closed it.
        var model = output.Split('\n').Where(l => l.StartsWith("[show] EnemyModel")).ToArray();
        Assert.DoesNotContain("rot=(0.00, 180.00, 0.00)", model[0]);
        Assert.Contains("AnimationSpeed=1", model[0]);
        Assert.Contains("rot=(0.00, 180.00, 0.00)", model[1]);
        Assert.Contains("AnimationSpeed=0", model[1]);
        Assert.Contains("[show] EnemyCanvas active=False", output);
        Assert.Contains("[scene] loading tutorial", output);
    }
}
