using UnityEngine;

namespace Velnotia
{
	/// <summary>
	/// Turns its transform by rotation, in degrees per second around each local axis.
	/// </summary>
	public class SimpleRotator : MonoBehaviour
	{
		public Vector3 rotation;

		void Update()
		{
			transform.Rotate(rotation.x * Time.deltaTime, rotation.y * Time.deltaTime, rotation.z * Time.deltaTime);
		}
	}
}
