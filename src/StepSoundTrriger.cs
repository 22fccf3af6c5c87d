/*
 * Plays a footstep cue when this trigger touches a collider: for the player only while running or
 * walking, for an enemy always. Start fetches the matching controller from the parents according
 * to isPlayer.
 */
using UnityEngine;
using UnityEngine.AI;

public class StepSoundTrriger : MonoBehaviour
{
    public bool isPlayer;
    private EnemyController enemyController;
    private PlayerController playerController;
    private bool canSound = true;
    public SoundManagar_01 soundManagar;

    // Start is called before the first frame update
    private void Start()
    {
        if (isPlayer) {
            playerController = GetComponentInParent<PlayerController>();
        }
        else {
            enemyController = GetComponentInParent<EnemyController>();
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // No tag or layer is checked, so any collider entering the trigger counts as a step.
        if (isPlayer) {
            if (playerController.action == PlayerController.Action.Run || playerController.action == PlayerController.Action.Walk) {
                soundManagar.GetCreatedPfCASource(transform.position, 5, true).Play();
            }
        }

        else {
            soundManagar.GetCreatedPfCASource(transform.position, 22, true).Play();
        }
    }
}
