/*
 * Builds the pointer prototype, which is aimed either with on-screen pointers or with the camera,
 * as mode chooses. The enemy gets its own palette whose entries are idle only, alongside a shell
 * object and a coloured target to hit. Both hands get a normal and an ADS position under the
 * screen root, and each side's pointer, hidden at first, is stored in a two-slot array, left
 * first. That array, the reticle and the movement and gyro tuning all go to GameSetter at the end.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        // ---- the pointer prototype scene, aimed with the pointers or with the camera (Gyro) ----

        static void Pointer(GameSetter.ControlMode mode)
        {
            var m = Common();
            var player = Obj("HHH_Player02", tag: "Player", layer: 17);
            player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
            var pc = Add<PlayerController>(player, "pdb", playerDatabase, "soundManagar", m.sound, "jim", m.input);

            // The enemy stands still: its own palette only idles.
            var idle = ScriptableObject.CreateInstance<EnemyAIPalette_01>();
            // There is one behaviour with a single distance of 1000. Both of its palettes hold
            // Idle with a weight of 100, so whichever entry is picked, the enemy idles.
            idle.behaviours.Add(new EnemyAIPalette_01.DistPalette { dists = { 1000f }, aIPalettes = { Palette((EnemyController.State.Idle, 100)), Palette((EnemyController.State.Idle, 100)) } });
            var enemy = Box<BoxCollider>("Enemy", new Vector3(20, 30, 10), pos: new Vector3(0, 0, 60), tag: "Enemy", layer: 16);
            enemy.GetComponent<BoxCollider>().center = new Vector3(0, 15, 0);
            // The enemy is placed and turned as in the battle: at z 60, facing -z.
            enemy.transform.rotation = Quaternion.LookRotation(Vector3.back);
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            Add<EnemyController>(enemy, "paramDatabase", enemyDatabase, "rootTfGO", Obj("Root", enemy, enemy.transform.position), "centerObj", Obj("StageCenter"),
                "jim", m.input, "soundManager", m.sound, "AIPalette", idle, "behaviourNums", new[] { 0 }, "text", Label("EnemyDist", m.canvas, ""),
                "exploPf", Effect("Explosion", 3f), "stampEffectPf", Effect("Stamp", 3f), "maxHp", enemyDatabase.maxHp);

            // The shell sits at x -15 and the target at x 15, both 4 up and at z 30. The target
            // gets green and red materials.
            var shell = Box<BoxCollider>("EnemyShell", new Vector3(3, 3, 3), pos: new Vector3(-15, 4, 30), tag: "EnemyShell");
            shell.AddComponent<Rigidbody>().useGravity = false;
            shell.AddComponent<EnemyShell>();
            var target = Box<BoxCollider>("TargetEnemy", new Vector3(3, 3, 3), pos: new Vector3(15, 4, 30));
            target.AddComponent<MeshRenderer>();
            Add<TargetEnemyController>(target, "Green", new Material("Green") { color = Color.green }, "Red", new Material("Red") { color = Color.red });

            var screenRoot = Obj("ScreenRoot");
            var cam = Obj("Main Camera", screenRoot, new Vector3(0, 4, -10), "MainCamera");
            cam.AddComponent<Camera>();
            var normal = Obj("NormalCamera").AddComponent<CinemachineVirtualCamera>();
            var ads = Obj("ADSCamera").AddComponent<CinemachineVirtualCamera>();
            // The camera controller switches between a normal and an ADS virtual camera, and the
            // screen root looks at the enemy.
            Add<CameraController>(cam, "normalCamera", normal, "ADSCamera", ads, "ScreenRoot", screenRoot, "player", player);
            Add<ScreenRoot>(screenRoot, "lookAtPos", enemy.transform, "player", player);

            // The pointers on a screen-space canvas: its centre is the screen's.
            var pointerCanvas = UI("PointerCanvas", null, 960, 540);
            var pointers = new GameObject[2];
            var aura = Effect("HandAura", 10f);
            // Left comes first, so pointers[0] is the left pointer and pointers[1] the right.
            foreach (var left in new[] { true, false })
            {
                string n = left ? "L" : "R";
                var pointer = UI("Pointer_" + n, pointerCanvas);
                pointer.AddComponent<Image>();
                Add<PointerController>(pointer, "isLeft", left, "player", player, "cube", Obj("PunchCube_" + n));
                // Both pointers start hidden.
                pointer.SetActive(false);
                pointers[left ? 0 : 1] = pointer;

                var normalPos = Obj("HandPos_" + n, screenRoot, new Vector3(left ? -3 : 3, 2, -2));
                // The ADS hand positions sit nearer the middle, higher and further back: x ±1.5, y
                // 3, z -4, against x ±3, y 2, z -2 for the normal ones.
                var adsPos = Obj("HandPosADS_" + n, screenRoot, new Vector3(left ? -1.5f : 1.5f, 3, -4));
                var hand = Box<BoxCollider>("Hand_" + n, new Vector3(2, 2, 2), pos: normalPos.transform.position, tag: "Hand", layer: 14);
                hand.AddComponent<Rigidbody>().useGravity = false;
                Add<HandController>(hand, "isLeft", left, "soundManagar", m.sound, "player", player, "target", enemy,
                    "handPos_Normal", normalPos, "handPos_ADS", adsPos, "hitEffPf", Effect("HitEffect"));
                var model = Obj("HandModel", hand, hand.transform.position);
                model.AddComponent<Animator>();
                // One aura prefab with a life of 10 is shared by both hand models.
                Add<HandAnimationController>(model, "HandAuraPf", aura, "HandAura_Pos", Obj("AuraPos", model, hand.transform.position));
            }
            // Pointer mode and Gyro mode each get their own stabilization (0.02 for both) and gyro
            // speed (50 against 2), along with the punch timing and the movement values.
            Add<GameSetter>(Obj("GameSetter"), "controlMode", mode, "twoPointer", true,
                "Pointer_Left", pointers[0], "Pointer_Right", pointers[1], "ReticleImg", UI("Reticle", m.canvas),
                "imageStabilization_Pointer", 0.02f, "gyroSpeed_Pointer", 50f, "imageStabilization_Gyro", 0.02f, "gyroSpeed_Gyro", 2f, "rotSpeed", 2f,
                "punchSpeed", 30f, "punchTime", 2f, "returnTime", 1f, "runSpeed", 12f, "walkSpeed", 3f, "jumpPower", 12f);
        }
    }
}
