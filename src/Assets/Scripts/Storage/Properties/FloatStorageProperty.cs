/*
 * A float setting kept under a LocalStorage key, with an in-memory cache and change subscribers.
 */
using UnityEngine;

namespace Assets.Scripts.Storage.Properties {

    public class FloatStorageProperty : BaseProperty<float> {
        private readonly string _key;
        private readonly float _defaultValue;
        private float? _cacheVal;

        private System.Action<float> _action;

        public FloatStorageProperty(string key, float defaultValue = 0.0f) {
            _key = key;
            _defaultValue = defaultValue;
        }

        public override float Value {
            get {
                // The first read loads from storage or the default; after that only the cache is
                // used, so writes made straight through LocalStorage with the same key are not
                // seen.
                if (_cacheVal == null) {
                    _cacheVal = LocalStorage.GetFloat(_key, _defaultValue);
                }
                return _cacheVal.Value;
            }
            set {
                // Cache, storage and subscribers are all updated on every set, even when the value
                // did not change.
                _cacheVal = value;
                LocalStorage.SetFloat(_key, value);
                if (_action != null)
                    _action(value);
            }
        }

        /// <summary>
        /// Lets the property stand where a float is expected; a null prop throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator float(FloatStorageProperty prop) {
            return prop.Value;
        }

        public override void Subscribe(System.Action<float> action) {
            _action += action;
        }

        public override void Unsubscribe(System.Action<float> action) {
            _action -= action;
        }
    }
}
