using UnityEngine;

public class DontDestroyScript : MonoBehaviour
{
    public static DontDestroyScript dontDestroy { get;private set; }

    // Start is called before the first frame update
    private void Awake()
    {
        // A later copy, such as one from reloading the scene, destroys itself so only the first
        // instance persists.
        if(dontDestroy != null)
        {
            Destroy(this.gameObject);
            return;
        }

        dontDestroy = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
