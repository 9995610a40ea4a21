// Stand-in for CN Controls' CnControls.SimpleJoystick: the on-screen joystick. While enabled it feeds its two
// axes to CnInputManager. A pointer pressed on it and dragged moves the stick: the offset from the press
// point, limited to MovementRange pixels, gives each axis a value in -1..1; releasing it or ClearInput puts
// the stick back at rest (both axes 0).
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        public float MovementRange = 50f;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        private Vector2 _pressPosition;
        private float _horizontal;
        private float _vertical;

        void OnEnable()
        {
            CnInputManager.RegisterVirtualAxis(HorizontalAxisName, this);
            CnInputManager.RegisterVirtualAxis(VerticalAxisName, this);
        }

        void OnDisable()
        {
            ClearInput();
            CnInputManager.UnregisterVirtualAxis(HorizontalAxisName, this);
            CnInputManager.UnregisterVirtualAxis(VerticalAxisName, this);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressPosition = eventData.position;
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = eventData.position - _pressPosition;
            if (offset.magnitude > MovementRange)
            {
                offset = offset.normalized * MovementRange;
            }

            _horizontal = offset.x / MovementRange;
            _vertical = offset.y / MovementRange;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            ClearInput();
        }

        public void ClearInput()
        {
            _horizontal = 0f;
            _vertical = 0f;
        }

        internal float AxisValue(string axisName)
        {
            if (axisName == HorizontalAxisName)
            {
                return _horizontal;
            }

            if (axisName == VerticalAxisName)
            {
                return _vertical;
            }

            return 0f;
        }
    }
}
