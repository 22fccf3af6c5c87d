using UnityEngine;
using UnityEngine.AI;

namespace Play
{
    public static partial class Scenes
    {
        // ---- the first prototype scene ----

        static void Proto()
        {
            var m = Common();
            Box<BoxCollider>("Ground", new Vector3(40, 1, 40), pos: new Vector3(0, -0.5f, 0), layer: 15);
            var player = Box<BoxCollider>("Player", new Vector3(1, 2, 1), pos: Vector3.zero, tag: "Player", layer: 17);
            player.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            player.AddComponent<Rigidbody>();
            player.AddComponent<Animator>();
            Add<PlayerController_01>(player, "soundManagar", m.sound, "jim", m.input, "maxHp", 1000f);
            player.AddComponent<PlayerAnimationController_01>();

            var enemy = Obj("NavEnemy", pos: new Vector3(0, 0, 60));
            enemy.transform.rotation = Quaternion.LookRotation(Vector3.back);
            enemy.AddComponent<NavMeshAgent>().speed = 5f;
            enemy.AddComponent<Animator>().AddBehaviour("Attack", ScriptableObject.CreateInstance<AttackBehavior>());
            Add<EnemyMainController>(enemy, "target", player.transform);

            var camera = ScreenRootCamera(m, player, Obj("TargetRoot", enemy, new Vector3(0, 10, 60)));
            var screenRoot = camera.screenRoot;

            var hands = new GameObject[2];
            var roots = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                string n = i == 0 ? "L" : "R";
                roots[i] = Obj("ArmRoot_" + n, screenRoot, new Vector3(i == 0 ? -6 : 6, 3, -2)).transform;
                hands[i] = Box<BoxCollider>("HugeHand_" + n, new Vector3(4, 4, 4), pos: roots[i].position, layer: 14);
                hands[i].AddComponent<Rigidbody>().isKinematic = true;
            }
            Add<HandController_01>(Obj("HugeHands"), "jim", m.input, "soundManagar", m.sound, "cameraController", camera,
                "hugeHands", hands, "handPositions", roots, "hitEffPf", Effect("HitEffect"));

            var bag = Box<BoxCollider>("GameBag", new Vector3(400, 2, 400), pos: new Vector3(0, -30, 0));
            Add<GameBagMGR>(bag, "playerObjs", new[] { player });
            var chan = Box<BoxCollider>("UnityChan", new Vector3(1, 2, 1), pos: new Vector3(10, 10, 10));
            chan.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            chan.AddComponent<Rigidbody>();
            Add<BigJumpTest>(Obj("BigJump"), "unityChan", chan);
        }
    }
}
