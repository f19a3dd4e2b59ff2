using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectsManager : LocalSingletonBehaviour<EffectsManager>
{
    // The full-screen image that covers the scene; it is switched off while transparent so it lets clicks through.
    [SerializeField] private Image fadeImage;
    [SerializeField] private float fadeDuration = 0.5f;

    // Pool indexes of the coin a client drops, of the money shown above a client who paid, of the combo shown and of
    // an achievement shown at the level's end.
    [SerializeField] private int coinIndex;
    [SerializeField] private int successIndex;
    [SerializeField] private int comboIndex;
    [SerializeField] private int achievmentIndex;

    private Coroutine fade;
    private bool isFading;

    private GameObject canvasUI;
    // Coins from their drop until they are taken or gone; the success and achievement elements the pool has given.
    private readonly List<DropObject> drops = new List<DropObject>();
    private readonly List<GameObject> shownElements = new List<GameObject>();

    // The scene's UI canvas, parent of the flying UI elements.
    public GameObject CanvasUI
    {
        get
        {
            if (canvasUI == null)
            {
                canvasUI = GameObject.Find("CanvasUI");
            }
            return canvasUI;
        }
    }

    public override void DoAwake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SuccessCombo");
    }

    // The same action again: the combo flies up from where it was done.
    private void SuccessCombo(Notification notification)
    {
        var data = (DataCombo)notification.data;
        GameObject element = LocalSingletonBehaviour<ObjectPool>.I.GetItem(comboIndex, CanvasUI.transform);
        element.transform.position = data.Position;
        element.GetComponent<UIComboElement>().Init(data.ValueCombo);
    }

    // Covers the screen at once.
    public void StartForceIn()
    {
        StopFade();
        SetFadeAlpha(1f);
    }

    // Covers the screen.
    public void StartFadeIn()
    {
        StartFade(1f);
    }

    // Uncovers the screen.
    public void StartFadeOut()
    {
        StartFade(0f);
    }

    public IEnumerator WaitForEndEffects()
    {
        return WaitForEndEffects(true);
    }

    // withLevelEffects: also wait for the level's effects in motion (menus, map and shop have none).
    public IEnumerator WaitForEndEffects(bool withLevelEffects)
    {
        while (isFading || (withLevelEffects && EffectsIsExist(false)))
        {
            yield return null;
        }
    }

    // The money earned, flying up from the client.
    public void SuccessOrder(ClientController client, int money)
    {
        GameObject element = LocalSingletonBehaviour<ObjectPool>.I.GetItem(successIndex, CanvasUI.transform);
        element.transform.position = client.SuccessTipPoint.transform.position;
        element.GetComponent<UISuccessClientElement>().Init(money);
        AddShown(element);
    }

    // Tips by the client's mood.
    public void DropCoin(ClientController client)
    {
        CoinObject coin = GetCoin(client);
        coin.Init(client.PointDrop.transform.position, client.CurrentClient);
        coin.StartMoveToPointDrop();
    }

    public void DropCoin(ClientController client, int value)
    {
        CoinObject coin = GetCoin(client);
        coin.Init(client.PointDrop.transform.position, value);
        coin.StartMoveToPointDrop();
    }

    public void RemoveMeFromDrop(GameObject drop)
    {
        drops.Remove(drop.GetComponent<DropObject>());
    }

    // Each achievement that reached a new target during the level flies up, one under the other.
    public void ShowAchievments()
    {
        string[] raised = LocalSingletonBehaviour<AchievementManager>.I.Raised.ToArray();
        List<Achievment> achievments = GlobalSingletonBehaviour<UserData>.I.GetAchievments(raised);
        for (int i = 0; i < achievments.Count; i++)
        {
            GameObject element = LocalSingletonBehaviour<ObjectPool>.I.GetItem(achievmentIndex, CanvasUI.transform);
            element.transform.localPosition = Vector3.down * 100f * i;
            element.GetComponent<UIAchievment>().Init(achievments[i]);
            element.GetComponent<UIElementFlying>().Restore();
            element.GetComponent<UIElementFlying>().StartFly();
            AddShown(element);
        }
    }

    // withLyingDrops: also count the coins that lie waiting to be taken, not only those falling or flying.
    public bool EffectsIsExist(bool withLyingDrops)
    {
        return shownElements.Exists(element => element.activeSelf) ||
            drops.Exists(drop => withLyingDrops || !IsLying(drop));
    }

    private void AddShown(GameObject element)
    {
        if (!shownElements.Contains(element))
        {
            shownElements.Add(element);
        }
    }

    private CoinObject GetCoin(ClientController client)
    {
        CoinObject coin = LocalSingletonBehaviour<ObjectPool>.I.GetItem(coinIndex).GetComponent<CoinObject>();
        coin.transform.position = client.transform.position;
        drops.Add(coin);
        return coin;
    }

    // A drop lies once it has landed and can be taken (its collider is on until it is taken).
    private static bool IsLying(DropObject drop)
    {
        return drop.IsAppear && drop.GetComponent<Collider>().enabled;
    }

    private void StartFade(float targetAlpha)
    {
        StopFade();
        isFading = true;
        fade = StartCoroutine(Fade(targetAlpha));
    }

    private void StopFade()
    {
        if (fade != null)
        {
            StopCoroutine(fade);
            fade = null;
        }
        isFading = false;
    }

    // Runs in unscaled time, so a paused game fades as well.
    private IEnumerator Fade(float targetAlpha)
    {
        float startAlpha = fadeImage.color.a;
        for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime / fadeDuration)
        {
            SetFadeAlpha(Mathf.Lerp(startAlpha, targetAlpha, t));
            yield return null;
        }
        SetFadeAlpha(targetAlpha);
        isFading = false;
    }

    private void SetFadeAlpha(float alpha)
    {
        Color color = fadeImage.color;
        color.a = alpha;
        fadeImage.color = color;
        fadeImage.gameObject.SetActive(alpha > 0f);
    }
}
