using UnityEngine;

public class TurnOffPoision : MonoBehaviour
{
    private ParticleEmitter poision;
    // Start is called before the first frame update
    void Start()
    {
        poision = gameObject.GetComponent<ParticleEmitter>();

        // Emission stops after three seconds; particles already emitted are left to finish.
        Invoke("TurnOff", 3);
    }

    void TurnOff()
    {
        poision.emit = false;
    }
}
