/*
 * Puts out fires hit by this object's particles. On each particle collision it reads the events
 * for the struck object and calls Extinguish wherever a collided component's object has an
 * ExtinguishableFire.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }
    private void OnParticleCollision(GameObject other)
    {
        // 当たったObjectに設定されているColliderに対して発生したイベントを取得
        int count = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);
        for (int i = 0; i < count; i++)
        {
            // ExtinguishableFireコンポーネントがついていたら消す
            var fire = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();
            if (fire != null)
            {
                fire.Extinguish();
            }
        }

    }

    private ParticleSystem m_ParticleSystem;
    /// <summary>
    /// The list is reused between collisions: GetCollisionEvents refills it and returns how many
    /// entries are valid.
    /// </summary>
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();
}
