/*
 * Pairs a language name with its localized value, which starts empty.
 */
namespace Cyvatix.Localization {
    [System.Serializable]
    public class KeyData {
        public string Language;
        public string Value;

        public KeyData() {
            Value = string.Empty;
        }
    }
}
