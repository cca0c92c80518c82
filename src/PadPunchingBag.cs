/*
 * Runs a piggy-bank target that fills as the player hits it and saves its fill level between
 * sessions. On collision it passes itself to the player, which then runs AddContent. Each hit adds
 * to the stored level and fades in a crack sprite. Reaching MaxValue pays out pieces, hides the
 * bank, starts the player's filled bonus and resets the level to zero.
 */
using System.Collections;
using UnityEngine;

public class PadPunchingBag : MonoBehaviour, IJumperCollider
{
    public int MaxValue;

    public SpriteRenderer PiggyBank;
    public SpriteRenderer Fissure;
    
    public GameObject BusrtFX;
    public GameObject HitFX;
    
    private Player m_player;
    private int m_currentContent;

    /// <summary>
    /// The level is restored from the character's saved punching level. The crack's alpha is level
    /// / MaxValue, so 30 out of 100 shows it at 0.3.
    /// </summary>
    public void Start()
    {
        GameObject plyerGO = GameObject.FindGameObjectWithTag("Player");
        this.m_player = plyerGO.GetComponent<Player>();

        this.m_currentContent = this.m_player.Charac.CurrentPunchingLevel;
        this.Fissure.color = new Color(1f, 1f, 1f, ((float)this.m_currentContent / this.MaxValue));
    }

    public IEnumerator AddContent(float percent)
    {
        // Percent is scaled to an integer and truncated; 0.374 adds 37.
        this.m_currentContent += (int) (percent * 100f);
        
        this.Fissure.color = new Color(1f, 1f, 1f, ((float)this.m_currentContent / this.MaxValue));
        if (this.m_currentContent >= this.MaxValue)
        {
            // The payout is 15 separate GivePieces calls, spawned 2 units above the bag.
            for (int i = 0; i < 15; ++i)
            {
                this.m_player.GivePieces(transform.position + new Vector3(0f, 2f, 0f), true);
            }

            Instantiate(this.BusrtFX, this.transform.position, Quaternion.identity);
            
            this.PiggyBank.color = new Color(1f, 1f, 1f, 0f);
            this.Fissure.color = new Color(1f, 1f, 1f, 0f);
            TimeManager.instance.SetTimeScale(0f, 0.5f);
            // The wait uses real time, so it elapses even if the game time scale has been set to
            // zero.
            yield return new WaitForSecondsRealtime(0.5f);

            this.m_currentContent = 0;
            this.m_player.Launcher.OnFilledBonus();
        }
        else
        {
            Instantiate(this.HitFX, this.transform.position, Quaternion.identity);

            TimeManager.instance.SetTimeScale(0f, 0.3f);
            yield return new WaitForSecondsRealtime(0.3f);
        }

        // Both branches save the new level, including the reset to zero after a burst.
        this.m_player.Charac.CurrentPunchingLevel = this.m_currentContent;
        this.m_player.Charac.SaveStatistics();
    }

    /// <summary>
    /// Called on collision; the player decides what to do with the hit.
    /// </summary>
    public void OnCollid(Player player)
    {
        player.OnhitPinata(this);
    }
}
