/*
 * Logs ten numbers from 10000 to 99998, seeded by today's day of year, so the same day of the year
 * gives the same sequence.
 */
using System;
using UnityEngine;
public class SeedTest : MonoBehaviour
{
    void Start()
    {
        DateTime today = DateTime.Today;
        System.Random random = new System.Random(today.DayOfYear);
        for (int i = 0; i < 10; ++i)
        {
            Debug.Log(random.Next(10000, 99999));
        }
    }
    void Update()
    {

    }
}
