/// <summary>
/// Implemented by objects that react through OnCollid when a Player collides with them.
/// </summary>
public interface IJumperCollider
{
  void OnCollid(Player player);
}
