/*
 * While a Player-tagged collider stays in this trigger, writes m_roomType into its
 * sc_playermovement.m_roomIn; that component must be present.
 */
using UnityEngine;

public class RoomDetectPlayer : MonoBehaviour
{
    public RoomType m_roomType;

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            if(other.GetComponent<sc_playermovement>().m_roomIn != m_roomType)
            {
                other.GetComponent<sc_playermovement>().m_roomIn = m_roomType;
            }
        }
    }
}
