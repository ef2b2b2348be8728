/*
 * Gate driven by animator triggers. A player entering while isLock is false opens it if
 * StaticClass.currentLevel is at least 10, and otherwise gets a log message. Any player exit fires
 * the close trigger. The arena spawner sets isLock during a run.
 */
using UnityEngine;

public class MainGateBase : MonoBehaviour {

    public static MainGateBase instance;

    Animator anim;
    bool isActive;
    public bool isLock;

    // Use this for initialization
    void Start () {
        instance = this;
        anim = gameObject.GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isLock)
        {
            if (StaticClass.currentLevel >= 10)
            {
                anim.SetTrigger("Open");
                Invoke("Reset", 300f);
                isActive = true;
            }
            else
            {
                ShowLog.instance.AddLog("需要等级10");
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            anim.SetTrigger("关闭");
        }
    }

    void Reset()
    {
        isActive = false;
    }

    /// <summary>
    /// Only plays the hit trigger; amount is ignored.
    /// </summary>
    void TakeDamage(int amount)
    {
        anim.SetTrigger("伤害");
    }
}
