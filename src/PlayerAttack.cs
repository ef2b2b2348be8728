/*
 * Hitbox that damages enemies on contact, using the damage value of the PlayerControlller found on
 * a parent. It then sends stun, confuse and slow messages when their flags are set.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    PlayerControlller playerScript;

    public bool stunEffect;
    public bool slowEffect;
    public bool confuseEffect;

    void Start()
    {
        playerScript = gameObject.GetComponentInParent<PlayerControlller>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            // The damage is cast to int, so 7.9 is sent as 7. DontRequireReceiver lets enemies
            // without these methods ignore each message.
            other.gameObject.SendMessage("TakeDamage", (int)playerScript.damage , SendMessageOptions.DontRequireReceiver);
            if (stunEffect)
            {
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
        }
    }
}
