/*
 * The camera registers itself in the static CameraEffect, which forwards Shake calls; each frame
 * the offset decays and oscillates around a fixed 35-degree tilt.
 */
using UnityEngine;


namespace MagicalFX
{
    public class FX_Camera : MonoBehaviour {
        
        private Vector3 baseRotation;
        private Vector3 forcePower;


		void Start () {

            CameraEffect.CameraFX = this;

            baseRotation = new Vector3(35, 0, 0);
		}

        public void Shake(Vector3 power)
        {
            forcePower = -power;
        }

		void Update () {
           
            // At 60 fps each frame removes about 8% of what remains, so a shake fades below 1%
            // within a second; a new Shake replaces rather than adds.
            forcePower = Vector3.Lerp (forcePower, Vector3.zero, Time.deltaTime * 5);
            transform.rotation = Quaternion.Euler(baseRotation + new Vector3(Mathf.Cos(Time.time * 80) * forcePower.x, Mathf.Cos(Time.time * 80) * forcePower.y, Mathf.Cos(Time.time * 80) * forcePower.z));
		}
	
    }


    public static class CameraEffect
    {
        public static FX_Camera CameraFX;

        public static void Shake(Vector3 power)
        {
            if (CameraFX != null)
            {
                CameraFX.Shake(power);
            }
        }
    }

}
