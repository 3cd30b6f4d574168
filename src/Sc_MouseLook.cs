/*
 * Turns the object from mouse input scaled by the stored Sens preference, on both axes, on yaw
 * only or on pitch only, and stops while paused.
 */
using UnityEngine;

public class Sc_MouseLook : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseXAndY=0,
        MouseX=1,
        MouseY=2 
    }
    public RotationAxes axes = RotationAxes.MouseXAndY;

    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float minimumX = -360f;
    public float maximumX = 360f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    /// <summary>
    /// Pitch is kept in this field rather than read back from the transform, so the clamp works on
    /// a signed angle.
    /// </summary>
    float rotationY = 0f;
    private int sensiDivider = 5;

    bool m_pause;

    void Update()
    {
        if(!m_pause)
        {
            if (axes == RotationAxes.MouseXAndY)
            {
                // Input is divided by sensiDivider, then multiplied by Sens: an axis value of 1
                // with Sens 10 turns 2 degrees. Yaw builds on the current angle and is not
                // clamped.
                float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") / sensiDivider * PlayerPrefs.GetFloat("Sens");
    
                rotationY += Input.GetAxis("Mouse Y") / sensiDivider * PlayerPrefs.GetFloat("Sens");
                rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
    
                // Pitch is negated because a positive local X rotation tilts the view down.
                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)
            {
                transform.Rotate(0, Input.GetAxis("Mouse X") / sensiDivider * PlayerPrefs.GetFloat("Sens"), 0);
            }
            else
            {
                rotationY += Input.GetAxis("Mouse Y") / sensiDivider * PlayerPrefs.GetFloat("Sens");
                rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
    
                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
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
}
