/*
 * Empty behaviour that requires a Collider on its game object.
 */
using UnityEngine;

namespace Velnotia {

	[RequireComponent(typeof(Collider))]
	public class OuterEnemyActivatorController : MonoBehaviour {
	}
}
