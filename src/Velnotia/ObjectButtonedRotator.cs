/*
 * While the pointer is held on this object, sets the target's rotation to the configured vector,
 * and on release restores the value captured at Start. The target must be assigned before Start,
 * as the menu rotators do in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velnotia
{
	public class ObjectButtonedRotator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

		[HideInInspector]
		public SimpleRotator target;
		public Vector3 rotation;

		Vector3 _initRotation;

		void Start () {
			_initRotation = target.rotation;
		}

		public void OnPointerDown (PointerEventData eventData) {
			target.rotation = rotation;
		}

		public void OnPointerUp (PointerEventData eventData) {
			target.rotation = _initRotation;
		}
	}
}
