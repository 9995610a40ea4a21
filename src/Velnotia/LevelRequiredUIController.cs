/*
 * A window kept in Instance whose Open shows Root silently, while Close keeps the base click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class LevelRequiredUIController : AbstractUIConroller
	{
		public static LevelRequiredUIController Instance;

		private void Awake()
		{
			Instance = this;
		}

		public override void Open()
		{
			SetInfoWindow(true);
		}
	}
}
