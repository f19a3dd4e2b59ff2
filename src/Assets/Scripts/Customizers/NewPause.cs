/*
 * Wires this object's Button to pause the game. It prefers the in-game UI manager when one is
 * found and otherwise falls back to the shop UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewPause : MonoBehaviour
{
    Button pauseBut;
    UIManagerGame uIManagerGame;
    UIManagerShop uIManagerShop;
    void Awake()
    {
        pauseBut = GetComponent<Button>();
        uIManagerGame = FindObjectOfType<UIManagerGame>();
        uIManagerShop = FindObjectOfType<UIManagerShop>();
        if (uIManagerGame != null)
        {
            // The early return keeps the shop handler from also being added when the game manager
            // exists.
            pauseBut.onClick.AddListener(() => uIManagerGame.Pause(true));
            return;
        }
        pauseBut.onClick.AddListener(() => uIManagerShop.Pause(true));
    }
}
