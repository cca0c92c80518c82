/// <summary>
/// Contract for a shop item: a bool query Byable and a click handler OnClic that takes a forced
/// flag.
/// </summary>
public interface IBuyableShopItem {
   bool Byable();
   void OnClic(bool forced);
}
