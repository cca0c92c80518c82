// What a run's items, power-ups and enemies hold: power-up gifts and their power-ups, enemies and their
// patterns, and the player's items.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static readonly PowerUpType[] s_powerTypes =
    {
        PowerUpType.Magnetor, PowerUpType.Destructor, PowerUpType.Propulsor, PowerUpType.esquivator, PowerUpType.Meteor,
    };

    // Adds to the pattern manager the patterns, enemies and collectibles of the in-run items.
    private static void BuildItems(PatternManager patterns)
    {
        foreach (PowerUpType type in s_powerTypes)
        {
            string name = type.ToString();
            Resources.Register("Textures/Powerup/" + name, () => new Sprite { name = name });
        }
        List<PowerupToGO> powerUps = s_powerTypes.Select(type => new PowerupToGO { Type = type, powerUpObj = Blank.Prefab(() => BuildPowerUp(type)) }).ToList();
        GameObject tutoCanvas = Blank.Prefab(BuildPowerUpTuto);
        // A wave's power-up slot (POWERUP pattern), and the patterns a power-up flies through (tagged with its type).
        patterns.Patterns.Add(Blank.Prefab(() => BuildPattern(1, BonusType.POWERUP, 2)));
        foreach (PowerUpType type in s_powerTypes)
        {
            PowerUpType t = type;
            PatternInfo pattern = Blank.Prefab(() => BuildPattern(0, BonusType.NONE, 2));
            pattern.PowerType = t;
            pattern.name = "Pattern" + t;
            patterns.Patterns.Add(pattern);
        }
        foreach (PatternInfo pattern in patterns.Patterns.Append(patterns.PowerUpPattern))
        {
            foreach (PowerUpGift gift in pattern.GetComponentsInChildren<PowerUpGift>(true))
            {
                gift.PowerUps = powerUps;
                gift.TutoCanvas = tutoCanvas;
                gift.GetComponent<CircleCollider2D>().radius = 3;
                gift.CollectEffect.gameObject.AddComponent<PowerUpAnimatorListener>().Provider = gift;
            }
        }
    }

    private static BasePowerUP BuildPowerUp(PowerUpType type)
    {
        BasePowerUP power = type switch
        {
            PowerUpType.Magnetor => Blank.Create<Magnetor>("Magnetor"),
            PowerUpType.Destructor => Blank.Create<Destructor>("Destructor"),
            PowerUpType.Propulsor => Blank.Create<Propulsor>("Propulsor"),
            PowerUpType.esquivator => Blank.Create<Esquivator>("Esquivator"),
            _ => Blank.Create<BasePowerUP>(type.ToString()),
        };
        power.PowerType = type;
        if (power is Magnetor)
        {
            CircleCollider2D field = power.GetComponent<CircleCollider2D>();
            field.isTrigger = true;
            field.radius = 8;
            power.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
        return Blank.Finish(power.gameObject).GetComponent<BasePowerUP>();
    }

    // The pop-up that presents a power-up; the script closes it with TutoPowerUpRoot.OnClic then OnTutoClose.
    private static GameObject BuildPowerUpTuto()
    {
        TutoPowerUpRoot tuto = Blank.Create<TutoPowerUpRoot>("TutoPowerUpCanvas");
        tuto.canvas = tuto.gameObject.AddComponent<Canvas>();
        tuto.Title = Blank.Create<Text>("PowerUpTitle", tuto.transform);
        tuto.Desc = Blank.Create<Text>("PowerUpDesc", tuto.transform);
        tuto.Title.gameObject.SetActive(true);
        tuto.Desc.gameObject.SetActive(true);
        return Blank.Finish(tuto.gameObject);
    }

    // Sets up the player prefab's items before its blanks are filled.
    private static void BuildPlayerItems(Player player)
    {
    }
}
