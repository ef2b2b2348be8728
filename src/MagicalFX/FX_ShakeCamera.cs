/*
 * Shakes the registered camera once with Power when spawned, unless shake_anim is set.
 */
using UnityEngine;

namespace MagicalFX
{
    public class FX_ShakeCamera : MonoBehaviour
    {
        public bool shake_anim;
        public Vector3 Power = Vector3.up;


		private void Start () {
    		
    	    if(!shake_anim) {
				ShakeCamera();	
			} 
		}

		private void ShakeCamera () {
			
			CameraEffect.Shake(Power);
		}

    }
}
