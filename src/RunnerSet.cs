/*
 * Moves three lanes back along z to show travel through a course. The DistanceTraveled setter
 * clamps the value to 0..TotalDistance and sets each lane's local z to its negative, keeping x and
 * y. Reset puts the lanes back at z zero and reactivates the asteroids, coins and seeds collected
 * in Start.
 */
using UnityEngine;
using System.Collections.Generic;


public class RunnerSet : MonoBehaviour 
{
    public float        TotalDistance;

    public Transform    LeftLane;
    public Transform    CenterLane;
    public Transform    RightLane;
    public Transform    CameraMarker;
    public GameObject   FX;
    public Ship         Ship;

    /// <summary>
    /// Always within 0..TotalDistance after the setter runs.
    /// </summary>
    private float       m_DistanceTraveled;
    private List<Asteroid>  m_Asteroids = new List<Asteroid>();
    private List<Coin>      m_Coins = new List<Coin>();
    private List<Seed>      m_Seeds = new List<Seed>();
        
    private void Start()
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so only those
        // active at Start are reactivated by Reset.
        foreach (var asteroid in transform.GetComponentsInChildren<Asteroid>())
        {
            m_Asteroids.Add(asteroid);
        }
        foreach (var coin in transform.GetComponentsInChildren<Coin>())
        {
            m_Coins.Add(coin);
        }
        foreach (var seed in transform.GetComponentsInChildren<Seed>())
        {
            m_Seeds.Add(seed);
        }
    }

    private void Update()
    {
    }

    public void Reset()
    {
        m_DistanceTraveled = 0.0f;

        // Sets z directly, which leaves the lanes where the setter would put them for a distance
        // of zero.
        LeftLane.localPosition = new Vector3(LeftLane.localPosition.x, LeftLane.localPosition.y, 0.0f);
        CenterLane.localPosition = new Vector3(CenterLane.localPosition.x, CenterLane.localPosition.y, 0.0f);
        RightLane.localPosition = new Vector3(RightLane.localPosition.x, RightLane.localPosition.y, 0.0f);

        foreach (var asteroid in m_Asteroids)
        {
            asteroid.gameObject.SetActive(true);
        }

        foreach (var coin in m_Coins)
        {
            coin.gameObject.SetActive(true);
        }

        foreach (var seed in m_Seeds)
        {
            seed.gameObject.SetActive(true);
        }
    }

    public float DistanceTraveled
    {
        get { return m_DistanceTraveled; }
        set 
        { 
            // TotalDistance 500 and a value of 620 store 500 and put each lane at z -500; negative
            // values store 0.
            m_DistanceTraveled = Mathf.Clamp(value, 0.0f, TotalDistance); 

            // The lanes move toward negative z as the distance grows, and x and y are left
            // unchanged.
            LeftLane.localPosition = new Vector3(LeftLane.localPosition.x, LeftLane.localPosition.y, -m_DistanceTraveled);
            CenterLane.localPosition = new Vector3(CenterLane.localPosition.x, CenterLane.localPosition.y, -m_DistanceTraveled);
            RightLane.localPosition = new Vector3(RightLane.localPosition.x, RightLane.localPosition.y, -m_DistanceTraveled);
        }
    }
}
