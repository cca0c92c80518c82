/*
 * Lays out the hyperjump asteroid belt of a world: one list per belt line, one int per asteroid in
 * the line, read by HyperJumpAsteroidManager as ASTEROID_TYPE values (0 destroyed, 1 normal,
 * 2 gold). A fresh belt is whole: every cell holds an asteroid and goldCount of them per line, at
 * distinct places, are gold. The line length is the manager's AsteroidBySquare (the wave's
 * MeteorPerLine). The layout is drawn from a generator seeded with the world, so a world always
 * gets the same belt.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLoader
{
    public static LevelLoader Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LevelLoader();
            }
            return m_instance;
        }
    }
    private static LevelLoader m_instance;

    public List<List<int>> BuildSquares(int world, int beltCount, int goldCount)
    {
        int asteroidByLine = Object.FindObjectOfType<HyperJumpAsteroidManager>().AsteroidBySquare;
        System.Random random = new System.Random(world);
        List<List<int>> squares = new List<List<int>>();

        for (int line = 0; line < beltCount; line++)
        {
            List<int> row = new List<int>();
            for (int i = 0; i < asteroidByLine; i++)
            {
                row.Add((int)ASTEROID_TYPE.NORMAL);
            }

            int gold = Mathf.Min(goldCount, asteroidByLine);
            while (gold > 0)
            {
                int column = random.Next(asteroidByLine);
                if (row[column] != (int)ASTEROID_TYPE.GOLD)
                {
                    row[column] = (int)ASTEROID_TYPE.GOLD;
                    gold--;
                }
            }

            squares.Add(row);
        }

        return squares;
    }
}
