/*
 * A panel whose Open and Close only toggle Root, without the base click sound, with setters that
 * show or hide its Home and Winter objects.
 */
using UnityEngine;

namespace Velnotia
{
	public class DesertActionButtonsUIController : AbstractUIConroller
	{
		public static DesertActionButtonsUIController Instance;
		public GameObject Home;
		public GameObject Winter;

		private void Awake()
		{
			Instance = this;
		}

		public override void Open()
		{
			SetInfoWindow(true);
		}

		public override void Close()
		{
			SetInfoWindow(false);
		}

		public void SetHome(bool state)
		{
			Home.SetActive(state);
		}

		public void SetWinter(bool state)
		{
			Winter.SetActive(state);
		}
	}
}
