using UnityEngine;

namespace Velnotia.SimEngine
{
    /// <summary>
    /// Locomotion of an animal body; each call moves it for the current frame.
    /// </summary>
    public abstract class AbstractMotor : MonoBehaviour
    {
        public abstract void Walk();

        public abstract void WalkBack();

        public abstract void Run();

        /// <summary>
        /// Turns around the vertical axis; axis is the horizontal input, -1..1.
        /// </summary>
        public abstract void Turn(float axis);
    }
}
