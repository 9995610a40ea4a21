/*
 * Plays a love effect window for a fixed 5 seconds. After 2.5 seconds it calls OnLoveEffectMiddle;
 * after another 2.5 it hides Root and calls OnLoveEffectFinished. Callers set both callbacks
 * before calling Open.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Velnotia
{
	public class MakeLoveUIController : AbstractUIConroller
	{
		private const float MakeLoveTime = 5f;
		public static MakeLoveUIController Instance;
		public Action OnLoveEffectFinished;
		public Action OnLoveEffectMiddle;

		private void Awake()
		{
			Instance = this;
		}

		public override void Open()
		{
			SetInfoWindow(true);
			StartCoroutine(showFadeInOut(MakeLoveTime));
		}

		private IEnumerator showFadeInOut(float time)
		{
			yield return new WaitForSeconds(time / 2);
			// Either callback may be null, and a null one is skipped.
			if (OnLoveEffectMiddle != null)
			{
				OnLoveEffectMiddle.Invoke();
			}
			yield return new WaitForSeconds(time / 2);
			SetInfoWindow(false);
			if (OnLoveEffectFinished != null)
			{
				OnLoveEffectFinished.Invoke();
			}
		}
	}
}
