/*
 * When a Player-tagged collider enters the trigger, activates the black object and loads sceneName
 * one second later via Invoke of End.
 */
using UnityEngine;

public class NavigateScene : MonoBehaviour
{
    public GameObject black;
    public string sceneName;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            black.SetActive(true);
            Invoke("End", 1.0f);
        }
    }

    void End()
    {
        Application.LoadLevel(sceneName);
    }
}
