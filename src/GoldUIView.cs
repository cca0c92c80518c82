/*
 * Shows the player's gold in a label and reformats it only when the amount changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldUIView : MonoBehaviour
{
    public Text CoinLabel;
    Player m_player;
    /// <summary>
    /// Starts at -1 so the first Update after Initialise normally redraws the label.
    /// </summary>
    int m_previousGold = -1;
    public void Initialise(Player player)
    {
        m_player = player;
    }

    public void Update()
    {
		if (m_player == null) return;
		if (m_player.Charac.CurrentGold != m_previousGold)
        {
            m_previousGold = m_player.Charac.CurrentGold;
            CoinLabel.text = PlanetTools.GetReadableInt(m_previousGold);
        }
    }
}
