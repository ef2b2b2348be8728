/*
 * Spawns skill prefabs for the player. Action_Skill reads the 1-based
 * PlayerControlller.number_skill_call and uses the type at that index minus one to choose
 * placement: at child 0, at the player, a set distance along x, or parented under child 1 with an
 * optional buff. Spawned objects copy the player's x scale so they face the same way. Buffs and
 * the normal attack's damage come from PlayerControlller on this object.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour
{
    public enum types { none, position_getchild_0_player, position_player, distance_player, inside_player }

    /// <summary>
    /// This array and skill_character and buff_skill are read with the same index, giving a
    /// placement type, a prefab and a buff.
    /// </summary>
    public types[] types_skill;          // Loại kỹ năng

    public GameObject[] skill_character;    // Kỹ năng vật thể 


    // Buff
    public enum buff { none, health, armor, speed, damage }
    public buff[] buff_skill;

    public float distance = 5;              // Khoảng Cách

    public int range = 20;                  // Phạm Vi

    public float damage = 1;                // Sát thương

    public GameObject attack_normal;
    public bool isRange;
    private PlayerControlller playerScript;

    void Start()
    {
        // Needed by Attack_Normal and by the four buff methods.
        playerScript = gameObject.GetComponent<PlayerControlller>();
    }


    public void Action_Skill()
    {
        // number_skill_call must be from 1 to the array length. Example: 2 reads index 1.
        switch (types_skill[PlayerControlller.number_skill_call - 1].ToString())
        {
            case "position_getchild_0_player":
                Attack(PlayerControlller.number_skill_call - 1);
                break;

            case "position_player":
                Skill(PlayerControlller.number_skill_call - 1);
                break;

            case "distance_player":
                Skill_Distance(PlayerControlller.number_skill_call - 1);
                break;

            case "inside_player":
                Skill_Inside_Parent(PlayerControlller.number_skill_call - 1);
                break;
            // Reached for the none type.
            default:
                Debug.Log("蔡石类技能！！！");
                break;
        }
    }


    public void Attack(int attack_number)
    {

        // An empty prefab slot spawns nothing here.
        if (skill_character[attack_number])
        {
            var temp = Instantiate(skill_character[attack_number], gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
            // Copying the player's x scale mirrors the skill when the player faces left.
            temp.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
        }

        if (isRange)
        {

        }
    }

    public void Skill(int skill_number)
    {
        var temp = Instantiate(skill_character[skill_number], gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        temp.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
    }

    public void Skill_Distance(int skill_number)
    {
        // Offsets along x by distance times the player's x scale. Example: x 10, distance 5 and
        // scale -1 spawn at x 5.
        var temp = Instantiate(skill_character[skill_number], new Vector3(transform.position.x + distance * transform.localScale.x, transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 0)) as GameObject;
        temp.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
    }

    public void Skill_Inside_Parent(int skill_number)
    {
        // The position passed here is then replaced: after reparenting, localPosition is zeroed,
        // so the skill sits at child 1's origin.
        var temp = Instantiate(skill_character[skill_number], gameObject.transform.GetChild(1).gameObject.transform.localPosition, Quaternion.identity) as GameObject;
        temp.transform.parent = gameObject.transform.GetChild(1).gameObject.transform;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // Any buff other than none, health, armor or speed falls through to BuffDamage, which for
        // this enum means only damage.
        if (buff_skill[skill_number].ToString() != "none")
        {
            if (buff_skill[skill_number].ToString() == "health")
            {
                BuffHealth();
            }
            else if (buff_skill[skill_number].ToString() == "armor")
            {
                BuffArmor();
            }
            else if (buff_skill[skill_number].ToString() == "speed")
            {
                BuffSpeed();
            }
            else
            {
                BuffDamage();
            }
        }
    }

    public void Attack_Normal()
    {
        var temp = Instantiate(attack_normal, gameObject.transform.GetChild(0).gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        temp.transform.localScale = new Vector3(gameObject.transform.localScale.x, 1, 1);
        // The normal attack prefab needs a WeaponAttackEnemy, which takes the player's damage at
        // spawn.
        temp.GetComponent<WeaponAttackEnemy>().damage = playerScript.damage;
    }

    // Loại Buff
    public void BuffSpeed()
    {
        playerScript.BuffSpeed();
    }

    public void BuffHealth()
    {
        playerScript.BuffHealth();
    }

    public void BuffArmor()
    {
        playerScript.BuffArmor();
    }

    public void BuffDamage()
    {
        playerScript.BuffDamage();
    }
    
}
