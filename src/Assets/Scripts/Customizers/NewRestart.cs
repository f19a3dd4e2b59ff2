/*
 * In Start, wires this object's Button to the scene's LevelInitManager.Replay so a click restarts
 * the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewRestart : MonoBehaviour
{
    Button but_restart;
    LevelInitManager levelInitManager;
    private void Start()
    {
        levelInitManager = FindObjectOfType<LevelInitManager>();
        but_restart = GetComponent<Button>();
        but_restart.onClick.AddListener(levelInitManager.Replay);
    }
}
