/*
 * Declares the BaseProperty<T> contract, a value that can be read and written and that notifies
 * subscribers, and its int form stored through LocalStorage with a lazily filled cache.
 */
using UnityEngine;

namespace Assets.Scripts.Storage.Properties {

    /// <summary>
    /// Each action passed to Subscribe gets the new value whenever Value is set; BaseBinding uses
    /// this to refresh UI.
    /// </summary>
    public abstract class BaseProperty<T> {
        public abstract T Value { get; set; }

        public abstract void Subscribe(System.Action<T> action);

        public abstract void Unsubscribe(System.Action<T> action);
    }

    public class IntStorageProperty : BaseProperty<int> {
        private readonly string _key;
        private readonly int _defaultValue;
        private int? _cacheVal;

        private System.Action<int> _action;

        public IntStorageProperty(string key, int defaultValue = 0) {
            _key = key;
            _defaultValue = defaultValue;
        }

        public override int Value {
            get {
                // The first read loads from storage or the default; after that only the cache is
                // used, so writes made straight through LocalStorage with the same key are not
                // seen.
                if (_cacheVal == null) {
                    _cacheVal = LocalStorage.GetInt(_key, _defaultValue);
                }
                return _cacheVal.Value;
            }
            set {
                // The cache is updated before subscribers run, so a subscriber that reads Value
                // sees the new number.
                _cacheVal = value;
                LocalStorage.SetInt(_key, value);
                if (_action != null)
                    _action(value);
            }
        }

        /// <summary>
        /// Lets the property stand where an int is expected; a null prop throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator int(IntStorageProperty prop) {
            return prop.Value;
        }

        public override void Subscribe(System.Action<int> action) {
            _action += action;
        }

        public override void Unsubscribe(System.Action<int> action) {
            _action -= action;
        }
    }
}
