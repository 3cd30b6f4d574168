/*
 * Drives the monster. It stays idle until hasSpawned is set, then after timeBeforeMove seconds it
 * sets a NavMeshAgent destination at the player every frame. monsterLoose ends the game through
 * the controller if the monster has not started moving, and otherwise speeds it up. Touching the
 * Player trigger stops the monster and turns the monster and the player to face each other.
 */
using EZCameraShake;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class NightmareEntity : MonoBehaviour
{
    public Transform m_head;
    [HideInInspector] public bool hasSpawned = false;

    public AudioClip FindByMonter;

    gamecontrolleur m_controller;

    Transform m_player;
    NavMeshAgent m_navMeshAgent;
    Animator m_animator;

    AudioSource m_jumpScareSound;

    public float timeBeforeMove = 5;
    float m_cooldownMove;

    public float newSpeedAfterSeen = 8;
    public float newAccellerationAfterSeen = 20;

    bool isMoving;
    bool canMove = true;

    void Start()
    {
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_animator = GetComponent<Animator>();

        // Requires the gamecontrolleur on the parent object; its m_player supplies the target.
        m_controller = transform.parent.gameObject.GetComponent<gamecontrolleur>();
        m_player = m_controller.m_player.transform;

        m_jumpScareSound = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (hasSpawned)
        {
            m_cooldownMove += Time.deltaTime;

            // The cooldown is never reset, so from the first frame past timeBeforeMove (for
            // example 5.02 s with the default 5) MoveMonster runs every frame and follows the
            // player's new position.
            if (m_cooldownMove > timeBeforeMove)
            {
                MoveMonster();
            }
        }
    }

    public void WarpNavMesh(Vector3 newPosition)
    {
        m_navMeshAgent.Warp(newPosition);
    }

    void MoveMonster()
    {
        if (canMove)
        {
            // monsterLoose reads this flag to choose between losing and speeding up.
            isMoving = true;

            m_animator.SetBool("Move", true);

            // Move to player position
            bool canReachPlayer = m_navMeshAgent.SetDestination(m_player.position);

            // If monster can't reach the player, log it
            if (!canReachPlayer)
            {
                Debug.LogError("Monster can't reatch player");
            }
        }
    }

    /// <summary>
    /// If the monster isn't moving yet, the player lost
    /// Otherwise the monster speeds up
    /// </summary>
    public void monsterLoose()
    {
        if(!isMoving)
        {
            m_controller.Loose();
        }

        else
        {
            // Increase speed in case
            m_navMeshAgent.speed = newSpeedAfterSeen;
            m_navMeshAgent.acceleration = newAccellerationAfterSeen;
            m_animator.speed = 2;

            if(!m_jumpScareSound.isPlaying && m_player.GetComponent<sc_playermovement>().canMove)
            {
                m_jumpScareSound.Play();
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // canMove blocks any later SetDestination from MoveMonster, and isStopped halts the
            // current path.
            canMove = false;

            m_navMeshAgent.isStopped = true;
            transform.LookAt(m_player);
            other.GetComponent<sc_playermovement>().LookAtMonster(transform, m_head);

            if (!m_jumpScareSound.isPlaying)
            {
                m_jumpScareSound.clip = FindByMonter;
                m_jumpScareSound.Play();
            }
        }
    }
}
