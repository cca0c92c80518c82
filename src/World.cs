/*
 * Holds one world's scenery: parallax layers, ambient and background objects, random decor
 * spawning, and links to its daily-challenge button and progression display. Outside test mode all
 * of it starts hidden and inactive, and UpdateHyperJump turns the backdrop on once the player
 * comes within 65 units. SpawnPattern and InstantiateRandomDecor place decor pieces for each level
 * pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class World : MonoBehaviour
{
	private void Awake()
	{
		this.m_paralaxRoots = base.GetComponentsInChildren<ParalaxRoot>().ToList<ParalaxRoot>();
		if (this.DailyButton)
		{
			this.DailyButton.gameObject.SetActive(true);
		}
		if (!this.IsTestMode)
		{
			// Enabling them later through ActivateParalax runs each layer's OnEnable, which
			// re-anchors it to the camera at that moment.
			this.ActivateParalax(false);
			this.Ambiant.SetActive(false);
			this.GlobalBG.SetActive(false);
			this.m_enabled = false;
		}
		else if (this.AutoEnableParalax)
		{
			// WaitForSeconds uses scaled time, so a zero time scale would hold this back.
			base.StartCoroutine(this.ActiveParalaxDelayed(0.1f));
		}
	}

	private IEnumerator ActiveParalaxDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.ActivateParalax(true);
		yield break;
	}

	public void ActivateParalax(bool enable)
	{
		foreach (ParalaxRoot paralaxRoot in this.m_paralaxRoots)
		{
			paralaxRoot.enabled = enable;
		}
	}

	public void OpenSkinPanel()
	{
		this.OpenSkinAction();
	}

	public void ForceParalaxPosition(Vector3 transformPosition)
	{
		foreach (ParalaxRoot paralaxRoot in this.m_paralaxRoots)
		{
			paralaxRoot.SetCameraPosition(transformPosition);
		}
	}

	public Sprite GetTextureId(int pTextureId)
	{
		// Throws for an id outside PlanetSprites.
		return this.PlanetSprites[pTextureId];
	}

	public void SpawnPattern(PatternInfo info)
	{
		for (int i = 0; i < this.Decors.Length; i++)
		{
			// Each entry rolls separately; a SpawnChance of 0.3 spawns on about three patterns in
			// ten.
			if (UnityEngine.Random.value < this.Decors[i].SpawnChance)
			{
				this.InstantiateRandomDecor(this.Decors[i], info);
			}
		}
	}

	public void InstantiateRandomDecor(RandomDecor decor, PatternInfo info)
	{
		// Integer Random.Range excludes its maximum, so the +1 makes SpawnMax reachable; a min of
		// 2 and max of 4 yields 2, 3 or 4 pieces.
		int count = UnityEngine.Random.Range(decor.SpawnMin, decor.SpawnMax + 1);
		Vector3 position = info.transform.position;
		// The pattern end's local height bounds how far above the pattern's origin the pieces may
		// start.
		float patternYSize = info.EndTarget.localPosition.y;
		for (int i = 0; i < count; i++)
		{
			RandomDecorControl randomDecorControl = UnityEngine.Object.Instantiate<RandomDecorControl>(decor.Prefab[UnityEngine.Random.Range(0, decor.Prefab.Length)], base.transform);
			randomDecorControl.SetLayer(decor.ParalaxFactorMin, decor.ParalaxFactorMax, position, patternYSize);
		}
	}

	public void OnDailyClic()
	{
		this.DailyButton.OnClic();
		LevelState state = this.DailyButton.GetState();
		// The button's state after the click becomes the saved game mode, which
		// ProgressionVisualRoot reads to switch to its countdown.
		LocalSaveData.instance.GameMode = state;
	}

	public void UpdateHyperJump(Player player)
	{
		// Only the first approach matters; once EnableWorld has run, the flag skips the distance
		// check.
		if (!this.m_enabled && (base.transform.position - player.transform.position).magnitude < 65f)
		{
			this.EnableWorld();
		}
	}

	public void EnableWorld()
	{
		this.m_enabled = true;
		this.GlobalBG.SetActive(true);
		this.Ambiant.SetActive(true);
	}

	public GameObject GlobalBG;

	public GameObject Ambiant;

	[Header("Debug")]
	public bool IsTestMode;

	[Header("BotCounter")]
	public Text BotCounter;

	public Text RecordText;

	public DailyChallengeActiveButton DailyButton;

	[Header("Decor")]
	public RandomDecor[] Decors;

	[Header("Planets")]
	public List<Sprite> PlanetSprites;

	[Header("Progression")]
	public ProgressionVisualRoot ProgressionRoot;

	[HideInInspector]
	public bool EnteredAthmospher;

	[HideInInspector]
	public Action OpenSkinAction;

	private List<ParalaxRoot> m_paralaxRoots;

	private bool m_enabled;

	public bool AutoEnableParalax = true;
}
