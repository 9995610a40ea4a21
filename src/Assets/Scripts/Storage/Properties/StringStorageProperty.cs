/*
 * Wraps one LocalStorage string key as a property. The first read loads the value and caches it,
 * and later reads return the cache. Each write updates the cache and the storage first, then tells
 * the subscribers.
 */
using UnityEngine;

namespace Assets.Scripts.Storage.Properties {

    /// <summary>
    /// String backed by storage with a cached read.
    /// </summary>
    public class StringStorageProperty : BaseProperty<string> {
        private readonly string _key;
        private readonly string _defaultValue;
        private string _cacheVal;

        private System.Action<string> _action;

        public StringStorageProperty(string key, string defaultValue = "") {
            _key = key;
            _defaultValue = defaultValue;
        }

        public override string Value {
            get {
                // Null means "not loaded yet", so setting Value to null makes the next read ask
                // LocalStorage again; an empty string counts as loaded and is kept.
                if (_cacheVal == null) {
                    _cacheVal = LocalStorage.GetString(_key, _defaultValue);
                }
                return _cacheVal;
            }
            set {
                _cacheVal = value;
                LocalStorage.SetString(_key, value);
                // Subscribers get the new value after it is stored, with no check for a change, so
                // writing the same value notifies them again.
                if (_action != null)
                    _action(value);
            }
        }

        /// <summary>
        /// Lets the property be used where a string is expected.
        /// </summary>
        public static implicit operator string(StringStorageProperty prop) {
            // Reading from a null property throws a NullReferenceException here.
            return prop.Value;
        }

        public override void Subscribe(System.Action<string> action) {
            // Delegate combination: subscribing the same action twice calls it twice, and each
            // Unsubscribe removes one of those entries.
            _action += action;
        }

        public override void Unsubscribe(System.Action<string> action) {
            _action -= action;
        }
    }
}
