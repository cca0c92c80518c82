/*
 * Pattern tags that PatternManager groups by Difficulty, Bonus and PowerType, plus the end target
 * and root objects.
 */
using UnityEngine;

public class PatternInfo : MonoBehaviour {

	[Header("Tags")]
	public int Difficulty;
	public bool Flippable = true;
	public BonusType Bonus;
	public PowerUpType PowerType;

	// Need to be init
	public Transform EndTarget;
	public GameObject MobRoot;
	public GameObject CoinRoot;
	public GameObject PlanetRoot;
}
