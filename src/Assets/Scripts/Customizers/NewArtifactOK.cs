/*
 * On Awake, wires this object's Button so a click hides the artifact shop, provided an
 * ArtifactManager exists in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewArtifactOK : MonoBehaviour
{
    Button butArtif;
    ArtifactManager artifactManager;
    void Awake()
    {
        butArtif = GetComponent<Button>();
        artifactManager = FindObjectOfType<ArtifactManager>();

        if (artifactManager != null)
        {
            butArtif.onClick.AddListener(artifactManager.HideArtifactShop);
        }
    }
}
