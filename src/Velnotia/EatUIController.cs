/*
 * Eat window with a grab button and an eat group. Grab-only mode hides the eat group and home
 * actions. In normal mode, each Grab switches the eat group on or off by way of _isGrabbing.
 */
using UnityEngine;

namespace Velnotia
{
	public class EatUIController : AbstractUIConroller
	{
		public static EatUIController Instance;
		public SpriteChanger GrabButton;
		public GameObject EatGroup;

		private bool _isGrabbing;
		private bool _isGrabbingTheCub;

		private void Awake()
		{
			Instance = this;
		}

		public override void Open()
		{
			_isGrabbingTheCub = false;
			SetInfoWindow(true);
		}

		public override void Close()
		{
			_isGrabbingTheCub = false;
			SetInfoWindow(false);
		}

		public void OpenGrabOnly()
		{
			_isGrabbingTheCub = true;
			EatGroup.SetActive(false);
			GrabButton.gameObject.SetActive(true);
			if (HomeActionsUIController.Instance != null)
			{
				HomeActionsUIController.Instance.Close();
			}
			SetInfoWindow(true);
		}

		public void CloseGrabOnly()
		{
			// This also sets the grab-only flag; Open and Close are what clear it.
			_isGrabbingTheCub = true;
			EatGroup.SetActive(false);
			GrabButton.gameObject.SetActive(false);
			if (HomeActionsUIController.Instance != null)
			{
				HomeActionsUIController.Instance.Open();
			}
			SetInfoWindow(false);
		}

		public void Grab()
		{
			if (GeneralActions.Instance != null)
			{
				GeneralActions.Instance.PlyerGrabTheVictim();
			}
			if (GrabButton != null)
			{
				GrabButton.Press();
			}
			// The flag is read before it flips. Starting from false, the first Grab hides the eat
			// group and the second shows it. In grab-only mode the group stays hidden.
			EatGroup.SetActive(!_isGrabbingTheCub && _isGrabbing);
			_isGrabbing = !_isGrabbing;
		}
	}
}
