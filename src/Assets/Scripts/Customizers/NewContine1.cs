/*
 * In Start, wires this object's Button to the scene's LevelInitManager.Continue so a click
 * continues the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewContine1 : MonoBehaviour
{
    Button but_continue;
    LevelInitManager levelInitManager;
    private void Start()
    {
        levelInitManager = FindObjectOfType<LevelInitManager>();
        but_continue = GetComponent<Button>();
        but_continue.onClick.AddListener(levelInitManager.Continue);
    }
}
