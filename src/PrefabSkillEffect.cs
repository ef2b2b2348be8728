using UnityEngine;

public class PrefabSkillEffect : MonoBehaviour
{
    public bool stunEffect;
    public bool slowEffect;
    public bool confuseEffect;
    public bool destroyOnTouch;
    public int damage = 1;
    public float DestroyAfterSecond;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            if (stunEffect)
            {
                // The stun lasts 2, confuse 4 and slow 40. Receivers that lack a method are
                // ignored.
                other.gameObject.SendMessage("Stunned", 2f, SendMessageOptions.DontRequireReceiver);
            }
            if (confuseEffect)
            {
                other.gameObject.SendMessage("Confuse", 4f, SendMessageOptions.DontRequireReceiver);
            }
            if (slowEffect)
            {
                other.gameObject.SendMessage("Slow", 40, SendMessageOptions.DontRequireReceiver);
            }
            if (destroyOnTouch)
            {
                Destroy(gameObject);
            }
        }
        // This runs on any trigger entry, not only enemies, and each entry schedules another timed
        // destroy.
        if (DestroyAfterSecond > 0)
        {
            Destroy(gameObject, DestroyAfterSecond);
        }
    }
}
