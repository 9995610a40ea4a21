/*
 * Binds a UI component to a public static BaseProperty<T> field picked in the inspector by a
 * "Class.Field" path. On each enable it finds the field by reflection, sends the current value to
 * UpdateInternal, then subscribes so every later set of the property reaches the subclass.
 * Disabling removes that subscription, so a disabled binding gets no updates.
 */
using Assets.Scripts.Storage.Properties;
using System;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.Storage.Bindings {
    public abstract class BaseBinding<T> : MonoBehaviour {

        private static UnityLogger.ILog Log = UnityLogger.LogManager.GetLogger("BaseBinding");
        
        /// <summary>
        /// Must split into exactly two parts on '.', for example "Settings.Volume" gives class
        /// "Settings" and field "Volume"; a class path with a namespace, such as "A.B.C", gives
        /// three parts and is rejected.
        /// </summary>
        public string Path;
        private bool _inited;
        private BaseProperty<T> _prop;

        private void Init() {
            if (!_inited) {
                var s = Path.Split('.');
                if (s.Length != 2) {
                    Log.Err("Path is incorrect");
                    return;
                }

                var cls = s[0];
                var field = s[1];
                // Type.GetType with a plain name only searches the calling assembly and mscorlib.
                Type t = System.Type.GetType(cls);
                if (t != null) {
                    const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
                    FieldInfo fieldInfo = t.GetField(field, flags);
                    if (fieldInfo != null) {
                        var fieldValue = fieldInfo.GetValue(null);
                        // The field must hold a BaseProperty of exactly this T; otherwise _prop
                        // stays null and the binding does nothing.
                        _prop = fieldValue as BaseProperty<T>;
                        if (_prop == null)
                            Log.ErrF("Field {0} has incorrect type", field);
                    }
                    else
                        Log.ErrF("Field not found: {0}", field);
                }
                else
                    Log.ErrF("Class not found: {0}", cls);
            }
        }

        protected virtual void OnEnable() {
            Init();
            if (_prop != null) {
                UpdateInternal(_prop.Value);
                _prop.Subscribe(UpdateInternal);
            }
        }

        protected virtual void OnDisable() {
            if (_prop != null) {
                _prop.Unsubscribe(UpdateInternal);
            }
        }

        public abstract void UpdateInternal(T value);
    }
}
