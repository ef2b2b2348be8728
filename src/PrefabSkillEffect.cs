using UnityEngine;

public class PrefabSkillEffect : MonoBehaviour
{
    public bool stunEffect;
    public bool slowEffect;
    public bool confuseEffect;
    public bool destroyOnTouch;
    public int damage = 1;
    public float DestroyAfterSecond;

    void Start()
    {
        // The timed destroy is scheduled at spawn, so an effect that touches nothing goes too.
        if (DestroyAfterSecond > 0)
        {
            Destroy(gameObject, DestroyAfterSecond);
        }
    }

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
        // This runs on any trigger entry, not only enemies; each entry schedules another timed
        // destroy, later than the one Start scheduled.
        if (DestroyAfterSecond > 0)
        {
            Destroy(gameObject, DestroyAfterSecond);
        }
    }
}
