/*
 * Button that opens the challenge panel, hidden while the saved story progression is below 3.
 * Initialise links it to a ChallengeViewPanel and enables reloading. A click may preload an
 * interstitial ad, then opens the panel through the parent canvas, plays a sound and pulses the
 * visual.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FMODUnity;
using UnityEngine;

public class ChallengeOpenButton : MonoBehaviour
{
    public GameObject       Root;
    public SplashCanvas     Parent;
    public GameObject       Visual;

    private ChallengeViewPanel m_challengeRoot;
    
    public void Awake()
    {
        //ne rien afficher si on a pas assez joué
        if (ObscuredPrefs.GetInt("StoryProgression", 0) < 3) {Root.SetActive(false);}
    }
    public void Initialise(Player player, ChallengeViewPanel ChallengeRoot)
    {
        //ne rien afficher si on a pas assez joué
        if (ObscuredPrefs.GetInt("StoryProgression", 0) < 3) {Root.SetActive(false);}
        m_challengeRoot = ChallengeRoot;
        // Enables reloading on the panel's challenge root each time the button is set up.
        m_challengeRoot.ChallengeRoot.CanReload = true;
    }

    public void OnClic()
    {
        
        // Preloads an interstitial only when ads have not been removed.
        if(!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAd();
        }
        Parent.OpenChallenge();
        
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
        
        TweenScale.AddTween(Visual,
                            Vector3.one * .8f,
                            Vector3.one * 1,
                            .15f).UnscaledTime = true;
    }
}
