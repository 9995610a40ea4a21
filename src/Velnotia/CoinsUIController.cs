/*
 * Shows the coin balance, the meat count and a doubler marker from RpgData. The view refreshes on
 * RpgData's change events, which are subscribed only while the component is enabled, and also on
 * enable, start and open. The coins button opens the shop, and the highlight methods switch on an
 * icon animator for a short time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
	public class CoinsUIController : AbstractUIConroller
	{
		public static CoinsUIController Instance;
		public Text Coins;
		public Text Meat;
		public Animator MeatIconAnimator;
		public Animator CoinIconAnimator;
		public GameObject X2;

		private void OnEnable()
		{
			RpgData.OnBalanceChanged += OnBalanceChanged;
			RpgData.OnMeatCountChanged += OnMeatCountChanged;
			RpgData.OnDoublerChanged += OnDoublerChanged;

			UpdateView();
		}

		private void OnDisable()
		{
			RpgData.OnBalanceChanged -= OnBalanceChanged;
			RpgData.OnMeatCountChanged -= OnMeatCountChanged;
			RpgData.OnDoublerChanged -= OnDoublerChanged;
		}

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			UpdateView();
		}

		public override void Open()
		{
			base.Open();
			UpdateView();
		}

		private void UpdateView()
		{
			OnBalanceChanged();
			OnMeatCountChanged();
			OnDoublerChanged();
		}

		public void OnCoinsBtnAction()
		{
			if (ShopUIController.Instance != null)
			{
				ShopUIController.Instance.Open();
			}
		}

		public void HiglightMeatIcon()
		{
			// Enables the animator for 3 seconds. A second call before then starts another
			// coroutine, and whichever coroutine finishes first disables the animator.
			StartCoroutine(scaleMeatIcon(3));
		}

		private IEnumerator scaleMeatIcon(float time)
		{
			MeatIconAnimator.enabled = true;
			yield return new WaitForSeconds(time);
			MeatIconAnimator.enabled = false;
		}

		public void HiglightCoinIcon()
		{
			StartCoroutine(scaleCoinIcon(3));
		}

		private IEnumerator scaleCoinIcon(float time)
		{
			CoinIconAnimator.enabled = true;
			yield return new WaitForSeconds(time);
			CoinIconAnimator.enabled = false;
		}

		private void OnBalanceChanged()
		{
			Coins.text = RpgData.CoinsAmount.ToString();
		}

		private void OnMeatCountChanged()
		{
			// Writes current over max; for example, 12 and 20 give "12/20".
			Meat.text = String.Format("{0}/{1}", RpgData.MeatCount, RpgData.MeatCountMax);
		}

		private void OnDoublerChanged()
		{
			// The marker is only switched on here, when the multiplier is above 1; nothing in this
			// class hides it.
			if (RpgData.MultyplierCoinsAndExperience > 1)
			{
				X2.SetActive(true);
			}
		}
	}
}
