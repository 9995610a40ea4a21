/*
 * A bool setting kept under a LocalStorage key, with an in-memory cache and change subscribers.
 */
using UnityEngine;

namespace Assets.Scripts.Storage.Properties {
    public class BoolStorageProperty : BaseProperty<bool> {
        private readonly string _key;
        private readonly bool _defaultValue;
        private bool? _cacheVal;

        private System.Action<bool> _action;

        public BoolStorageProperty(string key, bool defaultValue = false) {
            _key = key;
            _defaultValue = defaultValue;
        }

        public override bool Value {
            get {
                // The first read loads from storage or the default; after that only the cache is
                // used, so writes made straight through LocalStorage with the same key are not
                // seen.
                if (_cacheVal == null) {
                    _cacheVal = LocalStorage.GetBool(_key, _defaultValue);
                }
                return _cacheVal.Value;
            }
            set {
                // Cache, storage and subscribers are all updated on every set, even when the value
                // did not change.
                _cacheVal = value;
                LocalStorage.SetBool(_key, value);
                if (_action != null)
                    _action(value);
            }
        }

        /// <summary>
        /// Lets the property stand where a bool is expected; a null prop throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator bool(BoolStorageProperty prop) {
            return prop.Value;
        }

        public override void Subscribe(System.Action<bool> action) {
            _action += action;
        }

        public override void Unsubscribe(System.Action<bool> action) {
            _action -= action;
        }
    }
}
