/*
 * Holds a localization project as a Unity asset: its language names and its groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cyvatix.Localization {
    public class Project : ScriptableObject {
        public List<string> Languages = new List<string>();
        public List<Group> Groups = new List<Group>();
    }
}
