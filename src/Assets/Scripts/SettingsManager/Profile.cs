/*
 * A serializable profile holding only a name, which only the constructor sets.
 */
namespace Cyvatix.Profiles {
    [System.Serializable]
    public class Profile : PersistentObject {
        private string name;
        public string Name {
            get { return name; }
        }

        public Profile(string name) {
            this.name = name;
        }
    }
}
