/*
 * During Awake, points this button rotator at the SimpleRotator on GeneralActions' shared cub menu
 * object, when both exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velnotia
{
	public class MenuCubRotator : ObjectButtonedRotator {

		// Use this for initialization
		void Awake () {
			if (GeneralActions.Instance != null && GeneralActions.Instance.SharedCubMenuGO != null) {
				target = GeneralActions.Instance.SharedCubMenuGO.GetComponent <SimpleRotator>();
			}
		}
	}
}
