/*
 * Concrete bindings that write an int or string property value into a Text component on the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Storage.Bindings.UGUI {

	[RequireComponent(typeof(Text))]
	public class IntBinding : BaseBinding<int> {

		private static UnityLogger.ILog Log = UnityLogger.LogManager.GetLogger("IntBinding");

		private Text _label;
		
		/// <summary>
		/// Unity calls Awake before OnEnable, so _label is set before the base class sends the
		/// first value.
		/// </summary>
		private void Awake() {
            _label = GetComponent<Text>();
		}
		
		public override void UpdateInternal(int value) {
			_label.text = value.ToString();
		}
	}

	public class StringBinding : BaseBinding<string> {
		private Text _label;
		
		private void Awake() {
			_label = GetComponent<Text>();
		}
		
		public override void UpdateInternal(string value) {
			_label.text = value;
		}
	}
}
