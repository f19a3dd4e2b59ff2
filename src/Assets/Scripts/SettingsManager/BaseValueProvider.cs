/*
 * Holds one named value fixed at construction; ProfilesManager passes an array of these to
 * Settings.Create to build fresh settings.
 */
namespace Cyvatix.Profiles {
    public class BaseValueProvider {
        private string name;
        private object value;
        public string Name {
            get { return name; }
        }

        public BaseValueProvider(string name, object value) {
            this.name = name;
            this.value = value;
        }

        public object GetValue() {
            return value;
        }
    }
}
