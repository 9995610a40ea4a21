/*
 * Moves and turns the animal's transform directly, with no physics, at the speeds of the Stats
 * cached in Awake; every step is scaled by Time.deltaTime, so each call covers one frame.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
    /// <summary>
    /// Moves the animal's transform along its facing at the speeds of its Stats.
    /// </summary>
    [RequireComponent(typeof(Stats))]
    public class AnimalMotor : AbstractMotor
    {
        private Stats _stats;

        private void Awake()
        {
            _stats = GetComponent<Stats>();
        }

        public override void Walk()
        {
            Move(transform.forward * _stats.walkSpeed);
        }

        public override void WalkBack()
        {
            Move(-transform.forward * _stats.walkSpeed);
        }

        public override void Run()
        {
            Move(transform.forward * _stats.runSpeed);
        }

        /// <summary>
        /// With axis 0.5 and turnSpeed 120, the turn is 60 degrees per second; a negative axis
        /// turns the other way.
        /// </summary>
        public override void Turn(float axis)
        {
            transform.Rotate(0f, axis * _stats.turnSpeed * Time.deltaTime, 0f);
        }

        private void Move(Vector3 velocity)
        {
            transform.position += velocity * Time.deltaTime;
        }
    }
}
