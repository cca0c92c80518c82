/*
 * Shows a purchase status message with an animated row of dots. Awake takes the message from
 * LocalSaveData.PurchaseString, or a default when it is empty, then clears it so later popups fall
 * back to the default.
 */
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class ShopPurchasePopup : MonoBehaviour
{

    public Text PointText;
    public Text BuyText;
    public int m_pointCount;
    public float m_timer;
    private void Awake()
    {
        BuyText.text = string.IsNullOrEmpty(LocalSaveData.instance.PurchaseString) ? "PURCHASSING" : LocalSaveData.instance.PurchaseString;
        LocalSaveData.instance.PurchaseString = string.Empty;
    }

    private void Update()
    {
        m_timer -= Time.deltaTime;
        if (m_timer < 0)
        {
            m_timer = 0.35f;
            // Counts from 0 to 5 dots, one step every 0.35 seconds, and wraps from five dots back
            // to none.
            m_pointCount = (m_pointCount + 1) % 6;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_pointCount; i++)
            {
                sb.Append(".");
            }
            PointText.text = sb.ToString();
        }
    }

}
