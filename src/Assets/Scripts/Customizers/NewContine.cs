/*
 * Wires this object's Button to unpause the game. It prefers the in-game UI manager when one is
 * found and otherwise falls back to the shop UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewContine : MonoBehaviour
{
    Button contBut;
    UIManagerGame uIManagerGame;
    UIManagerShop uIManagerShop;
    void Awake()
    {
        contBut = GetComponent<Button>();

        uIManagerGame = FindObjectOfType<UIManagerGame>();
        uIManagerShop = FindObjectOfType<UIManagerShop>();
        if (uIManagerGame != null)
        {
            // The early return keeps the shop handler from also being added when the game manager
            // exists.
            contBut.onClick.AddListener(() => uIManagerGame.Unpause(true));
            return;
        }
        contBut.onClick.AddListener(() => uIManagerShop.Unpause(true));
    }
}
