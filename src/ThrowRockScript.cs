/*
 * Moves a rock by integrating its own velocity. ThrowRock starts a coroutine that raises the rock,
 * holds it, then aims it at the player, while Update adds velocity times deltaTime to a stored
 * position whenever isStart is set. Update also handles grabbing, a lifetime countdown on layer
 * 25, a one-time rising sound, and breaking with an effect once the rock falls below y -1 on layer
 * 24. heroObj, rb, pObj and paramDatabase come from GrabableObj.
 */
using System.Collections;
using UnityEngine;

public class ThrowRockScript : GrabableObj
{
    [SerializeField]
    float arrivalTime;

    [SerializeField]
    float floatTime;

    [SerializeField]
    float height = 15f;

    WaitForSeconds wait = new WaitForSeconds(1);

    /// <summary>
    /// Set only by RockController; Update applies it while isStart is true.
    /// </summary>
    Vector3 velocity;

    Vector3 position;

    public bool isStart;

    float counter;
    int mCount = 0;

    int soundCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        heroObj = GameObject.FindGameObjectWithTag("Player");
        pc = heroObj.GetComponent<PlayerController>();
        position = gameObject.transform.position;
        rb = GetComponent<Rigidbody>();
        soundManagar = GameObject.Find("AudioManager").GetComponent<SoundManagar_01>();
    }

    // Update is called once per frame
    void Update()
    {

        // soundCount limits this sound to the first frame the rock is above y -1, and only outside
        // the tutorial.
        if (transform.position.y > -1)
        {
            if(soundCount == 0 && !isTutorial)
            {
                soundCount++;
                soundManagar.GetCreatedPfCASource(transform.position, 52, true).Play();
            }
        }

        // Grabbing clears isStart, so the coroutine's velocity no longer moves the rock; it
        // follows pObj instead.
        if (isGrabed)
        {
            isStart = false;

            rb.velocity = Vector3.zero;
            this.transform.position = pObj.transform.position;
        }

        if (isCountDestroy)
        {
            if (this.gameObject.layer == 25)
            {
                countDestroy += Time.deltaTime;
            }
        }


        // The lifetime counter only grows on layer 25 while isCountDestroy is set, so rocks on
        // other layers are never destroyed here.
        if (countDestroy > paramDatabase.lifeTime_rock_pillar)
        {
            Destroy(this.gameObject);
            
        }

        // position is reloaded from the transform only in Start, so while isStart is true it
        // overrides any other movement of the transform.
        if (isStart)
        {
            position += velocity * Time.deltaTime;
            this.transform.position = position;

            counter += Time.deltaTime;
        }

        // Only rocks that the coroutine switched to layer 24 break when falling, and a grabbed
        // rock is spared.
        if (transform.position.y < -1f && this.gameObject.layer == 24)
        {

            if (!isGrabed)
            {

                soundManagar.GetCreatedPfCASource(transform.position, 54, true).Play();
                Destroy(Instantiate(effectPf_break, transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity), 1);

                Destroy(this.gameObject);

            }

        }

    }

    /// <summary>
    /// The parameters override the serialized fields of the same names inside the coroutine.
    /// </summary>
    public void ThrowRock(WaitForSeconds waitTime, float throwTime, float floatTime, float height)
    {
        StartCoroutine(RockController(waitTime, throwTime, floatTime, height));
        // StartCoroutine runs up to the first yield immediately, so velocity is already set before
        // isStart enables movement.
        isStart = true;
    }


    /// <summary>
    /// 石の浮遊や発射に関する関数
    /// </summary>
    /// <param name="waitTime">浮遊している時間</param>
    /// <param name="throwTime">発射してからプレイヤーに到達するまでの時間</param>
    /// <param name="floatTime">浮遊時間</param>
    /// <param name="height">浮遊の高さ</param>
    /// <returns></returns>
    IEnumerator RockController(WaitForSeconds waitTime, float throwTime, float floatTime, float height)
    {


        // Rising speed covers height in floatTime; for example, height 15 and floatTime 3 give 5
        // units per second along the rock's up axis.
        float speed = height / floatTime;
        velocity = transform.up.normalized * speed;

        yield return new WaitForSeconds(floatTime);
        velocity = Vector3.zero;

        // After rising, the rock stays still for the caller's waitTime before launch.
        yield return waitTime;


        // mCount keeps this block to a single run; layer 24 is set only if the rock was not
        // grabbed while hovering.
        if(mCount == 0)
        {
            mCount++;
            if (isStart)
            {
                this.gameObject.layer = 24;
            }
            var source = soundManagar.GetCreatedPfCASourceWithParent(transform.position, this.gameObject, 53, true);
            source.volume = 0.2f;
            source.Play();

        }

        //発射
        Vector3 targetPos = heroObj.transform.position;
        Vector3 pos = gameObject.transform.position;

        // Launch speed is the distance at launch divided by throwTime, so the rock reaches where
        // the player stood after throwTime; for example, 20 units with throwTime 2 gives 10 per
        // second. The player is not tracked afterwards.
        speed = (Vector3.Distance(pos, targetPos)) / throwTime;
        transform.LookAt(targetPos);
        velocity = transform.forward.normalized * speed;
        yield return null;

    }

}
