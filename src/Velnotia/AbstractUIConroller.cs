/*
 * Base for the UI windows, each of which shows or hides its Root object. Open and Close also play
 * a click sound, and Open then calls the OnOpened hook.
 */
using UnityEngine;

namespace Velnotia
{
	public abstract class AbstractUIConroller : MonoBehaviour
	{
		public GameObject Root;

		public virtual void Open()
		{
			GlobalAudioManager.PlaySound("click");
			Root.SetActive(true);
			OnOpened();
		}

		public virtual void Close()
		{
			GlobalAudioManager.PlaySound("click");
			Root.SetActive(false);
		}

		public void SetInfoWindow(bool state)
		{
			Root.SetActive(state);
		}

		public virtual void OnOpened(){}
	}
}
