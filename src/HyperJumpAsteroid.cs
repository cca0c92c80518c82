/*
 * An asteroid in a hyper-jump row. Initialise picks a random sprite or the destroyed sprite,
 * places the asteroid from the square's asteroid count, and chooses normal or gold visuals. Update
 * scrolls it at the square's speed once the square is ready, and wraps the sprite across the row
 * whenever it leaves the camera view. On collision, LocalSaveData records the line so only one hit
 * per line counts. A normal asteroid costs fuel and breaks only if fuel remains; a gold asteroid
 * always breaks and pays out more pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class HyperJumpAsteroid : MonoBehaviour
{
    public List<Sprite> RandomSprites;
    public Sprite DestoyedSprite;

    public GameObject ImpactFX;

    HyperJumpAsteroidManager m_manager;
    CameraRoot m_cameraRoot;
    public SpriteRenderer _asteroidVisual;
    public GameObject GoldVisual;
    SpriteRenderer m_renderer;

    [HideInInspector]
    public bool Destroyed;

    float _rotationSpeed;
    int m_line;

    /// <summary>
    /// m_type is only reported through GetAsteroidType, while m_localType decides both the visuals
    /// and the collision behaviour.
    /// </summary>
    ASTEROID_TYPE m_type;
    ASTEROID_TYPE m_localType;

    public HyperJumpAsteroidSquare Square;
    
    public void Initialise(HyperJumpAsteroidManager manager, bool destroyed, int line, ASTEROID_TYPE type = ASTEROID_TYPE.NORMAL, ASTEROID_TYPE localType = ASTEROID_TYPE.NORMAL)
    {
        m_cameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();
        m_renderer = GetComponentInChildren<SpriteRenderer>();
        m_manager = manager;
        _asteroidVisual = GetComponent<SpriteRenderer>();

        Destroyed = destroyed;

        if (!destroyed)
        {
            _asteroidVisual.sprite = RandomSprites[Random.Range(0, RandomSprites.Count)];
            GetComponent<Collider2D>().enabled = true;
        }
        else
        {
            GetComponent<Collider2D>().enabled = false;
            _asteroidVisual.sprite = DestoyedSprite;
        }

        // Asteroids are spaced 5 units apart, so if AsteroidCount returns 3 and XOffset is 1, x is
        // 16.
        transform.localPosition = new Vector3(Square.AsteroidCount() * 5 + Square.XOffset, Square.GetY(), 0);

        m_line = line;
        m_type = type;
        m_localType = localType;

        if (m_localType == ASTEROID_TYPE.NORMAL)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0, 360f)));
            _asteroidVisual.enabled = true;
            GoldVisual.SetActive(false);
            
        }
        else
        {
            _asteroidVisual.enabled = false;
            GoldVisual.SetActive(true);
        }

        _asteroidVisual.color = Color.white;
    }

    void Update ()
    {
        // Nothing moves until the square reports Ready.
        if(!Square.Ready)
        {
            return;
        }

        transform.position += new Vector3(Square.XSpeed * Time.deltaTime, 0, 0);

        var camera = m_cameraRoot.mainCamera;
        var bound = m_renderer.bounds;
        var minSprite = camera.WorldToViewportPoint(bound.min);
        // When the sprite's left edge passes 5% beyond the right of the viewport, the renderer
        // jumps back by the full row width (count times 5 units), so the row loops.
        if (minSprite.x > 1.05f)
        {
            var position = m_renderer.transform.position;
            position -= new Vector3(Square.AsteroidCount() * 5, 0, 0);
            m_renderer.transform.position = position;
        }

        var maxSprite = m_cameraRoot.mainCamera.WorldToViewportPoint(m_renderer.bounds.max);
        // The mirror case: when the sprite's right edge is past the left of the viewport, it moves
        // forward by the row width.
        if (maxSprite.x < -0.05f)
        {
            var position = m_renderer.transform.position;
            position += new Vector3(Square.AsteroidCount() * 5, 0, 0);
            m_renderer.transform.position = position;
        }
    }

    public void OnCollid(Player player)
    {
        // Consecutive hits on the same line are ignored because LocalSaveData keeps the last line
        // the player collided with.
        if(LocalSaveData.instance.AsteroidLineCollide == m_line)
        {
            return;
        }
        LocalSaveData.instance.AsteroidLineCollide = m_line;

        switch (m_localType)
        {
            case ASTEROID_TYPE.NORMAL:
                OnCollidNormal(player);
                break;
            case ASTEROID_TYPE.GOLD:
                OnCollidGold(player);
                break;
        }
    }

    private void OnCollidGold(Player player)
    {
        Instantiate(ImpactFX, _asteroidVisual.transform.position, player.transform.rotation);
        // Gold asteroids award 15 pieces, compared with 3 for a normal asteroid.
        for (int i = 0; i < 15; i++)
        {
            player.GivePieces(transform.position + new Vector3(0, 2), true, false);
        }

        // Drops the time scale toward zero as hit feedback; the delayed call further down brings
        // it back to 1.
        TimeManager.instance.SetDefaultTimeScale(0.1f);
        TimeManager.instance.SetTimeScale(0f, 0.1f);

        StartCoroutine(DeactivateCoroutine());
        Destroyed = true;

        TimeManager.instance.SetTimeScaleDelayed(1, 0.3f, float.MaxValue);
    }

    void OnCollidNormal(Player player)
    {
        // Fuel is taken before the check, so the asteroid breaks only if the tank still holds fuel
        // after paying FuelPerAsteroid.
        player.Tanker.RemoveFuel(m_manager.FuelPerAsteroid);
        TimeManager.instance.SetDefaultTimeScale(0.1f);
        TimeManager.instance.SetTimeScale(0f, 0.1f);

        if (player.Tanker.CurrentFuelCharge > 0f)
        {
            LocalSaveData.instance.AsteroidDestroyCount++;
            Instantiate(ImpactFX, _asteroidVisual.transform.position, player.transform.rotation);
            RuntimeManager.PlayOneShot("event:/SD/Enemy/SFX_Enemy_Asteroid_Crush_01");
            for (int i = 0; i < 3; i++)
            {
                player.GivePieces(transform.position + new Vector3(0, 2), true, false);
            }

            StartCoroutine(DeactivateCoroutine());
            Destroyed = true;
            player.ChallengeManager.OnAsteroidDestroy();

            TimeManager.instance.SetTimeScaleDelayed(1, 0.3f, float.MaxValue);
        }
        else
        {
            // With no fuel left, the asteroid stays intact and time returns to 1 with a longer
            // delay argument than a successful break uses.
            TimeManager.instance.SetDefaultTimeScale(0.1f);
            TimeManager.instance.SetTimeScaleDelayed(1, 1f, float.MaxValue);
        }

    }

    IEnumerator DeactivateCoroutine()
    {
        // The fade from 0.75 alpha lasts as long as the wait; WaitForSeconds uses scaled time, so
        // the wait stretches while the time scale is low, and the object is then deactivated
        // rather than destroyed.
        TweenAlpha.AddTween(_asteroidVisual.gameObject, 0.75f, 0f, 0.75f);

        yield return new WaitForSeconds(0.75f);

        gameObject.SetActive(false);
    }

    public int GetAsteroidType()
    {
        return (int) m_type;
    }
}
