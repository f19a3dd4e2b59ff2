/*
 * A named set of localization keys that share one resource type; a new group is unnamed, empty and
 * of type TEXT.
 */
using System.Collections.Generic;

namespace Cyvatix.Localization {
    [System.Serializable]
    public class Group {
        public string Name;
        public ResourceType Type;
        public List<Key> Keys;

        public Group() {
            Name = string.Empty;
            Type = ResourceType.TEXT;
            Keys = new List<Key>();
        }
    }
}
