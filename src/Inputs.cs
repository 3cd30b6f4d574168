using UnityEngine;

// Create Input set specifically
[CreateAssetMenu(fileName = "PlayerInputsSwap", menuName = "Pritavo/PlayerInputsSwap")]
public class Inputs : ScriptableObject
{
    /// <summary>
    /// Defaults are QWERTY; a created asset keeps its own saved values, which replace these
    /// initializers.
    /// </summary>
    [Header("Movement")]
    public KeyCode forward = KeyCode.W;  // For easy acces and for changing it in the options menu
    public KeyCode Back = KeyCode.S;     // public KeyCode inputs so we can touch your keybinds and see them on the editor
    public KeyCode left = KeyCode.A;
    public KeyCode right = KeyCode.D;

    [Header("Sensitivity")]
    public float sensitivity = 6.0f;

}
