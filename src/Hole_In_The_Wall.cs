/*
 * Runs one spawned hole. It counts up to m_TimerHole and then asks the controller to spawn the
 * monster. If a Meuble_amovible object stays inside its trigger for m_TimeToBlock seconds, the
 * hole is filled instead. Filling raises OnHoleFilled, decrements the controller's holeLeft, swaps
 * in the filled look and destroys this component, so the GameObject stays but drops out of the
 * controller's FindObjectsOfType count.
 */
using UnityEngine;

public class Hole_In_The_Wall : MonoBehaviour
{
    public Material m_HoleFilledMaterial;
    public Mesh m_HoleFilledMesh;
    public ParticleSystem m_particles;
    public AudioClip m_clipHole;

    gamecontrolleur controller;
    bool isFilled = false;

    /// <summary>
    /// Timer to determine hour long it takes to lose when a hole spawn
    /// </summary>
    public float m_TimerHole;

    public bool m_ActivateTimerLoose = true;
    public bool m_playSoundOnSpawn = true;
    AudioSource m_source;

    float timerLoose;

    float timerBlock;
    bool m_FurnitureOnHole;

    public delegate void HoleFilled(object sender);
    public event HoleFilled OnHoleFilled;

    public void SetOnHoleFilled()
    {
        OnHoleFilled?.Invoke(this);
    }

    void Start()
    {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<gamecontrolleur>();
        m_source = GetComponent<AudioSource>();

        if (m_playSoundOnSpawn)
            PlayHoleSound();
    }

    void Update()
    {
        // Timer Loose, the game is lost when timer is finish
        if (m_ActivateTimerLoose && controller != null)
        {
            timerLoose += Time.deltaTime;
            if (timerLoose >= m_TimerHole)
            {
                // Clamped so the value stops growing while the check below repeats each frame;
                // SpawnMonster sets CantWin, which makes the check fail on later frames.
                timerLoose = m_TimerHole;
                // While the player's room is Couloir the spawn waits, then happens on the first
                // frame after they leave it.
                if (!controller.CantWin && !controller.CantLoose && controller.m_player.m_roomIn != RoomType.Couloir)
                {
                    controller.SpawnMonster();
                }
            }
        }

        // Timer FIll hole
        if (m_FurnitureOnHole && !isFilled)
        {
            timerBlock += Time.deltaTime;
            // Without a controller the fill delay falls back to 2 seconds.
            if (timerBlock > (controller == null ? 2 : controller.m_TimeToBlock))
            {
                timerBlock = controller == null ? 2 : controller.m_TimeToBlock;
                FillObj();
            }
        }
    }

    public void PlayHoleSound()
    {
        m_source.PlayOneShot(m_clipHole, 2);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Meuble_amovible>())
        {
            // A Meuble_amovible entering restarts the lose countdown from zero while the fill
            // delay runs.
            timerLoose = 0;
            m_FurnitureOnHole = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Meuble_amovible>())
        {
            // Leaving resets fill progress, so the whole delay must pass again with the object
            // inside.
            timerBlock = 0;
            m_FurnitureOnHole = false;
        }
    }

    void FillObj()
    {
        isFilled = true;
        SetOnHoleFilled();
        if (controller != null)
            controller.holeLeft--;

        GetComponent<Collider>().enabled = false;
        m_particles.Stop();

        if (m_HoleFilledMesh != null)
        {
            GetComponent<MeshFilter>().mesh = m_HoleFilledMesh;
        }

        GetComponent<MeshRenderer>().material = m_HoleFilledMaterial;

        // Only this component is destroyed, which ends Update and the trigger handlers.
        Destroy(this);
    }

}
