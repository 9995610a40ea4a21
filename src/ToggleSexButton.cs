/*
 * Styles a sex toggle as selected or not, and records the player's sex when the toggle turns on.
 */
using Velnotia;
using UnityEngine;
using UnityEngine.UI;

public class ToggleSexButton : MonoBehaviour 
{
	public Sex sex;

	private Toggle _toggle;
	private Image _image;

	public Color Active;
	public Color InActive;

	void Start () 
	{
		_toggle = GetComponent<Toggle>();
		_image = GetComponent<Image>();

		// Applies the starting state once before listening, so the look matches the toggle from
		// the start; a toggle that is off shrinks to 0.9 scale and takes the InActive color.
		OnValeChanged (_toggle.isOn);
		_toggle.onValueChanged.AddListener(OnValeChanged);
	}
	
	void OnDestroy ()
	{
		_toggle.onValueChanged.RemoveListener( OnValeChanged );
	}

	void OnValeChanged (bool state)
	{
		gameObject.transform.localScale = !state ? new Vector3 (0.9f, 0.9f, 0.9f) : Vector3.one;
		_image.color = !state ? InActive : Active;

		// Only a toggle that is or turns on decides the saved sex.
		if (state)
			RpgData.IsPlayerBoy = sex == Sex.Boy;

	}
}
