using CriWare;
using UnityChan;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        static MeshRenderer Mesh(string name, string material, Vector3 pos)
        {
            var r = Obj(name, pos: pos).AddComponent<MeshRenderer>();
            r.material = new Material(material);
            return r;
        }

        // ---- the effects test scene ----

        static void Effects()
        {
            Mesh("DissolveCube", "Dissolve", new Vector3(-4, 0, 0)).gameObject.AddComponent<U10PS_DissolveOverTime>();
            Mesh("SnowCube", "Snow", new Vector3(4, 0, 0)).gameObject.AddComponent<U10PS_SnowOverTime>();

            var canvas = UI("Canvas", null);
            var groups = new[] { "Fire", "Smoke", "Sparks" };
            var examples = new Example[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
                var example = Obj(groups[i] + "Example");
                example.SetActive(false);
                examples[i] = new Example { name = groups[i], objects = new[] { example } };
            }
            Add<U10PS_ExampleReview>(Obj("ExampleReview"), "exampleName", Label("ExampleName", canvas, ""), "examples", examples);
            var sky = Mesh("Sky", "Sky", Vector3.zero);
            Add<RotateSkybox>(sky.gameObject, "rotateSpeed", 5f, "sky", sky.material);
            Add<DecalDestroyer>(Obj("Decal"), "lifeTime", 2f);
            Add<TimeScaleZeroEffect>(Obj("TimeScaleZeroEffect"), "destroyTime", 3f);

            var fire = Box<BoxCollider>("Fire", new Vector3(1, 1, 1), pos: new Vector3(0, 0, 10));
            fire.AddComponent<ExtinguishableFire>();
            var hose = Obj("Hose", pos: new Vector3(0, 0, 6));
            hose.AddComponent<ParticleSystem>();
            hose.AddComponent<ParticleCollision>();

            var chan = Obj("UnityChan", pos: new Vector3(0, 0, -5));
            Add<SpringManager>(chan, "springBones", new[] { Obj("Hair_L", chan).AddComponent<SpringBone>(), Obj("Hair_R", chan).AddComponent<SpringBone>() });
            chan.AddComponent<RandomWind>();
            var pose = Obj("PoseModel", pos: new Vector3(0, 0, -8));
            pose.AddComponent<Animator>();
            Add<AnimationPose>(pose, "isPose", true, "time", 0.5f);

            Obj("KeptObject").AddComponent<DontDestroyScript>();
            var sms = Add<SceneManagerScript>(Obj("SceneManager"), "fade", FadePanel("FadePanel", canvas));
            Btn("ReloadButton", canvas, "Reload").onClick.AddListener(() => sms.FadeAndLoad(Index("effects")));
        }

        // ---- the sound test scene ----

        static void Sound()
        {
            var m = Common();
            Add<SoundManager>(Obj("SoundManager"), "atom", Game.Find("CRIWARE").GetComponent<CriAtom>(), "audioSourcePrefab", m.sound.audioSourcePrefab_object);
            var buttonSound = Add<ButtonSound>(Obj("ButtonSound"), "soundManagar", m.sound);
            var music = Obj("MusicSource").AddComponent<CriAtomSource>();
            music.cueSheet = "BGM";
            music.cueName = "0";
            Btn("PlayMusicButton", m.canvas, "Play music").onClick.AddListener(music.Play);
            Btn("PlaySoundButton", m.canvas, "Play sound").onClick.AddListener(() => buttonSound.PlaySound(3));
            Btn("StopButton", m.canvas, "Stop").onClick.AddListener(() => buttonSound.StopSound(music));

            var field = UI("InputField", m.canvas);
            var fieldText = Label("Text", field, "");
            Set(field.AddComponent<InputField>(), "textComponent", fieldText);
            var inputText = Add<InputText>(Obj("InputText"), "text", Label("OutputText", m.canvas, ""));
            Btn("SubmitButton", m.canvas, "Submit").onClick.AddListener(inputText.TextAppare);
        }
    }
}
