using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Velnotia.RPG
{
	/// <summary>
	/// A skill button with a cooldown: Invoke runs the skill (OnInvoke) and locks the button for
	/// cooldown seconds, the bar showing the time left.
	/// </summary>
	public abstract class TimedButton : AbstractButton
	{
		public float cooldown = 5f;
		public UnityEvent OnInvoke;
		public ProgressBar cooldownBar;

		private Button _btn;
		private float _timeLeft;
		private bool _coolingDown;

		/// <summary>
		/// The Button AbstractButton requires on this object.
		/// </summary>
		public Button Btn
		{
			get
			{
				if (_btn == null)
				{
					_btn = GetComponent<Button>();
				}
				return _btn;
			}
		}

		protected void Invoke()
		{
			if (OnInvoke != null)
			{
				OnInvoke.Invoke();
			}

			Btn.interactable = false;
			_timeLeft = cooldown;
			_coolingDown = true;
			ShowTimeLeft();
		}

		void Update()
		{
			if (!_coolingDown)
				return;

			_timeLeft -= Time.deltaTime;
			if (_timeLeft <= 0)
			{
				_timeLeft = 0;
				_coolingDown = false;
				Btn.interactable = true;
			}
			ShowTimeLeft();
		}

		private void ShowTimeLeft()
		{
			if (cooldownBar != null)
			{
				cooldownBar.SetProgress(cooldown > 0 ? _timeLeft / cooldown : 0);
			}
		}
	}
}
