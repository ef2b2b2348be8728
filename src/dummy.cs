/*
 * Acts as a damage target that disables itself on a positive hit, advances a quest, and re-enables
 * after fifteen seconds.
 */
using UnityEngine;

public class dummy : MonoBehaviour
{

#region public method
    public void TakeDamage(float amount)
    {
        if (amount > 0)
        {
            enabled = false;
            // Invoke finds ReSpawn by its name string, so renaming that method stops the respawn.
            Invoke("ReSpawn", 15.0f);
            DataQuestConver.instance.ProcessQuest(3, 1);            
        }
    }
#endregion

#region private method

    private void ReSpawn()
    {
        enabled = true;
    }

#endregion

}
