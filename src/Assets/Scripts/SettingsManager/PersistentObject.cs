/*
 * Stores values of any type by key; GetValue gives default(T) for a missing key and throws
 * InvalidCastException for a value of another type.
 */
using System.Collections.Generic;

namespace Cyvatix.Profiles {
    [System.Serializable]
    public class PersistentObject {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public T GetValue<T>(string key) {
            object value;
            if (values.TryGetValue(key, out value)) {
                return (T)value;
            }
            return default(T);
        }

        public void SetValue(string key, object value) {
            values[key] = value;
        }
    }
}
