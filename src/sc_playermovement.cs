/*
 * A first-person controller on a CharacterController. Each unpaused frame it turns the key names
 * stored by Options into speeds that ramp toward maxSpeed, adds jump and dash impulses to a
 * velocity that decays by drag, and moves the controller. It then handles the object being looked
 * at: CatchObject drags furniture, Interact triggers switches or phones, and
 * OutlineInteractiveObject raycasts and highlights. The first two read CanInteract and
 * LastItemTouch as the previous frame's raycast left them. When loose is set, looking at a monster
 * ends the game, and LookAtMonster forces the view onto one before calling Loose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class sc_playermovement : MonoBehaviour
{
    [Header("Reference")]
    public MovementParameter movementClassic;
    public MovementParameter movementWithObject;

    [Header("Variable")]
    private MovementParameter parameter;
    [HideInInspector]
    public bool canDash;
    public LayerMask m_interactMask;
    public LayerMask m_monsterMask;
    public bool DebugActivate;
    private CharacterController characterController;
    private Sc_MouseLook mouseLook_X;
    private Sc_MouseLook mouseLook_Y;
    private bool isGrounded = true;
    private Transform groundChecker;
    public bool canMove = true;
    private float accelerationRatePerSecond;
    private float speedHorizontal = 0;
    private float speedVertical = 0;
    private Vector3 velocity;
    /// <summary>
    /// Counts seconds since the last dash; Start sets it to the full cooldown, so a dash is ready
    /// at once.
    /// </summary>
    private float cooldownDash = 0.0f;
    /// <summary>
    /// Degrees per second that LookatMonster uses to turn the body (speedX) and the camera
    /// (speedY).
    /// </summary>
    public float speedX = 90;
    public float speedY = 30;
    private Camera cameraPlayer;
    private Collider LastItemTouch;
    private bool CanInteract;
    private Vector3 movement;
    /// <summary>
    /// True while Fire1 holds furniture; a raycast miss or the release clears it.
    /// </summary>
    private bool isCatching = false;
    private EZCameraShake.CameraShaker m_cameraShake;
    private EZCameraShake.CameraShakeInstance shakeVibration;
    private bool isShaking;
    public bool loose;
    public float DistanceToTouch = 2;
    public float m_distanceRayCastMonster = 6;
    public RoomType m_roomIn;
    public Color hightLightHover = Color.yellow;
    public Color hightLightCatch = Color.red;
    private bool m_pause;
    private gamecontrolleur m_gamecontroller;
    /// <summary>
    /// Set when LookatMonster takes over, so that CatchObject no longer re-enables mouse look.
    /// </summary>
    private bool MonsterEatPlayer;

    void Start()
    {
        parameter = movementClassic;
        characterController = GetComponent<CharacterController>();
        cameraPlayer = GetComponentInChildren<Camera>();
        m_cameraShake = GetComponentInChildren<EZCameraShake.CameraShaker>();
        mouseLook_X = GetComponent<Sc_MouseLook>();
        mouseLook_Y = cameraPlayer.GetComponent<Sc_MouseLook>();
        cooldownDash = parameter.cooldownDurationDash;

        // Start requires an object tagged GameController with a gamecontrolleur, and a child
        // Camera carrying Sc_MouseLook.
        m_gamecontroller = GameObject.FindGameObjectWithTag("GameController").GetComponent<gamecontrolleur>();

        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        if(!m_pause)
        {
            // Acceleration spreads maxSpeed over timeToMaxSpeed: maxSpeed 5 and timeToMaxSpeed 0.5
            // give 10 per second squared, so holding forward for 0.25 s reaches 2.5.
            accelerationRatePerSecond = parameter.maxSpeed / parameter.timeToMaxSpeed;
            // The stored strings must be valid Unity key names, which Options seeds. Forward wins
            // over back when both are held.
            if (Input.GetKey(PlayerPrefs.GetString("forward")))
            {
                speedVertical += accelerationRatePerSecond * Time.deltaTime;
                // Clamping to [0, max] means that switching from back to forward starts from zero
                // rather than decelerating, and releasing both keys drops the speed to 0 at once.
                speedVertical = Mathf.Clamp(speedVertical, 0, parameter.maxSpeed);
            }
            else if (Input.GetKey(PlayerPrefs.GetString("back")))
            {
                speedVertical -= accelerationRatePerSecond * Time.deltaTime;
                speedVertical = Mathf.Clamp(speedVertical, -parameter.maxSpeed, 0);
            }
            else
            {
                speedVertical = 0;
            }
            if (Input.GetKey(PlayerPrefs.GetString("right")))
            {
                speedHorizontal += accelerationRatePerSecond * Time.deltaTime;
                speedHorizontal = Mathf.Clamp(speedHorizontal, 0, parameter.maxSpeed);
            }
            else if (Input.GetKey(PlayerPrefs.GetString("left")))
            {
                speedHorizontal -= accelerationRatePerSecond * Time.deltaTime;
                speedHorizontal = Mathf.Clamp(speedHorizontal, -parameter.maxSpeed, 0);
            }
            else
            {
                speedHorizontal = 0;
            }
            // Key speeds are kept apart from velocity, so drag never touches them; holding two
            // keys at max 5 gives a diagonal speed of about 7.07.
            movement = (transform.forward * speedVertical) + (transform.right * speedHorizontal);
    
            isGrounded = characterController.isGrounded;
            if (isGrounded && velocity.y < 0)
            {
                // A small downward value keeps the capsule pressed against the ground, so
                // isGrounded stays true after the next Move.
                velocity.y = -0.1f;
            }
    
            if (Input.GetButtonDown("Jump") && isGrounded)
            {
                // Launch speed from h = v²/(-2g): jumpHeight 1 with gravity -9.81 gives about 4.43
                // upward; gravity must be negative or the root is NaN.
                velocity.y += Mathf.Sqrt(parameter.jumpHeight * -2f * parameter.gravity);
            }
    
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                // Normalizing a zero vector gives zero, so a dash needs movement input as well as
                // a spent cooldown.
                if (Vector3.Normalize(movement).magnitude > 0 && cooldownDash >= parameter.cooldownDurationDash)
                {
                    if(DebugActivate)
                        Debug.Log("Dash");
                    canDash = false;
                    cooldownDash = 0.0f;
                    Vector3 direction = Vector3.Normalize(movement);       
                    // Each horizontal axis gets dashDistance times ln(1 + drag·dt)/dt, the
                    // continuous decay rate that matches the per-frame drag below, so the impulse
                    // glides about dashDistance before dying out. drag.x 5 at dt 0.02 gives
                    // ln(1.1)/0.02 ≈ 4.77. A zero drag on an axis gives no dash on that axis.
                    velocity += Vector3.Scale(direction, parameter.dashDistance * new Vector3((Mathf.Log(1f / (Time.deltaTime * parameter.drag.x + 1)) / -Time.deltaTime), 0, (Mathf.Log(1f / (Time.deltaTime * parameter.drag.z + 1)) / -Time.deltaTime)));
                }
            }
            cooldownDash += Time.deltaTime;
            if(cooldownDash >= parameter.cooldownDurationDash)
            {
                canDash = true;
            }
            // With canMove false, velocity and gravity still update, but the capsule stays put.
            if (canMove)
                characterController.Move((velocity + movement) * Time.deltaTime);
    
            // Gravity and drag apply after the move, so they act on the next frame. Dividing by 1
            // + drag·dt makes falling speed settle at gravity/drag.y: -9.81 with drag.y 1 settles
            // near -9.81 per second.
            velocity.y += parameter.gravity * Time.deltaTime;
            velocity.x /= 1 + (parameter.drag.x * Time.deltaTime);
            velocity.y /= 1 + (parameter.drag.y * Time.deltaTime);
            velocity.z /= 1 + (parameter.drag.z * Time.deltaTime);
    
            CatchObject();
            Interact();
            OutlineInteractiveObject();
            if(loose)
                RaycastMonster();
            if (DebugActivate)
            {
                PrintDebug();
            }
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

    private void OutlineInteractiveObject()
    {
        RaycastHit hit;
        // The ray starts at the camera, points along its forward and reaches DistanceToTouch,
        // against m_interactMask only; a hit with neither tag leaves CanInteract and LastItemTouch
        // unchanged.
        if (Physics.Raycast(cameraPlayer.transform.position, cameraPlayer.transform.TransformDirection(Vector3.forward), out hit, DistanceToTouch, m_interactMask))
        {
            // Sweeping onto another object turns the last one's hover highlight off.
            if (!isCatching && LastItemTouch != null && LastItemTouch != hit.collider && LastItemTouch.GetComponent<HighlightingSystem.Highlighter>())
            {
                LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().ConstantOffImmediate();
            }
            if (hit.transform.gameObject.tag == "Interactable")
            {
                Debug.DrawRay(cameraPlayer.transform.position, cameraPlayer.transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
                // While dragging, the held piece stays the target.
                if (hit.collider != null && !isCatching)
                {
                    LastItemTouch = hit.collider;
                } 

                // When not dragging, this relies on LastItemTouch having just been set, because a
                // successful raycast always fills hit.collider.
                if(LastItemTouch.GetComponent<HighlightingSystem.Highlighter>() && !isCatching)
                {
                    LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().SeeThroughOff();
                    LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().ConstantOnImmediate(hightLightHover);
                }
                // This is set even while dragging, which keeps CatchObject working on the held
                // piece.
                CanInteract = true;
                if(!isCatching)
                {
                    Debug.DrawRay(transform.position, cameraPlayer.transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
                    if (hit.collider != null)
                    {
                        LastItemTouch = hit.collider;
                    }
                }
                
            }
            // Objects tagged Phone must carry a Highlighter; while dragging, the phone is passed over.
            if (hit.transform.gameObject.tag == "Phone" && !isCatching)
            {
                hit.transform.GetComponent<HighlightingSystem.Highlighter>().FlashingOff();
                hit.transform.GetComponent<HighlightingSystem.Highlighter>().ConstantOn(hightLightHover);
                CanInteract = true;
                LastItemTouch = hit.collider;
            }
            
        }
        else
        {
            // A miss releases everything: the last object's highlight goes off, any furniture
            // stops moving and isCatching clears, so looking away mid-drag drops the object;
            // CatchObject restores the classic parameters on the next frame.
            Debug.DrawRay(cameraPlayer.transform.position, cameraPlayer.transform.TransformDirection(Vector3.forward) * DistanceToTouch, Color.white);
            if (LastItemTouch != null)
            {
                if(LastItemTouch.GetComponent<HighlightingSystem.Highlighter>())
                {
                    LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().ConstantOffImmediate();
                }
                if(LastItemTouch.GetComponent<Meuble_amovible>())
                {
                    LastItemTouch.GetComponent<Meuble_amovible>().m_isMoving = false;
                }
            }
            
            CanInteract = false;
            isCatching = false;
        }
    }

    public bool RaycastMonster()
    {
        RaycastHit hit;
        // Triggers are ignored. Every call that sees a Monster-tagged object calls monsterLoose on
        // it, so while loose is set this fires on each frame the player keeps looking. That object
        // must carry NightmareEntity.
        if (Physics.Raycast(cameraPlayer.transform.position, cameraPlayer.transform.TransformDirection(Vector3.forward), out hit, m_distanceRayCastMonster, m_monsterMask, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.gameObject.tag == "Monster")
            {
                hit.transform.gameObject.GetComponent<NightmareEntity>().monsterLoose();
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    public void LookAtMonster(Transform monsterPos, Transform monsterHead)
    {
        // The coroutine runs on the player, so it stops only if this object is disabled or
        // destroyed.
        StartCoroutine(LookatMonster(monsterPos, monsterHead));
    }

    public IEnumerator LookatMonster(Transform monsterPos, Transform monsterHead)
    {
        // Movement and both look scripts are paused, and nothing here resumes them.
        canMove = false;
        mouseLook_X.Pause();
        mouseLook_Y.Pause();
        MonsterEatPlayer = true;
        // The loop ends only when the camera ray hits a Monster within m_distanceRayCastMonster.
        // The body turns only in yaw and the camera only in pitch, each by at most speed·deltaTime
        // degrees: speedX 90 at 0.02 s is 1.8 degrees per frame.
        while (!RaycastMonster())
        {
            Vector3 lookPosY = monsterPos.position - gameObject.transform.position;
            Quaternion rot = Quaternion.LookRotation(lookPosY);
            gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, Quaternion.Euler(gameObject.transform.eulerAngles.x, rot.eulerAngles.y, gameObject.transform.eulerAngles.z), speedX * Time.deltaTime);

            Vector3 lookPosX = monsterHead.position - cameraPlayer.transform.position;
            Quaternion rotationX = Quaternion.LookRotation(lookPosX);
            cameraPlayer.transform.rotation = Quaternion.RotateTowards(cameraPlayer.transform.rotation, Quaternion.Euler(rotationX.eulerAngles.x, cameraPlayer.transform.eulerAngles.y, cameraPlayer.transform.eulerAngles.z), speedY * Time.deltaTime);
            yield return null;
        }
        // The 0.4 s wait uses scaled time, so it stalls while timeScale is 0.
        yield return new WaitForSeconds(.4f);
        m_gamecontroller.Loose();
    }

    void CatchObject()
    {
        if(CanInteract)
        {
            // Furniture must also carry a Highlighter, which the press and release steps use
            // unchecked.
            if(LastItemTouch.GetComponent<Meuble_amovible>())
            {
                // On the press frame GetButtonDown and GetButton are both true, so the object also
                // moves on that frame. Disabling mouse look keeps the camera, and with it the
                // raycast, on the held piece.
                if (Input.GetButtonDown("Fire1"))
                {
                    LastItemTouch.GetComponent<Meuble_amovible>().m_isMoving = isCatching = true;
                    LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().SeeThroughOff(); 
                    LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().ConstantOn(hightLightCatch);
                    mouseLook_X.enabled = false;
                    mouseLook_Y.enabled = false;
                    parameter = movementWithObject;
                }
                if(Input.GetButton("Fire1"))
                {
                    LastItemTouch.GetComponent<Meuble_amovible>().MoveObject(movement);
                    
                    // isShaking makes one shake and one sound per push: movement faster than √2
                    // (sqrMagnitude 2) starts them, and slowing to that speed or below fades and
                    // stops them.
                    if(!isShaking && movement.sqrMagnitude > 2.0f)
                    {
                        shakeVibration = m_cameraShake.StartShake(0.5f, 2f, 0.3f);
                        isShaking = true;
                        LastItemTouch.GetComponent<Meuble_amovible>().PlaySound();
                    }
                    if(movement.sqrMagnitude <= 2.0f && isShaking)
                    {
                        LastItemTouch.GetComponent<Meuble_amovible>().StopSound();
                        shakeVibration.StartFadeOut(0.1f);
                        isShaking = false;

                    }
                    
                }
                if(Input.GetButtonUp("Fire1"))
                {
                    parameter = movementClassic;
                    LastItemTouch.GetComponent<Meuble_amovible>().m_isMoving = isCatching = false;
                    LastItemTouch.GetComponent<HighlightingSystem.Highlighter>().ConstantOffImmediate();
                    LastItemTouch.GetComponent<Meuble_amovible>().StopSound();
                    
                    mouseLook_X.enabled = true;
                    mouseLook_Y.enabled = true;
                    if(isShaking)
                    {
                        shakeVibration.StartFadeOut(0.1f);
                        isShaking = false;
                    }
                }
            }
        }
        else
        {
            // Runs on each frame with no target. isShaking is set only during a drag, and a miss
            // leaves LastItemTouch unchanged, so here it still holds that furniture.
            parameter = movementClassic;
            if (!MonsterEatPlayer)
            {
                mouseLook_X.enabled = true;
                mouseLook_Y.enabled = true;
            }
            
            if(isShaking)
            {
                LastItemTouch.GetComponent<Meuble_amovible>().StopSound();
                shakeVibration.StartFadeOut(0.1f);
                isShaking = false;
            }
        }      
    }

    void Interact()
    {
        if(CanInteract)
        {
            // The same Fire1 press also starts a drag in CatchObject if the target is furniture;
            // an object with both Disjoncteur and Phone triggers both.
            if (Input.GetButtonDown("Fire1"))
            {
                Disjoncteur disjoncteur = LastItemTouch.GetComponent<Disjoncteur>();
                Phone phone = LastItemTouch.GetComponent<Phone>();
                if(disjoncteur != null){

                disjoncteur.DisjoncteurON();
                }
                if(phone != null)
                {
                    // The phone's coroutine is started on the player, so its lifetime follows the
                    // player object.
                    StartCoroutine(phone.InteractPhone());
                }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
    }

    void PrintDebug() 
    {
        // collisionFlags describe the last Move call; this runs only when DebugActivate is set.
        CharacterController controller = GetComponent<CharacterController>();
    // Is the capsule touching anything at all?
    if (controller.collisionFlags == CollisionFlags.None)
        print ("Free floating!");
    // Is the capsule touching anything at the sides?
    if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
        print("Touching sides!");
    // Is the capsule ONLY touching the sides?
    if (controller.collisionFlags == CollisionFlags.Sides)
        print("Only touching sides, nothing else!");
    // Is the capsule touching stuff above it?
    if ((controller.collisionFlags & CollisionFlags.Above) != 0)
        print("Touching Ceiling!");
    // Is the capsule ONLY touching stuff above it?
    if (controller.collisionFlags == CollisionFlags.Above)
        print("Only touching Ceiling, nothing else!");
    // Is the capsule touching the ground?
    if ((controller.collisionFlags & CollisionFlags.Below) != 0)
        print("Touching ground!");
    // Is the capsule ONLY touching the ground?
    if (controller.collisionFlags == CollisionFlags.Below)
        print("Only touching ground, nothing else!");
    }
}
