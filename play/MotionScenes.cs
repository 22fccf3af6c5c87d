/*
 * Builds the Joy-Con test scene and the motion test scene. Each starts with Kept, which gives it a
 * JoyconManager marked with DontDestroyScript. The motion scene places three movers side by side
 * with VirtualCameras and Character, plus a gyro hand, and each mover gets its own follow and ADS
 * camera pair.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The JoyconManager, kept across scene loads by DontDestroyScript.</summary>
        static void Kept()
        {
            var jm = Obj("JoyconManager");
            jm.AddComponent<JoyconManager>();
            jm.AddComponent<DontDestroyScript>();
        }

        // ---- the Joy-Con test scene ----

        static void JoyconScene()
        {
            Kept();
            Add<JoyConTest>(Obj("JoyconPivot"), "joyconType", LorR.Right);
            Obj("JoyConParameter").AddComponent<JoyConParameter>();
            var canvas = UI("Canvas", null);
            // The button is tagged "Button", given a 160 by 60 2D box collider, and placed at
            // (300, 100).
            var button = Btn("TestButton", canvas, "Start", 300, 100);
            button.tag = "Button";
            button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(160, 60);
            button.transform.position = new Vector3(300, 100, 0);
            var pointer = UI("Pointer", canvas);
            pointer.AddComponent<Image>();
            var control = Add<JoyconControl>(pointer, "text", Label("CountText", canvas, "count: 0", 0, 400), "button", button);
            // Clicking the button calls the control's ButtonPressed, which owns the count label.
            button.onClick.AddListener(control.ButtonPressed);
        }

        static (CinemachineVirtualCamera, CinemachineVirtualCamera) VirtualCameras(string owner)
        {
            var follow = Obj(owner + "FollowCamera").AddComponent<CinemachineVirtualCamera>();
            var ads = Obj(owner + "ADSCamera").AddComponent<CinemachineVirtualCamera>();
            // The ADS camera of each pair starts disabled, so the follow camera is the live one.
            ads.enabled = false;
            return (follow, ads);
        }

        static GameObject Character(string name, Vector3 pos)
        {
            var go = Obj(name, pos: pos);
            // A centre at y 1 sets the default 2-high capsule on the ground.
            go.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
            return go;
        }

        // ---- the motion test scene ----

        static void Motion()
        {
            Kept();
            Obj("Main Camera", pos: new Vector3(0, 5, -15), tag: "MainCamera").AddComponent<Camera>();
            var adsCam = Obj("ADS Camera", pos: new Vector3(0, 2, -5));
            adsCam.AddComponent<Camera>();
            adsCam.AddComponent<ADSCamera>();

            var (follow, ads) = VirtualCameras("Gyro");
            // The movers stand at x -20, 0 and 20, each with the camera pair named for it.
            Add<GyroMove>(Character("GyroWalker", new Vector3(-20, 0, 0)), "followCamera", follow, "adsCamera", ads);
            (follow, ads) = VirtualCameras("Orbit");
            Add<CircleOrbitMove>(Character("OrbitMover", new Vector3(0, 0, 0)), "followCamera", follow, "adsCamera", ads);
            (follow, ads) = VirtualCameras("Player");
            var player = Character("OrbitPlayer", new Vector3(20, 0, 0));
            Add<PlayerController_CircleOrbit>(player, "followCamera", follow, "adsCamera", ads,
                "unityChan", Obj("UnityChanModel", player, player.transform.position), "playerLookAtPos", Obj("LookAtPoint", pos: new Vector3(20, 0, 20)));

            var home = Obj("HandHome", pos: new Vector3(40, 2, 0));
            // The gyro hand starts at its home point, and its rigidbody ignores gravity.
            var hand = Obj("GyroHand", pos: home.transform.position);
            hand.AddComponent<Rigidbody>().useGravity = false;
            Add<HandController_Gyro>(hand, "handPos", home);
        }
    }
}
