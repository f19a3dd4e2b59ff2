/*
 * One localization key: a name, an integer Length and its per-language entries, which start as an
 * empty list.
 */
using System.Collections.Generic;

namespace Cyvatix.Localization {
    [System.Serializable]
    public class Key {
        public string Name;
        public int Length;
        public List<KeyData> Data;

        public Key() {
            Name = string.Empty;
            Data = new List<KeyData>();
        }
    }
}
