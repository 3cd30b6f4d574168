/*
 * Holds tuning values for player movement as an asset created from the editor menu, with no logic
 * of its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerMovementParameter", menuName = "Sinner's Crusade/PlayerMovementParameter")]
public class MovementParameter : ScriptableObject
{
    /// <summary>
    /// Hidden from the Inspector and given no default here, so its value in the asset stays 0
    /// unless code sets it.
    /// </summary>
    [HideInInspector]
    public float accelerationRatePerSecond;
    [Tooltip ("Ground layer is the layer where the ground object are")]
    public LayerMask groundLayer;
    [Tooltip("The Drag represent the friction of the character with the air")]
    public Vector3 drag;
    [Tooltip("The speed of the player. You can modify the acceleration by changing the sensibility in the Input Manager")]
    public float maxSpeed = 9.0f;
    [Tooltip("The time in seconds for the player to reach is maximum speed")]
    public float timeToMaxSpeed = 3.0f;
    public float gravity = 5;
    [Tooltip ("The unit is the meter of ProBuilder")]
    public float jumpHeight = 2;
    [Tooltip ("The unit is the meter of Probuilder")]
    public float dashDistance = 5;
    public float cooldownDurationDash = 2;
    [Tooltip ("Ground Distance is the radius of the ShereCast use to determine if the player is ground or not")]
    public float groundDistance = 0.2f;
}
