// Stand-in for CN Controls' CnControls.CnInputManager: axes read from the on-screen controls. An axis that an
// enabled on-screen joystick (SimpleJoystick) feeds reads the joystick's value; any other axis reads
// UnityEngine.Input.GetAxis, so the host's input drives it.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        private static readonly Dictionary<string, List<SimpleJoystick>> _virtualAxes = new Dictionary<string, List<SimpleJoystick>>();

        public static float GetAxis(string axisName)
        {
            List<SimpleJoystick> joysticks;
            if (!_virtualAxes.TryGetValue(axisName, out joysticks) || joysticks.Count == 0)
            {
                return Input.GetAxis(axisName);
            }

            // Several joysticks on one axis: the one pushed furthest wins.
            float value = 0f;
            foreach (var joystick in joysticks)
            {
                float axis = joystick.AxisValue(axisName);
                if (Mathf.Abs(axis) > Mathf.Abs(value))
                {
                    value = axis;
                }
            }

            return value;
        }

        internal static void RegisterVirtualAxis(string axisName, SimpleJoystick joystick)
        {
            List<SimpleJoystick> joysticks;
            if (!_virtualAxes.TryGetValue(axisName, out joysticks))
            {
                joysticks = new List<SimpleJoystick>();
                _virtualAxes.Add(axisName, joysticks);
            }

            joysticks.Add(joystick);
        }

        internal static void UnregisterVirtualAxis(string axisName, SimpleJoystick joystick)
        {
            List<SimpleJoystick> joysticks;
            if (_virtualAxes.TryGetValue(axisName, out joysticks))
            {
                joysticks.Remove(joystick);
            }
        }
    }
}
