/*
 * Runs a level. Start sums the break points of every room into holeMax and holeLeft and derives
 * how much each filled hole shortens later hole timers. Each unpaused frame it shows or hides the
 * tutorial message from the live hole count, counts down to break a wall in a room the player is
 * not in, starts the win once holeLeft reaches zero and switches the TV noise. Holes decrement
 * holeLeft when filled and call SpawnMonster when their timer ends; SpawnMonster sets CantWin,
 * which stops spawns, the win and further monster calls.
 */
using EZCameraShake;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gamecontrolleur : MonoBehaviour
{
    /// <summary>
    /// Set by SelectValidRoom when it picks the last free break point; after that Update stops the
    /// spawn countdown.
    /// </summary>
    bool m_lastHoleSpawned = false;

    [Header("ROOMS")]
    public mur_cassable[] m_rooms;


    [Header("Refs")]
    public sc_playermovement m_player;
    public AudioClip m_policeClip;
    public Message_Tuto m_message;
    public Transform m_monster;
    public Disjoncteur m_disjoncteur;
    public Transform m_monsterPoint;
    public TV_noise neigeTV;
    public Hole_Text holeText;

    [Header("Timer spawn Hole")]
    public float minTimeSpawn = 5;
    public float maxTimeSpawn = 15;
    public float m_MinTimeBeforeLoose = 25;
    public float m_MaxTimeBeforeLoose = 50;

    [Header("Timer TV")]
    public float m_minTimeTVOn = 15;
    public float m_maxTimeTVOn = 22;
    float m_cooldownTv = 0;
    float m_randomTimeTV = 0;

    [Header("MONITORING (NE PAS TOUCHER)")]
    public float timerDestruction;
    public int holeLeft;
    public int holeMax = 0;
    public bool CantLoose;
    public bool CantWin;
    float delta;
    CameraShaker m_cameraShake;
    /// <summary>
    /// Set by Pause and cleared by Resume; Pause is reached by name through BroadcastMessage.
    /// </summary>
    bool m_pause;

    [Header("Others")]
    public float m_TimeToBlock = 2;

    private void OnEnable()
    {
        // Loading options scene
        if (!SceneManager.GetSceneByName("Options").isLoaded)
        {
            SceneManager.LoadScene("Options", LoadSceneMode.Additive);

            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        // If scene is already loaded, close options, in case
        else
        {
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().QuitOption();
        }
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene == SceneManager.GetSceneByName("Options"))
        {
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().QuitOption();
        }
    }

    void Start()
    {
        timerDestruction = minTimeSpawn;

        foreach (mur_cassable item in m_rooms)
        {
            // mur_cassable fills breakPointAvailable in Awake, which runs before any Start, so
            // these counts are complete.
            holeMax += item.breakPointAvailable.Count;
        }
        holeLeft = holeMax;

        if (m_MaxTimeBeforeLoose >= m_MinTimeBeforeLoose)
        {
            // With a max of 50, a min of 25 and 10 break points, delta is 2.5 seconds.
            delta = (m_MaxTimeBeforeLoose - m_MinTimeBeforeLoose) / holeMax;
        }
        else
        {
            Debug.LogError("m_MaxTimeBeforeLoose must be superior or equal than m_MinTimeBeforeLoose", this);
        }

        // The Player-tagged object replaces whatever was assigned to m_player.
        m_player = GameObject.FindGameObjectWithTag("Player").GetComponent<sc_playermovement>();
        m_cameraShake = m_player.GetComponentInChildren<CameraShaker>();
        m_randomTimeTV = Random.Range(m_minTimeTVOn, m_maxTimeTVOn);

        // When you start the game, the mouse cannot be seen and leave the game screen
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        if (!m_pause)
        {
            // When there are holes, spawn message
            Hole_In_The_Wall[] holes = (Hole_In_The_Wall[])FindObjectsOfType(typeof(Hole_In_The_Wall));
            if (holes.Length > 0)
            {
                // The m_isActive checks make ShowText and HideText run once per change instead of
                // every frame.
                if (!m_message.m_isActive)
                {
                    m_message.ShowText();
                }
            }
            else
            {
                if (m_message.m_isActive)
                {
                    m_message.HideText();
                }
            }

            // SPAWN of HOLE
            if (!m_lastHoleSpawned)
            {
                timerDestruction -= Time.deltaTime;

                // Once CantWin is set, the timer keeps falling below zero but no hole spawns.
                if (timerDestruction <= 0 && !CantWin)
                {
                    timerDestruction = Random.Range(minTimeSpawn, maxTimeSpawn);

                    // The RoomType value is cast to an index, so the order of m_rooms must follow
                    // the RoomType values.
                    m_rooms[(int)SelectValidRoom()].BreakTheWall(SelectTimerHole());

                    m_cameraShake.Shake(CameraShakePresets.CoupDePiedDansLeMur);
                    holeText.UnLockText();
                }
            }

            // WIN CONDITION
            if (holeLeft <= 0 && !CantWin)
            {
                // Win sets CantWin before its first yield, so the coroutine starts only once.
                StartCoroutine(Win());
            }

            ManageTV();
        }


        // When esc or tab is pressed, the option menu is toggled
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Tab))
        {
            // This handling sits outside the pause test, so the menu can still be toggled while
            // paused.
            if (SceneManager.GetSceneByName("Options").isLoaded)
            {
                // The broadcast covers the parent and all its children, including this object, so
                // this component's own Pause runs.
                transform.parent.BroadcastMessage("Pause");
                Options options = SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>();
                if (!options.isActive)
                {
                    options.ShowOptions();
                }
                else
                {
                    options.QuitOption();
                }
            }
            // Loading options scene, in case
            else
            {
                SceneManager.LoadScene("Options", LoadSceneMode.Additive);
            }
        }
    }

    /// <summary>
    /// The first hole gets max, and each filled hole takes delta off. Example with max 50,
    /// delta 2.5, holeMax 10: after 4 filled holes, 50 - 2.5 * 4 = 40 seconds.
    /// </summary>
    float SelectTimerHole()
    {
        // holeLeft falls only when a hole is filled, so holes that are still open do not shorten
        // the next timer.
        return m_MaxTimeBeforeLoose - (delta * (holeMax - holeLeft));
    }

    RoomType SelectValidRoom()
    {
        RoomType roomType = RoomType.Couloir;

        List<mur_cassable> roomValid = new List<mur_cassable>();

        // Get all room where they av a least 1 hole availabe
        for (int i = 0; i < m_rooms.Length; i++)
        {
            if (m_rooms[i].breakPointAvailable.Count > 0)
            {
                roomValid.Add(m_rooms[i]);
            }
        }

        // If only one room is left, no need to find a valid room
        if (roomValid.Count == 1)
        {
            // Each room object needs a RoomDetectPlayer beside its mur_cassable to supply its
            // RoomType.
            roomType = roomValid[0].gameObject.GetComponent<RoomDetectPlayer>().m_roomType;
            // One room with one point left means this spawn uses the last break point.
            if (roomValid[0].breakPointAvailable.Count == 1)
            {
                m_lastHoleSpawned = true;
            }
            return roomType;
        }

        // Return a random valid room based on player position
        do
        {
            // Draws again while the chosen room is the player's: with valid rooms A and B and the
            // player in A, it repeats until B comes up.
            int randomInt = Random.Range(0, roomValid.Count);
            roomType = roomValid[randomInt].gameObject.GetComponent<RoomDetectPlayer>().m_roomType;
        }
        while (m_player.m_roomIn == roomType);

        return roomType;
    }

    // TV ON/OFF
    void ManageTV()
    {
        if (m_disjoncteur.isON)
        {
            // The TV countdown runs only while m_disjoncteur.isON; when it is off, the noise is
            // turned off and a new random target is drawn every frame.
            m_cooldownTv += Time.deltaTime;
        }
        else
        {
            neigeTV.DesactivateWhiteNoise();
            m_randomTimeTV = Random.Range(m_minTimeTVOn, m_maxTimeTVOn);
            m_cooldownTv = 0;
        }

        // With a target of 18, the noise starts after 18 seconds of power and the count restarts
        // toward a new target.
        if (m_cooldownTv > m_randomTimeTV)
        {
            neigeTV.ActivateWhiteNoise();
            m_randomTimeTV = Random.Range(m_minTimeTVOn, m_maxTimeTVOn);
            m_cooldownTv = 0;
        }
    }

    public void Pause()
    {
        m_pause = true;
    }

    public void Resume()
    {
        m_pause = false;
    }

    public void SpawnMonster()
    {
        CantWin = true;
        m_player.loose = true;
        m_disjoncteur.DisjoncteurOFF(false);
        // The agent is enabled before WarpNavMesh calls Warp on it.
        m_monster.GetComponent<NavMeshAgent>().enabled = true;
        m_monster.position = m_monsterPoint.position;
        m_monster.GetComponent<NightmareEntity>().WarpNavMesh(m_monsterPoint.position);
        m_monster.GetComponent<NightmareEntity>().hasSpawned = true;
    }

    /// <summary>
    /// CantLoose is set first so hole timers and the monster cannot call Loose during the
    /// five-second delay; CantWin keeps Update from starting the win again.
    /// </summary>
    IEnumerator Win()
    {
        CantLoose = true;
        CantWin = true;

        m_disjoncteur.timer = 0;
        m_message.gameObject.SetActive(false);
        m_disjoncteur.DisjoncteurON();

        // Destroy all music
        GameObject[] objs = GameObject.FindGameObjectsWithTag("music");
        foreach (GameObject obj in objs)
        {
            Destroy(obj);
        }

        // The police clip is skipped if this object's AudioSource is already playing.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().PlayOneShot(m_policeClip);
        }

        yield return new WaitForSeconds(5);

        SceneManager.LoadScene("5_End_Alive");
    }

    public void Loose()
    {
        if (!CantLoose)
        {
            SceneManager.LoadScene("4_End_Death");
        }
    }
}
