/*
 * During Awake, points this button rotator at the SimpleRotator on GeneralActions' player menu
 * object, when both exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velnotia
{
	public class MenuHeroRotator : ObjectButtonedRotator {

		// Use this for initialization
		void Awake () {
			if (GeneralActions.Instance != null && GeneralActions.Instance.PlayerMenuGO != null) {
				target = GeneralActions.Instance.PlayerMenuGO.GetComponent <SimpleRotator>();
			}
		}
	}
}
