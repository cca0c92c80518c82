/// <summary>
/// Lets an entry decide whether its pastille should show, based on a magnetor flag.
/// </summary>
public interface ICollectionPastille
{
    bool NeedShowPastille(bool hasMagnetor);
}
