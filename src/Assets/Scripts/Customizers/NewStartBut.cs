/*
 * On Awake, wires this object's Button to start the level through the scene's ShopInitManager, if
 * one is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewStartBut : MonoBehaviour
{
    Button startButt;
    ShopInitManager shopInitManager;
    void Awake()
    {
        startButt = GetComponent<Button>();
        shopInitManager = FindObjectOfType<ShopInitManager>();

        if (shopInitManager != null)
        {
            startButt.onClick.AddListener(shopInitManager.UIStartLevel);
        }
    }
}
