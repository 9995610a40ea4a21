using UnityEngine;

namespace Velnotia
{
	/// <summary>
	/// Graphics quality. LevelOfQuality doubles as the engine's quality level index, which
	/// LoadingSceneController applies from RpgData.QualityLevel at start.
	/// </summary>
	public class QualityController : MonoBehaviour
	{
		public enum LevelOfQuality
		{
			LOW,
			MID,
			HIGH
		}
	}
}
