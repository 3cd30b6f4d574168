/*
 * Turns each direct child of this wall into a break point in Awake. BreakTheWall spawns
 * breakingObject at a random remaining point, parents it there, hands it the hole timer and
 * removes the point, so each point breaks once.
 */
using System.Collections.Generic;
using UnityEngine;

// Spawn holes on the break points of the wall
public class mur_cassable : MonoBehaviour
{
    [HideInInspector] public List<Transform> breakPointAvailable;

    // Object to instanciate on a break point
    public GameObject breakingObject;

    void Awake()
    {
        breakPointAvailable = new List<Transform>();

        foreach (Transform tr in transform)
        {
            breakPointAvailable.Add(tr);
        }
    }

    public void BreakTheWall(float timerHole)
    {
        if (breakPointAvailable.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so the index stays inside the list.
            int randomHole = Random.Range(0, breakPointAvailable.Count);

            GameObject g = Instantiate(breakingObject, breakPointAvailable[randomHole].position, breakPointAvailable[randomHole].rotation);
            g.transform.parent = breakPointAvailable[randomHole];
            g.GetComponent<Hole_In_The_Wall>().m_TimerHole = timerHole;
            breakPointAvailable.RemoveAt(randomHole);
        }
    }
}
