/*
 * Opens the route into the shop and keeps its badge up to date. Initialise wires the shop's buy
 * button so each successful purchase re-runs Refresh. Refresh recomputes badges with the player's
 * first-upgrade state as the flag and notifies the player UI. Restarting either shows an
 * interstitial ad or goes straight on, then reloads the first loaded scene with the shop set to
 * open on load.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ToShopButton : MonoBehaviour, ICollectionPastille
{
    public ShopRoot ShopRoot;
    public GameObject Pastille;
    public TweenScale Animation;
    public PlayerUIRoot playerUI;
    public bool OnGameOver = false;
    public GameObject BG;

    private Player m_player;

    public void Awake()
    {
        // With no stored BotCount (read as 0), the parent object is hidden and the background
        // destroyed.
        if (ObscuredPrefs.GetInt("BotCount", 0) == 0)
        {
            gameObject.transform.parent.gameObject.SetActive(false);
            Destroy(BG);
        }
    }

    public bool NeedShowPastille(bool hasMagnetor)
    {
        bool needShow = ShopRoot.NeedShowPastille(hasMagnetor);

        Pastille.SetActive(needShow);

        if (Animation != null)
        {
            Animation.enabled = needShow;
        }

        return needShow;
    }

    public void Initialise(Player player)
    {
        m_player = player;
        ShopRoot.BuyButton.OnBuySomething = () => { Refresh(); };
        // Passing the first-upgrade state here also stores ShopRoot's flag, which OpenShop and
        // OnPlayClic depend on.
        NeedShowPastille(m_player.Charac.HasFirstUpgrade());
    }

    public void RestartPlayAction()
    {
        // The ad is skipped when the ad cleaner is owned or no interstitial is possible.
        // Otherwise, the ad's completion callback continues the restart.
        if (!PurchaseSaver.HasAdCleaner() && AdManager.Instance != null && AdManager.Instance.CanHaveInterstitial())
        {
            AdManager.Instance.ShowInterstitial(RestartPlayActionValidate);
        }
        else
        {
            RestartPlayActionValidate();
        }
    }

    public void RestartPlayActionValidate()
    {
        LevelControler.s_openShopOnLoad = true;
        TimeManager.instance.SetTimeScale(1f, float.MaxValue);
        // Reloads scene index 0. A "Tuto" scene is replaced by "Endless", so the restart never
        // returns to the tutorial.
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name;
        if (sceneName == "Tuto")
        {
            sceneName = "Endless";
        }
        LoadingScene.instance.LoadScene(sceneName, "UI_LOADING");
        AudioControler.instance.StopMusic();
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_ClickOn_01");
    }

    public void Refresh()
    {
        NeedShowPastille(m_player.Charac.HasFirstUpgrade());
        playerUI.CharacChanged();
    }
}
