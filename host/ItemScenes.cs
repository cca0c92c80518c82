// What a run's items, power-ups and enemies hold: power-up gifts and their power-ups, enemies and their
// patterns.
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
        BuildEnemies(patterns);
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

    // Enemies by module ID, and one pattern of each at difficulty MobDifficulty + ID: the waves of Level.json after
    // the first ask for them; a test reaches one in the first wave by asking for its difficulty.
    public const int PikeId = 0, LaserMobId = 1, MobMovingId = 2, PropulsorMobId = 3, MobDifficulty = 11;

    private static void BuildEnemies(PatternManager patterns)
    {
        patterns.EnemyList = new List<BaseEnemy>
        {
            Blank.Prefab(() => BuildEnemy<Pike>(KillReason.MOB)),
            Blank.Prefab(() => BuildEnemy<LaserMob>(KillReason.LASER)),
            Blank.Prefab(() => BuildEnemy<MobMoving>(KillReason.MOBMOVE)),
            Blank.Prefab(() => BuildEnemy<PropulsorMobs>(KillReason.BIGMOB)),
        };
        // Markers (x, y, mob ID within the group); a pattern's planets are at (0, 8) and (0, 23).
        (int id, float x, float y, int mob)[][] groups =
        {
            new[] { (PikeId, -2.4f, 3f, 0), (PikeId, 0.5f, 3f, 0), (PikeId, 3.5f, 3f, 0) },
            new[] { (LaserMobId, -2.6f, -1f, 0), (LaserMobId, -2.6f, 9f, 1) },
            new[] { (MobMovingId, -10.5f, 3f, 0), (MobMovingId, -10.5f, 3f, 1), (MobMovingId, 1.5f, 3f, 2) },
            new[] { (PropulsorMobId, 0f, 3f, 0) },
        };
        for (int i = 0; i < groups.Length; i++)
        {
            var group = groups[i];
            int difficulty = MobDifficulty + i;
            patterns.Patterns.Add(Blank.Prefab(() =>
            {
                PatternInfo pattern = BuildPattern(difficulty, BonusType.NONE, 2);
                foreach ((int id, float x, float y, int mob) in group)
                {
                    MobModuleInfo marker = Blank.Create<MobModuleInfo>("Mob", pattern.MobRoot.transform);
                    marker.ID = id;
                    marker.MobID = mob;
                    marker.PatternID = 0;
                    marker.transform.localPosition = new Vector3(x, y, 0);
                    marker.gameObject.SetActive(true);
                }
                return pattern;
            }));
        }
    }

    // A mob: a trigger circle on its own object (the bot's contact finds it there), an eye that follows the bot.
    private static T BuildEnemy<T>(KillReason reason) where T : BaseEnemy
    {
        T enemy = Blank.Create<T>(typeof(T).Name);
        enemy.KillReason = reason;
        CircleCollider2D body = enemy.gameObject.AddComponent<CircleCollider2D>();
        body.isTrigger = true;
        body.radius = 0.8f;
        SpriteRenderer eye = Blank.Create<SpriteRenderer>("Eye", enemy.transform);
        eye.gameObject.SetActive(true);
        if (enemy is Pike pike)
        {
            pike.Eye = eye;
        }
        if (enemy is LaserMob laser)
        {
            laser.Eye = eye;
            // Scaled along y from the mob to its partner: a thin box from 0 to 1 up its local y.
            LaserCollider beam = Blank.Create<LaserCollider>("LaserTrigger", laser.transform);
            beam.Parent = laser;
            BoxCollider2D box = beam.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.3f, 1);
            box.offset = new Vector2(0, 0.5f);
            Blank.Create<LineRenderer>("Line", beam.transform).gameObject.SetActive(true);
            laser.LaserTrigger = beam.gameObject;
            beam.gameObject.SetActive(true);
        }
        if (enemy is MobMoving moving)
        {
            moving.Reactors = new List<GameObject> { Point("ReactorLeft", moving.transform, new Vector3(-1, 0, 0)).gameObject, Point("ReactorRight", moving.transform, new Vector3(1, 0, 0)).gameObject };
        }
        return Blank.Finish(enemy.gameObject).GetComponent<T>();
    }
}
