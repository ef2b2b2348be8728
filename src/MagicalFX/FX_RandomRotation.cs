/*
 * Adds a one-time random rotation in Start, each axis picked between minus and plus the matching
 * Rotation component. A zero component leaves that axis alone.
 */
using UnityEngine;
namespace MagicalFX
{
    public class FX_RandomRotation : MonoBehaviour {
        public Vector3 Rotation = new Vector3();

        void Start()
        {
            transform.Rotate(new Vector3(Random.Range(-Rotation.x, Rotation.x), Random.Range(-Rotation.y, Rotation.y), Random.Range(-Rotation.z, Rotation.z)));
        }
    }
}
