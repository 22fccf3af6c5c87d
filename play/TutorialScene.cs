using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        // ---- build index 4: the tutorial ----

        static void Tutorial()
        {
            var m = Common();
            var sandbag = Box<BoxCollider>("Sandbag", new Vector3(4, 8, 4), pos: new Vector3(0, 0, 40), tag: "Enemy", layer: 16);
            sandbag.GetComponent<BoxCollider>().center = new Vector3(0, 4, 0);
            sandbag.AddComponent<Sandbag>();
            var target = Obj("TargetRoot", sandbag, new Vector3(0, 4, 40));
            var f = Player(m, target, null);
            f.reticle.SetActive(true);
            Rock("TutorialRock", 25, true, null, new Vector3(12, 4, 20));
            Rock("TutorialRock2", 25, true, null, new Vector3(-12, 4, 20));
        }
    }
}
