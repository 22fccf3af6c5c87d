using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The earlier test scenes, jobs J16 to J22.</summary>
public class TestSceneTests
{
    static float Value(string name, string property) => Game.Find(name).GetComponent<Renderer>().material.GetFloat(property);

    [Fact]
    public void EffectsAnimateStepRemoveThemselvesAndOneKeptObjectSurvivesALoad()
    {
        var game = Run.Start("effects", out var output);
        game.Run("wait 5\n");
        float cutoff = Value("DissolveCube", "_Cutoff"), snow = Value("SnowCube", "_SnowAmount"), sky = Value("Sky", "_Rotation");
        game.Run("key RightArrow down\nwait 1\nkey RightArrow up\nkey C down\nwait 1\nkey C up\nwait 50\nshow ExampleName\nshow FireExample\nshow SmokeExample\nshow Hair_L\n");
        Assert.True(Value("DissolveCube", "_Cutoff") > cutoff && Value("SnowCube", "_SnowAmount") > snow && Value("Sky", "_Rotation") > sky);
        Assert.Contains("text=\"Smoke\"", output.ToString());
        Assert.Contains("[show] FireExample active=False", output.ToString());
        Assert.Contains("[show] SmokeExample active=True", output.ToString());
        Assert.Same(Game.Find("Sky").GetComponent<Renderer>().material, RenderSettings.skybox);
        Assert.Contains("[fire] Fire extinguished", output.ToString());
        Assert.NotEqual(Vector3.zero, Game.Find("Hair_L").GetComponent<UnityChan.SpringBone>().springForce);

        game.Run("click Random Wind\nwait 2\ngui\nshow PoseModel\nwait 50\nshow Decal\nshow TimeScaleZeroEffect\nwait 50\nshow TimeScaleZeroEffect\n");
        Assert.Contains("[gui] [ ] Random Wind", output.ToString());
        Assert.Equal(Vector3.zero, Game.Find("Hair_L").GetComponent<UnityChan.SpringBone>().springForce);
        Assert.Contains("speed=0 time=0.5", output.ToString());
        Assert.Contains("[show] Decal: none", output.ToString());
        Assert.Contains("[show] TimeScaleZeroEffect active=True", output.ToString());
        Assert.Contains("[show] TimeScaleZeroEffect: none", output.ToString());

        var kept = Game.Find("KeptObject");
        game.Run("click ReloadButton\nwait 60\n");
        Assert.Contains("[scene] loading effects", output.ToString());
        Assert.Same(kept, Engine.SceneObjects.Single(g => g.name == "KeptObject"));
    }

    [Fact]
    public void SoundKeysAndButtonsPlayAndStopAndTheFieldIsCopied()
    {
        var output = Run.Scene("sound", "wait 2\nkey Alpha1 down\nwait 1\nkey Alpha1 up\nkey Alpha2 down\nwait 1\nkey Alpha2 up\n" +
            "click PlayMusicButton\nclick PlaySoundButton\nclick StopButton\ntype InputField hello world\nclick SubmitButton\nwait 1\nshow OutputText\nshow InputField/Text\n");
        Assert.Contains("[sound] SFX 0\n[sound] SFX 1\n[sound] BGM 0\n[sound] SFX 3\nストップかかってんで\n[sound] stop BGM 0\n", output);
        Assert.Contains("[show] OutputText active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00) anchored=(0.00, 0.00) text=\"hello world\"", output);
        Assert.Contains("[show] InputField/Text active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00) anchored=(0.00, 0.00) text=\"\"", output);
    }
}
