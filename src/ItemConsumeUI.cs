/*
 * Shows a full-screen popup for a consumed item or a bought shop upgrade: it plays a sound, sets
 * the sprite, freezes game time and runs a scale and fade coroutine driven by unscaled time.
 * ConsumeItem picks the sprite and sound, PlayAnimation fades in, holds, then fades out, and
 * OnAnimationFinished hides the root and either starts the next queued item or restores time scale
 * 1. Items requested while an animation runs wait in m_ItemToShow, and Update raises a one-frame
 * skip flag on a left click that cuts the hold short.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class ItemConsumeUI : MonoBehaviour
{
    public GameObject Root;
    public Image Fader;
    public float faderAlphaMultiplier;
    public Image Visual;
    public float visualAlphaMultiplier;
    public Transform VisualTransform;
    public float visualScaleMultiplier;

    public AnimationCurve scaleInCurve;
    public AnimationCurve scaleOutCurve;

    public float duration;
    public float waitDuration;
    
    public ParticleSystem[] particles;

    [Header("Sprites")]
    public Sprite ShieldVisual;
    public Sprite ReactorDrinkVisual;
    public Sprite FuelDrinkVisual;
    public Sprite CashVisual;
    public Sprite SmallGold;
    public Sprite MediumGold;
    public Sprite LargeGold;
    public Sprite Lootbox;

    [Header("Shop")]
    public float FaderAlphaShopMul;
    public GameObject FillPanel;
    public RectTransform FillImage;
    public Image Arrow;
    public Text ProgressionLabel;

    /// <summary>
    /// Target fill width and label text that the shop animation grows toward; set by the shop
    /// overload of ConsumeItem and read in ShopSpecificAnimation.
    /// </summary>
    private Vector2 m_finalSize;
    private string m_finalText;
    
    private bool m_shopMode;
    /// <summary>
    /// Last item started through the enum overload; OnAnimationFinished reads it to decide whether
    /// to play the shield disappearance sound.
    /// </summary>
    private ItemConsumeType m_curentItem;
    /// <summary>
    /// Shield sound handle, the only item sound kept as an instance so it can be stopped and
    /// released when the popup closes.
    /// </summary>
    private FMOD.Studio.EventInstance m_itemSound; 

    /// <summary>
    /// First-in, first-out queue of items requested during an animation; each finished popup shows
    /// and removes the first entry.
    /// </summary>
    public List<ItemConsumeType> m_ItemToShow;

    /// <summary>
    /// True from the first frame of PlayAnimation until OnAnimationFinished; makes the enum
    /// overload queue instead of starting a second coroutine.
    /// </summary>
    private bool m_inAnimation;
    private bool m_skipAnimation;

    /// <summary>
    /// Full size of the fill bar as laid out in the scene, cached in Awake before any upgrade
    /// resizes it; every fill width is a fraction of this width.
    /// </summary>
    private Vector2 m_fillSize;
    public void Awake()
    {
        Root.SetActive(false);
        m_ItemToShow = new List<ItemConsumeType>();
        m_fillSize = FillImage.sizeDelta;
    }

    public void ConsumeItem(ItemConsumeType bonusType)
    {
        // During an animation the item is only queued; it plays later from OnAnimationFinished
        // with the same sprite and sound choices.
        if (m_inAnimation)
        {
            m_ItemToShow.Add(bonusType);
            return;
        }

        m_shopMode = false;
        m_curentItem = bonusType;

        switch (bonusType)
        {
            case ItemConsumeType.BONUS_SHIELD:
            {
                // Unlike the one-shots below, the shield sound is kept as an instance so
                // OnAnimationFinished can stop it immediately.
                m_itemSound = RuntimeManager.CreateInstance("event:/SD/Bot/SFX_Bot_Shield_Apparition_01");
                m_itemSound.start();
                Visual.sprite = ShieldVisual;
                break;
            }
            case ItemConsumeType.BONUS_DRINK:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Drink_01");
                Visual.sprite = ReactorDrinkVisual;
                break;
            }
            case ItemConsumeType.BONUS_FUEL:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Drink_01");
                Visual.sprite = FuelDrinkVisual;
                break;
            }
            case ItemConsumeType.BONUS_CASH:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Coins_01");
                Visual.sprite = CashVisual;
                break;
            }
            case ItemConsumeType.SMALL_GOLD:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Coins_01");
                Visual.sprite = SmallGold;
                break;
            }
            case ItemConsumeType.MEDIUM_GOLD:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Coins_01");
                Visual.sprite = MediumGold;
                break;
            }
            case ItemConsumeType.LARGE_GOLD:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Coins_01");
                Visual.sprite = LargeGold;
                break;
            }
            case ItemConsumeType.LOOTBOX:
            {
                RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Bonus_Coins_01");
                Visual.sprite = Lootbox;
                break;
            }
        } 
        StartCoroutine(PlayAnimation());
    }
    
    /// <summary>
    /// Shop variant: shows the upgrade icon, sets the bar to the current progress and stores the
    /// next progress as the target, e.g. a 200-wide bar at ratio 0.25 starts 50 wide and, with a
    /// next ratio of 0.5, grows to 100.
    /// </summary>
    public void ConsumeItem(ShopUpgradeButton shopUpgrade, string soundName = "event:/SD/Bot/SFX_Bot_Bonus_Coins_01")
    {
        m_shopMode = true;
        RuntimeManager.PlayOneShot(soundName);
        Visual.sprite = shopUpgrade.Icon.sprite;
        ProgressionLabel.text = shopUpgrade.GetProgressText();
        FillImage.sizeDelta = new Vector2(m_fillSize.x * shopUpgrade.GetProgressRatio(), m_fillSize.y);
        
        m_finalSize = new Vector2(m_fillSize.x * shopUpgrade.GetNextProgressRatio(), m_fillSize.y);
        m_finalText = shopUpgrade.GetNextProgressText();
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        // The panel is visible only in shop mode and starts at zero scale so ShopSpecificAnimation
        // can pop it in.
        FillPanel.SetActive(m_shopMode);
        FillPanel.transform.localScale = Vector3.zero;
        m_inAnimation = true;
        var waitForEnd = new WaitForEndOfFrame();
        // Game time stays frozen for the whole popup, so every timer below uses unscaled or
        // realtime seconds; time scale 1 returns only once the queue is empty.
        TimeManager.instance.SetTimeScale(0f);
        Root.SetActive(true);
        FXsUtilities.Play(particles);
        Fader.color = new Color(0, 0, 0, 0);
        Visual.color = new Color(1, 1, 1, 0);
        VisualTransform.localScale = new Vector3(0, 0, 0);
        
        // durationTime is normalised 0 to 1 over half of duration; with duration 1 the fade-in
        // lasts 0.5 s, and alpha, doubled and clamped, is full after 0.25 s while the scale curve
        // keeps running.
        var totalDurationIn = duration / 2;
        var durationTime = 0f;
        while (durationTime < 1)
        {
            var scale = scaleInCurve.Evaluate(durationTime);
            var alphaMul = Mathf.Clamp01(durationTime * 2);
            VisualTransform.localScale = new Vector3(scale, scale, scale) * visualScaleMultiplier;
            Visual.color = new Color(1, 1, 1, alphaMul * visualAlphaMultiplier);
            Fader.color = new Color(0, 0, 0, alphaMul * faderAlphaMultiplier);
            durationTime += Time.unscaledDeltaTime / totalDurationIn;
            yield return waitForEnd;
        }
        // Snap to the exact final alphas, since the loop exits holding the previous frame's
        // values, which are below full.
        Fader.color = new Color(0, 0, 0, faderAlphaMultiplier);
        Visual.color = new Color(1, 1, 1, visualAlphaMultiplier);

        if (m_shopMode)
        {
            // In shop mode the hold is the fixed shop sequence, and clicks do not shorten it.
            yield return ShopSpecificAnimation();
        }
        else
        {
            var waitingTime = 0f;
            // Hold for waitDuration real seconds, ending early when Update has flagged a click.
            while (waitingTime < waitDuration)
            {
                if (m_skipAnimation) break;
                yield return waitForEnd;
                waitingTime += Time.unscaledDeltaTime;
            }
        }
        
        

        
        // Fade-out mirrors the fade-in over the other half of duration, with alpha falling
        // linearly from full to zero while the out curve sets the scale.
        var totalDurationOut = duration / 2;
        var timeOut = 0f;
        while (timeOut < 1)
        {
            var scale = scaleOutCurve.Evaluate(timeOut);
            var invertTime = 1 - timeOut;
            VisualTransform.localScale = new Vector3(scale, scale, scale) * visualScaleMultiplier;
            Visual.color = new Color(1, 1, 1, invertTime * visualAlphaMultiplier);
            Fader.color = new Color(0, 0, 0, invertTime * faderAlphaMultiplier);
            timeOut += Time.unscaledDeltaTime / totalDurationOut;
            yield return waitForEnd;
        }
        
        Fader.color = new Color(0, 0, 0, 0);
        Visual.color = new Color(1, 1, 1, 0);
        // Must come last: it clears m_inAnimation and may start the next queued item.
        OnAnimationFinished();
    }

    /// <summary>
    /// Timed with realtime waits because time scale is 0: pop the panel in, grow the bar to
    /// m_finalSize while the label scales to 1.2, swap in the next text as the label scales back,
    /// hold, then start the pop-out. The waits total 1.6 s, and the coroutine returns as the last
    /// tween starts, so that tween overlaps the fade-out.
    /// </summary>
    IEnumerator ShopSpecificAnimation()
    {
        yield return new WaitForSecondsRealtime(0.1f);    
        TweenScale.AddTween(FillPanel, Vector3.zero, Vector3.one, 0.15f, TweenTools.GetBumpFrames()).UnscaledTime = true;
        yield return new WaitForSecondsRealtime(0.2f);
        TweenRectSize.AddTween(FillImage.gameObject, FillImage.sizeDelta, m_finalSize, 0.4f).UnscaledTime = true;
        TweenScale.AddTween(ProgressionLabel.gameObject, Vector3.one, Vector3.one * 1.2f, 0.2f).UnscaledTime = true;
        yield return new WaitForSecondsRealtime(0.2f);
        ProgressionLabel.text = m_finalText;
        TweenScale.AddTween(ProgressionLabel.gameObject, Vector3.one * 1.2f, Vector3.one, 0.2f).UnscaledTime = true;
        yield return new WaitForSecondsRealtime(0.6f);
        yield return new WaitForSecondsRealtime(0.5f);
        TweenScale.AddTween(FillPanel, Vector3.one, Vector3.zero, 0.15f, TweenTools.GetBumpOutFrames()).UnscaledTime = true;
    }
    
    void OnAnimationFinished()
    {
        Root.SetActive(false);

        m_inAnimation = false;
        // Only the shield creates an instance; once it has been released, or when none was
        // created, the handle is not valid and this is skipped.
        if (m_itemSound.isValid())
        {
            m_itemSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            m_itemSound.release();
        }

        if (!m_shopMode && m_curentItem == ItemConsumeType.BONUS_SHIELD)
        {
            RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Shield_Disparition_01");
        }
        
        if (m_ItemToShow.Count > 0)
        {
            // Showing the next item sets m_inAnimation again before this call returns, and time
            // scale stays 0 between items; the entry is removed after it has been started.
            ConsumeItem(m_ItemToShow[0]);
            m_ItemToShow.RemoveAt(0);
        }
        else
        {
            TimeManager.instance.SetTimeScale(1f);
        }
    }

    public void Update()
    {
        // Cleared every frame so a click skips only the hold running at that moment, not a later
        // one.
        m_skipAnimation = false;
        if (m_inAnimation && Input.GetMouseButtonDown(0))
        {
            m_skipAnimation = true;
        }
    }
}
