/*
 * A shop item for one upgrade type, whose levels, costs and lock level come from the player's
 * character. Refresh rebuilds its progress text, completion bar and locked frame, then asks the
 * page to check its achievement. Byable, GetTextButton, Buy and SetSelected each re-read the same
 * level data and share the rule that the next level must exist and lie below the lock level.
 * Clicks go to the owning ShopPanel, which forwards them to the shop root. Most members are
 * virtual, so subclasses can change them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopUpgradeButton : MonoBehaviour , ICollectionPastille , IBuyableShopItem
{
	public UpgradeButtonType Type;
	public GameObject Pastille;

	[Header("Completion")]
	public Image CompletionImage;
	public Text ProgressionText;

	[Header("Visual")]
	public Image Visual;
	public Image Icon;
	public GameObject Lock;
	public Sprite DefaultCadre;
	public Sprite LockedCadre;
	public GameObject SelectedItem;

	protected ShopPanel m_panel;
    protected Player m_player;
	protected Vector2 m_defaultSize;
    protected int m_currentLevel;
    protected int m_maxLevel;

	
    public void Initialise(ShopPanel shopPanel, Player player)
    {
        m_panel = shopPanel;
        m_player = player;
		if(CompletionImage != null)
			m_defaultSize = CompletionImage.rectTransform.sizeDelta;
		Refresh();
    }

	public void OnClic()
    {
		OnClic(false);
    }

    public void OnClic(bool forced)
    {
        m_panel.ClicOnButton(this); 

		// Forced clicks, as sent by ForceClicOnId, skip the click sound.
		if(!forced)
	        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Item_ClickOn_01");
    }

    public virtual string GetTitle()
    {
        Debug.Log("GetTitle" + Type);
		return Type.ToString() + "_title";
	}

	public virtual string GetDescription()
	{
        // Level 0 uses the description key, and any later level uses the upgrade key.
        if(m_currentLevel==0)
		    return Type.ToString() + "_desc";

		return Type.ToString() + "_upgrade";
	}


	public virtual void Refresh()
	{
        m_currentLevel = m_player.Charac.GetUpgradeLevel(Type);
        m_maxLevel = m_player.Charac.GetMaxUpgradeLevel(Type);
        ProgressionText.text = m_currentLevel + "/" + m_maxLevel;

		if(CompletionImage!=null){
            CompletionImage.gameObject.SetActive(m_currentLevel > 0);
            // Width scales with progress: a 200-wide bar at level 3 of 5 becomes 200 * 3 / 5 =
            // 120.
            CompletionImage.rectTransform.sizeDelta = new Vector2(m_defaultSize.x * m_currentLevel / m_maxLevel, m_defaultSize.y);
		}

		if (Lock == null)
			return;

		Lock.SetActive (false);
		Visual.sprite = DefaultCadre;

   		int currentLvl    = m_player.Charac.GetUpgradeLevel(Type);
		// The stored lock level is shifted by one, and the next level is locked once it reaches
		// this value: a stored 2 gives 3, so at level 2 the next level, 3, is locked.
		int lockedLvl 	  = m_player.Charac.GetLockedUpgradeLevel(Type) + 1;
		List<UpgradeInfo> info = m_player.Charac.GetUpgradesInfo(Type);
		// The lock icon and locked frame appear only when a next level exists and it is at or past
		// the lock.
		if (currentLvl + 1 < info.Count && currentLvl + 1 >= lockedLvl)
        {
			Lock.SetActive (true);
			Visual.sprite = LockedCadre;
		}

		// Each refresh re-runs the page check, so reaching the last level can report the
		// achievement.
		m_panel.CheckAchievment ();
	}

	public virtual bool IsPromotion () {
		return false;
	}

    public virtual bool NeedShowPastille(bool hasMagnetor)
    {
        // Besides computing the flag, this makes the button interactable only when hasMagnetor is
        // true.
        GetComponent<Button>().interactable = hasMagnetor;
        bool needPastille = Byable();
        Pastille.SetActive(needPastille);
        return needPastille;
    }
    
    public virtual bool Byable()
    {
        int currentLvl = m_player.Charac.GetUpgradeLevel(Type);
        List<UpgradeInfo> info = m_player.Charac.GetUpgradesInfo(Type);
		int lockedLvl 	  = m_player.Charac.GetLockedUpgradeLevel(Type) + 1;
		if (currentLvl + 1 < info.Count)
        {
			// The item is not buyable when level 0 is flagged as locked or when the next level
			// equals the lock level; otherwise the gold must cover the next level's cost.
			if(currentLvl == 0 && info [0].LockLevelZero || currentLvl+1 == lockedLvl)
				return false;
			return m_player.Charac.CurrentGold >= info[currentLvl+1].Cost;
		}
        return false;
    }
        
		
	public string GetProgressText()
	{
		return m_currentLevel + "/" + m_maxLevel;
	}

	public string GetNextProgressText()
	{
		return (m_currentLevel+1) + "/" + m_maxLevel;
	}

	public float GetProgressRatio()
	{
		return  m_currentLevel / (float)m_maxLevel;
	}

	public float GetNextProgressRatio()
	{
		return (m_currentLevel+1) / (float)m_maxLevel;
	}

	public virtual string GetOwnedText()
    {
        return "MAX";
    }

    public virtual string GetTextButton()
    {
        int currentLvl = m_player.Charac.GetUpgradeLevel(Type);
        int lockedLvl 	  = m_player.Charac.GetLockedUpgradeLevel(Type) + 1;
        List<UpgradeInfo> info = m_player.Charac.GetUpgradesInfo(Type);
        // When there is no next level, the owned text is shown.
        if (currentLvl + 1 >= info.Count)
            return GetOwnedText();

		// Below the lock, the next level's cost is shown in readable form; otherwise a fixed label
		// is shown.
		if (currentLvl + 1 < lockedLvl)
			return PlanetTools.GetReadableInt(info [currentLvl + 1].Cost);
		else
			return "未解锁";
    }

    public virtual void Buy(System.Action Callback, System.Action CallbackFail)
    {
        int currentLvl    = m_player.Charac.GetUpgradeLevel(Type);
		int lockedLvl 	  = m_player.Charac.GetLockedUpgradeLevel(Type) + 1;
        List<UpgradeInfo> info = m_player.Charac.GetUpgradesInfo(Type);
        // Buying needs the next level to be below the lock and enough gold; on success the cost is
        // deducted before the level goes up, and then Callback runs.
        if (currentLvl + 1 < lockedLvl && m_player.Charac.CurrentGold >= info[currentLvl + 1].Cost)
        {
            m_player.Charac.AddGold(-info[currentLvl + 1].Cost);
            m_player.Charac.SetLevel(Type, currentLvl + 1);
            Callback();
        }
        else
        {
            CallbackFail();
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Item_NoMoney_01");
        }
        // The selection refresh runs in both cases, so the frame matches the new gold and level.
        SetSelected(true);
    }

	public bool IsMaxLevel()
	{
		if (m_player == null)
			return false;
		int currentLvl    = m_player.Charac.GetUpgradeLevel(Type);
		List<UpgradeInfo> info = m_player.Charac.GetUpgradesInfo(Type);
		// Max level means there is no further entry in the upgrade info list, for example level 4
		// with 5 entries.
		if (currentLvl + 1 < info.Count)
			return false;
		return true;
	}

    public void SetSelected(bool selected)
    {
		bool locked = false;
		int currentLvl = m_player.Charac.GetUpgradeLevel(Type);
		List<UpgradeInfo> info = m_player.Charac.GetUpgradesInfo(Type);
		int lockedLvl 	  = m_player.Charac.GetLockedUpgradeLevel(Type) + 1;
		if (currentLvl + 1 < info.Count) {
			// The frame shows as locked under the same rules as Byable, and also when gold is
			// short; at max level it stays unlocked.
			locked = currentLvl == 0 && info[0].LockLevelZero || currentLvl+1 == lockedLvl || m_player.Charac.CurrentGold < info[currentLvl + 1].Cost;
		}

		Visual.sprite = (locked)?LockedCadre:DefaultCadre;

        SelectedItem.SetActive(selected);
    }
}
