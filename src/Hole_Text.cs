/*
 * Hides a text label until the first UnLockText call clears and shows it; locker ignores the later
 * calls the controller makes on each hole spawn.
 */
using TMPro;
using UnityEngine;

public class Hole_Text : MonoBehaviour
{
    TextMeshProUGUI textMesh;
    bool locker = true;
    
    void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.enabled = false;
    }
    
    public void UnLockText()
    {
        if (locker)
        {
            textMesh.text = string.Empty;
            textMesh.enabled = true;
            locker = false;
        }
    }
}
