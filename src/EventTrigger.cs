/*
 * Each time a collider enters this object's trigger, plays the AudioEvent clip on m_Object, then
 * activates every object in one list and deactivates every object in the other.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    public Collider m_trigger;

    public GameObject[] ActivateTrigger;

    public GameObject[] deactivateTrigger;

    public GameObject m_Object;

    void Start()
    {
        m_trigger = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        m_Object.GetComponent<AudioEvent>().PlayClip();

        for (int i = 0; i < ActivateTrigger.Length; i++)
        {
            ActivateTrigger[i].SetActive(true);
        }

        for (int i = 0; i < deactivateTrigger.Length; i++)
        {
            deactivateTrigger[i].SetActive(false);
        }
    }


}
