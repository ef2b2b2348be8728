/*
 * Declares the status effects an AI unit must accept and clear.
 */
using UnityEngine;

namespace InterfaceAI
{
    public interface AIStateInterface
    {
        void Stunned(float timer);
        void Slow(int percent);
        void Confuse(float timer);
        void ResetState();    
    }
}
