/// <summary>
/// Implemented by objects that respond when a BasePowerUP collides with them.
/// </summary>
public interface IPowerUpCllider
{
  void OnPowerUpCollid(BasePowerUP powerup);
}
