/*
 * Makes a UI arrow sway back and forth along its own right axis around the position given to Init,
 * using a sine of the time since it was created.
 */
using UnityEngine;

public class PulsationArrow : MonoBehaviour
{
    [SerializeField] private float x = 6.5f;
    [SerializeField] private float y = 25f;

    private float timeLife;
    private Vector3 startPos;
    private bool isMinigame;

    public void Init(Vector3 pos, bool minigame = false)
    {
        isMinigame = minigame;
        if(!minigame)
        {
            GetComponent<RectTransform>().position = pos;
        }
        else
        {
            GetComponent<RectTransform>().position = pos;
        }
        startPos = pos;
    }
    private void Update()
    {
        timeLife += Time.deltaTime;

        if (isMinigame)
        {
            GetComponent<RectTransform>().position = startPos + Sinusoide(x, y) * GetComponent<RectTransform>().right;
        } 
        else
        {
            GetComponent<RectTransform>().position = startPos + Sinusoide(x,y) * GetComponent<RectTransform>().right;
        }
        
    }
    /// <summary>
    /// Gives the offset y·sin(x·t). With the defaults x 6.5 and y 25, the arrow swings ±25 units
    /// with a period of 2π/6.5, about 0.97 s.
    /// </summary>
    public float Sinusoide(float x, float y)
    {
        return y * Mathf.Sin(x * timeLife);
    }

}
