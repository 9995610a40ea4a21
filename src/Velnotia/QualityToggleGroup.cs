/*
 * Keeps three quality toggles in step with RpgData.QualityLevel and plays a click when a toggle
 * turns on. The listeners are added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class QualityToggleGroup : MonoBehaviour
	{
		public Toggle low;
		public Toggle mid;
		public Toggle high;

		private void OnEnable()
		{
			low.onValueChanged.AddListener(ClickSound);
			mid.onValueChanged.AddListener(ClickSound);
			high.onValueChanged.AddListener(ClickSound);
			// Setting isOn fires onValueChanged when the value changes, so the listeners just
			// added can play a click for the stored level as the group is enabled.
			setStartQualityView(RpgData.QualityLevel);
		}

		private void OnDisable()
		{
			low.onValueChanged.RemoveListener(ClickSound);
			mid.onValueChanged.RemoveListener(ClickSound);
			high.onValueChanged.RemoveListener(ClickSound);
		}

		public void SetView()
		{
			setStartQualityView(RpgData.QualityLevel);
		}

		private void ClickSound(bool state)
		{
			if (state)
			{
				GlobalAudioManager.PlaySound("click");
			}
		}

		private void setStartQualityView(QualityController.LevelOfQuality level)
		{
			switch (level)
			{
				case QualityController.LevelOfQuality.LOW:
					low.isOn = true;
					return;
				case QualityController.LevelOfQuality.MID:
					mid.isOn = true;
					return;
				case QualityController.LevelOfQuality.HIGH:
					high.isOn = true;
					return;
				// A level other than LOW, MID or HIGH leaves every toggle as it was and logs an
				// error.
				default:
					Debug.LogError("Incorect quality level");
					return;
			}
		}
	}
}
