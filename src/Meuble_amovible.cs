/*
 * Controls an object that is pushed along one world axis. MoveObject drops the other components of
 * the push. Update adds a FixedJoint while the object is not moving, removes it while it is, and
 * checks each frame whether its box overlaps the "Hole in the wall" layer. PlaySound and StopSound
 * start and fade the drag clip that Start assigns.
 */
using UnityEngine;

public class Meuble_amovible : MonoBehaviour
{
    private BoxCollider m_boxCollider;
    public bool IsOnTheXaxis;
    int layerMask;

    public bool isCollide;

    public bool m_isMoving;

    public AudioClip s_draging;
    AudioSource m_audioSource;

    FixedJoint m_jointTemp;

    void Start()
    {
        m_boxCollider = GetComponent<BoxCollider>();
        m_audioSource = GetComponent<AudioSource>();

        if(m_audioSource)
        {
            m_audioSource.clip = s_draging;
        }
    }

    /// <summary>
    /// Move only one axe of the vector
    /// </summary>
    public void MoveObject(Vector3 direction)
    {

        Vector3 worldDirection;

        if (IsOnTheXaxis)
        {
            worldDirection = new Vector3(direction.x, 0, 0);
        }
        else
        {
            worldDirection = new Vector3(0, 0, direction.z);
        }
        // Multiplying by deltaTime makes direction a speed in units per second.
        transform.Translate(worldDirection * Time.deltaTime, Space.World);
    }

    void Update()
    {
        // Add fixed joint to cancel one axe of player rigibody when it move cupboard
        if (m_isMoving && m_jointTemp != null)
        {
            Destroy(m_jointTemp);
        }
        else if (!m_isMoving && m_jointTemp == null)
        {
            m_jointTemp = gameObject.AddComponent<FixedJoint>();
            m_jointTemp.enableCollision = true;
        }


        //seulement les Layers du projet
        layerMask = LayerMask.GetMask("Hole in the wall");
        //si il a collision retourne True
        isCollide = Physics.CheckBox(transform.position, m_boxCollider.size / 2, Quaternion.identity,layerMask, QueryTriggerInteraction.Collide);
    }

    public void PlaySound()
    {
        if (m_audioSource)
        {
            m_audioSource.StopFadeOut();
            m_audioSource.volume = 1;
            m_audioSource.Play();
        }
    }
    public void StopSound()
    {

        if (m_audioSource)
        {
            m_audioSource.StopFadeOut();
            m_audioSource.FadeOut(0.5f);
        }
    }
}
