/*
 * Singleton that owns the ham shown in the feeding view and the meat counter text. InitMeatSprite
 * destroys the previous ham, shows the meat root, spawns a ham if any meat is stored and refreshes
 * the counter. Eat spends one meat, spawns the next ham, raises OnEat, feeds the current cub and
 * refreshes the counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia {

	public class FeedController : MonoBehaviour {

		public static FeedController Instance;

		public Action OnEat;

		public Transform positionOfHam;

		public GameObject RootMeat;
		public GameObject HamInstnce;

		public Text counter;

		GameObject _lastHam;

		void Awake(){
			Instance = this;
		}

		public void InitMeatSprite(){

			if (_lastHam != null) {
				Destroy (_lastHam);
			}

			RootMeat.SetActive (true);

			if (RpgData.MeatCount > 0) {
				InstantiateMeat ();
			} 

			UpdateMeatNumber ();
		}

		public void ShowHint(string key){

			if (OutOfFoodUIController.I != null) {
				OutOfFoodUIController.I.Open ();
			}
		}

		/// <summary>
		/// With no meat left nothing is eaten: subscribers and the cub feeding do not run.
		/// </summary>
		public void Eat(){
			if (RpgData.MeatCount > 0) {
				RpgData.ReduceMeat (1);

				// Example: with 2 meat, eating leaves 1 and spawns another ham; with 1 meat, it
				// leaves 0 and no ham appears.
				if (RpgData.MeatCount >= 1) {
					InstantiateMeat ();
				}

				AnalyticsController.FeedChildFood ();

			} else {
				Debug.Log ("cant' eat there are no food availble");
				return;
			}

			if (OnEat != null) {
				OnEat ();
			} else {
				Debug.Log ("No OnEat subscribers");
			}

			CubSystem.FeedCurrentCub();

			UpdateMeatNumber ();
		}
			

		void InstantiateMeat(){
			_lastHam = Instantiate (HamInstnce, positionOfHam, false);
		}

		void UpdateMeatNumber(){
			counter.text = RpgData.MeatCount + string.Empty;
		}
	}
}
