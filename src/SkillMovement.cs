/*
 * Moves a skill effect in a mode chosen by typeSkill and destroys it after lifeTime seconds. Mode
 * 1 travels along the local right axis, mode 2 homes on a target found once at Start, and mode 3
 * spins itself and counter-spins its first child. Mode 4 is raised 10 units at Start, and mode 0
 * only expires.
 */
using UnityEngine;

public class SkillMovement : MonoBehaviour {

    [Range(0, 4)]
    public int typeSkill;

    Transform child;

    Transform target;

    public string targetTag = "Enemy";

    public float movementSpeed = 3f;
    public float rotationSpeed = 2f;
    public float lifeTime = 3f;
    
    void Start () {
        Destroy(gameObject, lifeTime);
        switch (typeSkill)
        {
            case 2:
            // Only the tags Player and Enemy are handled, and FindGameObjectWithTag returns a
            // single object, so with several enemies the target is whichever one that call
            // returns.
            if (targetTag == "Player") 
            {
                target = GameObject.FindGameObjectWithTag("Player").transform;
            }
            if (targetTag == "Enemy")
            {
                target = GameObject.FindGameObjectWithTag("Enemy").transform;
            }
                break;

            case 3:
                child = transform.GetChild(0);
                break;

            case 4:
                transform.position = new Vector3(transform.position.x, transform.position.y + 10, transform.position.z);
                break;
        }
          
    }

    void Update()
    {
        switch (typeSkill)
        {
            case 1:
                transform.Translate(Vector3.right * movementSpeed * Time.deltaTime);
                break;

            case 2:
                transform.position = Vector3.MoveTowards(transform.position, target.position, movementSpeed * Time.deltaTime);
                break;
            case 3:
                transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
                child.Rotate(Vector3.down * Time.deltaTime * rotationSpeed);
                break;
        }
    }	
}
