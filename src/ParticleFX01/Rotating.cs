/*
 * Spins the object each frame by rotationSpeed degrees per second about its own or world axes.
 * ForcedRotation applies a given time's worth of rotation at once.
 */
using UnityEngine;

namespace ParticleFX01
{
    public class Rotating : MonoBehaviour
    {
        public Vector3 rotationSpeed = Vector3.zero;
        public Space relativeTo = Space.Self;

        void Update()
        {
            transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
        }

        public void ForcedRotation(float time)
        {
            transform.Rotate(rotationSpeed * time, relativeTo);
        }
    }
}
