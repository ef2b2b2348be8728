/*
 * Multiplies the existing local scale once in Start by a random factor between ScaleMin and
 * ScaleMax; Update does nothing.
 */
using UnityEngine;
namespace MagicalFX
{
    public class FX_RandomScale : MonoBehaviour {
        public float ScaleMin = 0;
        public float ScaleMax = 1;
    
        void Start()
        {
            transform.localScale *= Random.Range(ScaleMin, ScaleMax);
        }

        void Update()
        {
        }
    }
}
