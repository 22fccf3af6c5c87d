/*
 * Builds the battle scene in code. Player makes the ground, the player, the screen-root camera and
 * both hands, and returns them in a Fighters bundle that Battle then links to the enemy. Battle
 * creates the EventMGR first, because the player takes it. It then builds the enemy with its
 * attack colliders, its pillar and rock prefabs and its weak-point cover, followed by the HP bars
 * and end screens, the punch-rush stage with its timeline signals, and the pre-battle movie. Last,
 * it passes all of these to the EventMGR and links its events. The movie's end then starts the
 * game, and the punch-rush event starts the rush.
 */
using System.Collections.Generic;
using Cinemachine;
using CriWare;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>What the battle and the tutorial share: the player, the hands, the camera and its screen root.</summary>
        public class Fighters
        {
            public PlayerController player;
            public HandController_02[] hands;
            public CameraController_01 camera;
            /// <summary>
            /// The reticle's object, kept here so Battle can pass it to the rush animation and the
            /// EventMGR; Player hides it as soon as it is made.
            /// </summary>
            public GameObject reticle;
        }

        /// <summary>A placeholder effect that removes itself, as the effect prefabs do.</summary>
        static GameObject Effect(string name, float life = 2f)
        {
            // The placeholder gets a TimeScaleZeroEffect whose destroyTime is the given life, 2 by
            // default; the auras pass 10 so they last, and short bursts pass 1 or 3.
            var pf = GameObject.Prefab(name);
            Add<TimeScaleZeroEffect>(pf, "destroyTime", life);
            return pf;
        }

        /// <summary>The screen root with the main camera, its CameraController_01 and the reticle it draws.</summary>
        static CameraController_01 ScreenRootCamera(Managers m, GameObject player, GameObject target)
        {
            var screenRoot = Obj("ScreenRoot");
            var cam = Obj("Main Camera", screenRoot, new Vector3(0, 4, -10), "MainCamera");
            cam.AddComponent<Camera>();
            // The reticle image is made on the canvas from the managers. Its two placeholder
            // sprites go in as an array, can-punch first and cannot-punch second, together with
            // the input manager and the player and target objects.
            return Add<CameraController_01>(cam, "cpdb", controlDatabase, "punchLimitPoint", Obj("PunchLimitPoint", cam, new Vector3(0, 4, 90)),
                "jim", m.input, "screenRoot", screenRoot, "player", player, "targetRoot", target, "reticle", UI("Reticle", m.canvas).AddComponent<Image>(),
                "reticleSprites", new[] { Sprite.Placeholder("ReticleCanPunch"), Sprite.Placeholder("ReticleCannotPunch") });
        }

        /// <summary>
        /// The caller must create target and eventMGR first: the camera is given target as its
        /// targetRoot, and the PlayerController is given eventMGR.
        /// </summary>
        static Fighters Player(Managers m, GameObject target, EventMGR eventMGR)
        {
            var f = new Fighters();
            // A 400 by 400 slab with a height of 1, placed at y -0.5, so its top face lies at y 0,
            // where the player stands.
            Box<BoxCollider>("Ground", new Vector3(400, 1, 400), pos: new Vector3(0, -0.5f, 0), layer: 15);
            Add<GameSetter>(Obj("GameSetter"), "controlMode", GameSetter.ControlMode.Gyro, "runSpeed", 12f, "walkSpeed", 3f, "jumpPower", 20f);

            var player = Obj("HHH_Player02", tag: "Player", layer: 17);
            var cc = player.AddComponent<CharacterController>();
            // A CharacterController's default height is 2, so a centre at y 1 puts the capsule's
            // bottom at the object's origin on the ground.
            cc.center = new Vector3(0, 1, 0);
            Obj("Body", player, new Vector3(0, 1, 0)).AddComponent<SkinnedMeshRenderer>();
            player.AddComponent<Animator>();
            f.player = Add<PlayerController>(player, "pdb", playerDatabase, "soundManagar", m.sound, "jim", m.input, "eventMGR", eventMGR);
            player.AddComponent<PlayerAnimationController>();
            // Two foot triggers, at x -0.2 and x 0.2, each with a step-sound component marked as
            // the player's.
            foreach (var side in new[] { -0.2f, 0.2f })
            {
                var foot = Box<SphereCollider>("Foot", new Vector3(0.2f, 0.2f, 0.2f), player, new Vector3(side, 0.1f, 0), trigger: true);
                Add<StepSoundTrriger>(foot, "isPlayer", true, "soundManagar", m.sound);
            }

            // The camera is built only after the player exists, because its controller takes the
            // player object.
            f.camera = ScreenRootCamera(m, player, target);
            var screenRoot = f.camera.screenRoot;
            f.reticle = f.camera.reticle.gameObject;
            f.reticle.SetActive(false);

            // One aura prefab with a life of 10 is shared by both hands.
            var aura = Effect("HandAura", 10f);
            var hands = new List<HandController_02>();
            // Side 0 is the left hand and side 1 the right. Side picks the name suffix, the
            // anchor's x of -3 or 3, and the registered Punch and GripPunch buttons.
            foreach (var side in new[] { 0, 1 })
            {
                string n = side == 0 ? "L" : "R";
                var anchor = Obj("HandPos_" + n, screenRoot, new Vector3(side == 0 ? -3 : 3, 2, -2));
                // The anchor hangs under the screen root. The hand itself is a separate object
                // that starts at the anchor's world position, and the anchor is passed as
                // handTf_usual.
                var hand = Box<BoxCollider>("Hand_" + n, new Vector3(2, 2, 2), pos: anchor.transform.position, tag: "Hand", layer: 14);
                var rb = hand.AddComponent<Rigidbody>();
                // Kinematic and gravity-free, so only the hand's scripts move it, not the physics
                // engine.
                rb.isKinematic = true;
                rb.useGravity = false;
                var grab = hand.AddComponent<BoxCollider>();
                // A second, larger box (3 against the body's 2) passed as the grab collider; it
                // starts disabled.
                grab.size = new Vector3(3, 3, 3);
                grab.enabled = false;
                var drill = hand.AddComponent<SphereCollider>();
                // A trigger sphere of radius 1.5, passed as the drill-punch collider.
                drill.radius = 1.5f;
                drill.isTrigger = true;
                hand.AddComponent<CinemachineImpulseSource>();
                var wind = hand.AddComponent<CriAtomSource>();
                wind.cueSheet = "SFX";
                var model = Obj("HandModel", hand);
                model.AddComponent<Animator>();
                model.AddComponent<HandAnimController_01>();
                hands.Add(Add<HandController_02>(hand, "pc", f.player, "jim", m.input, "soundManagar", m.sound, "cameraController", f.camera,
                    "grabCollider", grab, "drillPunchCollider", drill, "handTf_usual", anchor.transform, "grabPosObj", Obj("GrabPos", hand, hand.transform.position + new Vector3(0, 0, 1.5f)),
                    "side", side, "registered_Punch", side == 0 ? JoyconInputManager.ButtonOutput.Punch_L : JoyconInputManager.ButtonOutput.Punch_R,
                    "registered_GripPunch", side == 0 ? JoyconInputManager.ButtonOutput.GripPunch_L : JoyconInputManager.ButtonOutput.GripPunch_R,
                    "hitEffPf", Effect("HitEffect"), "effectPf_hitPunch", Effect("PunchHitEffect"), "HandAuraPf", aura,
                    "effectPf_drillAura", Effect("DrillAura", 10f), "HandAura_Pos", Obj("AuraPos", hand, hand.transform.position),
                    "DrillAuraRoot", Obj("DrillAuraRoot", hand, hand.transform.position), "windSoundSource", wind));
            }
            // The hands take the player and the player takes the hands. These circular links are
            // therefore set with Set, after both sides exist.
            f.hands = hands.ToArray();
            Set(f.player, "handControllers", f.hands, "cameraController", f.camera, "screenRoot", screenRoot);
            return f;
        }

        /// <summary>A rock to grab and throw: thrown by the enemy, risen from a broken pillar, or the tutorial's.</summary>
        static GameObject Rock(string name, int layer, bool tutorial, GameObject parent = null, Vector3? pos = null)
        {
            // With no parent and no position the rock is a prefab; otherwise it is a scene object.
            // Battle makes prefabs in both of its calls.
            var rock = parent == null && pos == null ? GameObject.Prefab(name) : Obj(name, parent, pos);
            rock.layer = layer;
            rock.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
            var rb = rock.AddComponent<Rigidbody>();
            rb.useGravity = false;
            // Gravity is always off. The body is kinematic only for the tutorial rock, which then
            // moves by script alone.
            rb.isKinematic = tutorial;
            var fx = Effect("RockBreak", 1f);
            Add<ThrowRockScript>(rock, "rb", rb, "paramDatabase", enemyDatabase, "isTutorial", tutorial, "effectPf_punchHit", Effect("RockHit"),
                "effectPf_punchHit2", Effect("RockHit2"), "effectPf_break", fx, "shadowObj", Obj("Shadow", rock));
            return rock;
        }

        // ---- build index 3: the battle ----

        static void Battle()
        {
            // m supplies the input manager, the sound manager and the canvas used throughout.
            var m = Common();
            var eventObj = Obj("EventMGR");
            var eventMGR = eventObj.AddComponent<EventMGR>();
            var enemy = Obj("Enemy", pos: new Vector3(0, 0, 60), tag: "Enemy", layer: 16);
            // The enemy stands at z 60 and faces -z, towards the player's side.
            enemy.transform.rotation = Quaternion.LookRotation(Vector3.back);
            // The target root sits at height 15, the same height as the centre of the enemy's body
            // box below.
            var target = Obj("TargetRoot", enemy, new Vector3(0, 15, 60));
            // The EventMGR must already exist here, because Player gives it to the
            // PlayerController.
            var f = Player(m, target, eventMGR);

            // The enemy: its body, AI, attacks and the weak point's cover.
            var body = enemy.AddComponent<BoxCollider>();
            body.size = new Vector3(20, 30, 10);
            // A 30-high box centred at y 15 spans y 0 to 30, from the enemy's feet up.
            body.center = new Vector3(0, 15, 0);
            var erb = enemy.AddComponent<Rigidbody>();
            erb.isKinematic = true;
            erb.useGravity = false;
            enemy.AddComponent<Animator>();
            var pillarPf = GameObject.Prefab("RockPillar");
            pillarPf.layer = 18;
            // The pillar has a solid 6 by 2 by 6 base and a 6 by 10 by 6 trigger centred at y 5,
            // spanning y 0 to 10, which is passed as its attack collider.
            pillarPf.AddComponent<BoxCollider>().size = new Vector3(6, 2, 6);
            var pillarAttack = pillarPf.AddComponent<BoxCollider>();
            pillarAttack.size = new Vector3(6, 10, 6);
            pillarAttack.center = new Vector3(0, 5, 0);
            pillarAttack.isTrigger = true;
            // The appear-speed curve holds at -20 from time 0 to 1.5, then rises to 0 by 1.8.
            Add<RockPillar>(pillarPf, "attackCollider", pillarAttack, "throwRockPf", Rock("PillarRock", 25, false),
                "effectPf_hit", Effect("PillarHit"), "enemyDatabase", enemyDatabase,
                "appearSpeedCurve", new AnimationCurve(new Keyframe(0, -20), new Keyframe(1.5f, -20), new Keyframe(1.8f, 0)),
                "effectPf_appearPillar", Effect("PillarAppear"), "effectPf_beforePillar", Effect("PillarSign"),
                "effectPf_break01", Effect("PillarBreak01"), "effectPf_break02", Effect("PillarBreak02"));
            var ec = Add<EnemyController>(enemy, "paramDatabase", enemyDatabase, "rootTfGO", Obj("Root", enemy, enemy.transform.position),
                "centerObj", Obj("StageCenter"), "jim", m.input, "soundManager", m.sound, "rockPf", Rock("ThrowRock", 0, false),
                "rockPillarPf", pillarPf, "AIPalette", aiPalette, "behaviourNums", new[] { 0 }, "exploPf", Effect("Explosion", 3f),
                "text", Label("EnemyDist", m.canvas, ""), "eventMGR", eventMGR, "stampEffectPf", Effect("Stamp", 3f), "maxHp", enemyDatabase.maxHp);
            enemy.AddComponent<RockAnimController>();
            var hitFx = Effect("AttackHit");
            // TransformPoint maps the local point (0, 2, 30) through the enemy's half turn to (0,
            // 2, -30), then adds the enemy's position (0, 0, 60), giving the world point (0, 2,
            // 30) in front of the enemy. The collider starts disabled.
            var punch = Box<BoxCollider>("PunchCollider", new Vector3(10, 6, 30), enemy, enemy.transform.TransformPoint(new Vector3(0, 2, 30)), layer: 16, trigger: true);
            punch.GetComponent<Collider>().enabled = false;
            Add<AttackCollider>(punch, "effectPf_hit", hitFx, "soundManagar", m.sound, "Enemy", enemy, "colliders", new[] { enemy });
            // The charge-punch box is at the same place but 12 wide instead of 10; it also starts
            // disabled.
            var charge = Box<BoxCollider>("ChargePunchCollider", new Vector3(12, 6, 30), enemy, enemy.transform.TransformPoint(new Vector3(0, 2, 30)), layer: 16, trigger: true);
            charge.GetComponent<Collider>().enabled = false;
            Add<AttackCollider_ChargePunch>(charge, "effectPf_hit", hitFx, "soundManagar", m.sound, "ColliderObjs", new[] { enemy });
            // The explosion sphere sits at the enemy's own position and starts disabled.
            var blast = Box<SphereCollider>("ExplosionCollider", new Vector3(50, 50, 50), enemy, enemy.transform.position, layer: 16, trigger: true);
            blast.GetComponent<Collider>().enabled = false;
            Add<AttackCollider_Explosion>(blast, "effectPf_hit", hitFx, "soundManagar", m.sound, "ColliderObjs", new[] { enemy });
            // The local point (0, 4, 7) becomes the world point (0, 4, 53), on the enemy's front
            // face towards the player.
            var coverObj = Box<BoxCollider>("WeaknessCover", new Vector3(6, 6, 4), enemy, enemy.transform.TransformPoint(new Vector3(0, 4, 7)), trigger: true);
            coverObj.AddComponent<MeshRenderer>().material = new Material("CoverNormal");
            // The renderer starts with a CoverNormal material, and the component gets its own
            // normal and cracked materials.
            var cover = Add<WeaknessCover>(coverObj, "normalMaterial", new Material("CoverNormal"), "clackedMaterial", new Material("CoverCracked"),
                "effectPf_coreRepare", Effect("CoreRepair"), "effectPf_coreDamage", Effect("CoreDamage"), "effectPf_punchHit", Effect("CorePunchHit"),
                "effectPf_coreAura", GameObject.Prefab("CoreAura"), "soundManagar", m.sound);
            // The hands already exist when the cover is made, so each hand receives it afterwards.
            foreach (var h in f.hands) Set(h, "rockCover", cover);

            // The interface: HP bars, the skip text on the movie's stage, the victory and lose screens.
            var gauge = GameObject.Prefab("HpGauge");
            gauge.AddComponent<RectTransform>();
            gauge.AddComponent<Image>();
            var hpBars = new List<GameObject>();
            // The cast types the tuple array as (string, Character), so the player and the enemy
            // fit the same list and each bar is given its character as hp_object.
            foreach (var (n, who) in new[] { ("PlayerHpBar", (Character)f.player), ("EnemyHpBar", ec) })
            {
                var bar = UI(n, m.canvas);
                // Each bar starts fully transparent.
                bar.AddComponent<CanvasGroup>().alpha = 0f;
                // The bar colours are red, yellow and green, and both bars share the one gauge
                // prefab.
                Add<Br_HpBar>(bar, "hp_object", who, "GuageColors", new[] { Color.red, new Color(1, 1, 0), Color.green }, "Bar", gauge, "speed", 100f);
                hpBars.Add(bar);
            }
            var movieStage = Obj("PreBattleMovieStage");
            var skipJapanese = Label("SkipText_Japanese", movieStage, "+ボタンでスキップ").gameObject;
            var skipEnglish = Label("SkipText_English", movieStage, "Press + to skip").gameObject;
            // Both skip texts start hidden.
            skipJapanese.SetActive(false);
            skipEnglish.SetActive(false);
            // One TimeCount is shared by the victory record display and the EventMGR.
            var timer = Obj("Timer").AddComponent<TimeCount>();
            var victory = UI("VictoryUI", m.canvas);
            Label("VictoryText", victory, "Victory!");
            Add<DisplayRecordTime>(victory, "currentClearTime", Label("ClearTime", victory, ""), "one", Label("Record1", victory, ""),
                "two", Label("Record2", victory, ""), "three", Label("Record3", victory, ""), "timeRecord", timeRecord, "timeCount", timer);
            // The victory and lose screens are built complete and then switched off.
            victory.SetActive(false);
            var lose = UI("LoseUI", m.canvas);
            Label("LoseText", lose, "Lose...");
            lose.SetActive(false);

            // The punch rush: its stage, its timeline and its fades.
            var rushFade = FadePanel("FadePunchRush", m.canvas);
            var movieFade = FadePanel("FadePreBattle", m.canvas);
            var countFade = FadePanel("FadeCountDown", m.canvas);
            var rushDirector = Obj("PunchRushTimeline").AddComponent<PlayableDirector>();
            var stage = Obj("PunchRushStage");
            var rushPlayer = Obj("RushPlayer", stage, new Vector3(0, 0, 20));
            var core = Obj("RushCore", stage, new Vector3(0, 15, 45));
            var rockAnim = Obj("RushEnemy", stage, new Vector3(0, 0, 50)).AddComponent<Animator>();
            var rushAnim = rushPlayer.AddComponent<Animator>();
            var inputs = new List<PunchRushInput>();
            foreach (var side in new[] { 0, 1 })
                inputs.Add(Add<PunchRushInput>(Obj("RushHand_" + (side == 0 ? "L" : "R"), rushPlayer, new Vector3(side == 0 ? -3 : 3, 10, 22)),
                    "side", side, "pc", f.player, "jim", m.input, "soundManagar", m.sound, "targetRootObj", core, "player", rushPlayer,
                    "enemyController", ec, "animator", rushAnim, "animator_rock", rockAnim, "hitEffPf", Effect("RushHit", 1f)));
            // Only inputs[1], the right-side input, is given to the rush animation.
            var rushAnimation = Add<PunchRushPlayerAnimation>(rushPlayer, "enemy", ec, "pc", f.player, "playableDirector", rushDirector, "jim", m.input,
                "punchRushInput", inputs[1], "animator", rushAnim, "punchRushStage", stage, "reticle", f.reticle, "fadeMGR", rushFade);
            // The dummy event calls DummyFunction first and then the cover's EndPunchRush, in the
            // order they were added.
            rushAnimation.dummyEvent.AddListener(rushAnimation.DummyFunction);
            rushAnimation.dummyEvent.AddListener(cover.EndPunchRush);
            var countImage = UI("CountDownImage", stage).AddComponent<Image>();
            var countText = Label("CountDownText", stage, "");
            // The countdown image and text both start hidden.
            countImage.gameObject.SetActive(false);
            countText.gameObject.SetActive(false);
            var countDown = Add<PunchRushCountDown>(Obj("PunchRushCountDown", stage), "playableDirector", rushDirector, "fadeMGR_countDown", countFade,
                "countDownImage", countImage, "countDownText", countText, "countDownGoAnim", countText.gameObject.AddComponent<Animation>());
            // Rush timeline order: the rush starts at 0.1, the countdown at 0.2, both hands accept
            // shake input from 3.5 to 9.5, and slow motion begins at 10.
            rushDirector.AddSignal(0.1, rushAnimation.StartPunchRush);
            rushDirector.AddSignal(0.2, countDown.StartCountDown);
            foreach (var i in inputs) { rushDirector.AddSignal(3.5, i.BeginShakeInput); rushDirector.AddSignal(9.5, i.EndShakeInput); }
            rushDirector.AddSignal(10, rushAnimation.BeginSlowMotion);
            // The rush stage stays inactive until the rush is entered.
            stage.SetActive(false);

            var movie = movieStage.AddComponent<PlayableDirector>();
            // The movie's signal at time 6 ends the pre-battle movie.
            movie.AddSignal(6, eventMGR.EndPreBattleMovie);
            var bgm = Obj("BattleBGM");
            var battleBGM = Add<BattleBGM>(bgm, "source_BGM", bgm.AddComponent<CriAtomSource>());
            Set(eventMGR, "battleBGM", battleBGM, "victoryUI", victory, "loseUI", lose, "reticle", f.reticle, "skipText_japanese", skipJapanese,
                "skipText_english", skipEnglish, "jcInputMGR", m.input, "timer", timer, "preBattleTimeline", movie, "punchRushTimeline", rushDirector,
                "soundManagar", m.sound, "preBattleMovieStage", movieStage, "punchRushStage", stage, "fadeMGR_punchRush", rushFade,
                "fadeMGR_preBattle", movieFade, "handControllers", f.hands, "hpBars", hpBars.ToArray());
            // Ending the movie starts the game, and the punch-rush event starts the rush.
            eventMGR.endMovieEvent.AddListener(eventMGR.GameStart);
            eventMGR.ToPunchRushEvent.AddListener(eventMGR.StartPunchRush);
        }
    }
}
