using UnityEngine;

namespace Velnotia.Config
{
	/// <summary>
	/// One layer picked in the inspector, kept as its index (0 to 31); LayerCullDistance pairs it
	/// with its culling distance.
	/// </summary>
	[System.Serializable]
	public class SingleLayer
	{
		[SerializeField]
		private int m_LayerIndex = 0;

		public int LayerIndex
		{
			get { return m_LayerIndex; }
		}
	}
}
