/*
 * Colors a UI button's image or text for hover, reset and selected states, and marks one of two
 * keyboard-layout buttons as selected. On enable it reads the qwerty flag from the first
 * MenuButton found, selects the button whose tag matches the flag and unselects the other. Each
 * frame, buttons tagged azerty or qwerty repaint their text in the selected or base color.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class ButtonToggle : MonoBehaviour
{     
    public Color m_colorBase;
    public Color m_colorHiglight;
    public Color m_colorSelected;
    public bool m_startSelected = false;
    /// <summary>
    /// Color that ResetButton restores; it starts as the base color and HighlightButton overwrites
    /// it with whatever was showing before the highlight.
    /// </summary>
    private Color color;
    private Image m_thisImage;
    private TextMeshProUGUI m_thisTextMesh;
    private bool selected = false;
    private MenuButton menuScript;

    void Start()
    {
        color = m_colorBase;
        //find component
        m_thisImage = GetComponent<Image>(); 
        m_thisTextMesh = GetComponent<TextMeshProUGUI>();
        ResetButton();
        // Unity runs OnEnable before Start, so a button flagged to start selected ends up selected
        // even if OnEnable just unselected it.
        if (m_startSelected)
        {
            selected = true;
        }
       
    }
     void OnEnable()
    {
        menuScript = FindObjectOfType<MenuButton>();
        if (menuScript != null)
        {
            if (menuScript.qwerty)
            {
                if (transform.tag == "qwerty")
                {
                    SelectButton();
                }
               
                if (transform.tag == "azerty")
                {
                    UnSelectButton();
                }
            }
            else
            {
                if (transform.tag == "qwerty")
                {
                    UnSelectButton();
                }

                if (transform.tag == "azerty")
                {
                    SelectButton();
                }
            }
           
        }
    }
    void Update()
    {
        if(transform.tag == "azerty" || transform.tag == "qwerty")
        {
            if (selected == true)
            {
                m_thisTextMesh.color = m_colorSelected;
            }
            else
            {
                m_thisTextMesh.color = m_colorBase;
            }
        }
       
    }
    public void HighlightButton()
    {
        if (m_thisImage != null)
        {
            color = m_thisImage.color;
            //switch image color
            m_thisImage.color = m_colorHiglight;  
        }
        if (m_thisTextMesh != null)
        {
            color = m_thisTextMesh.color;

            //switch text color
            m_thisTextMesh.color = m_colorHiglight;  
        }
       
    }
    public void SelectButton()
    {
        selected = true;
    }
    public void UnSelectButton()
    {
        selected = false;

    }
    public void ResetButton(bool fromShowOptions = false)
    {
        if (m_thisImage != null)
        {
            // When called from the options screen, a button that starts selected keeps its current
            // colors.
            if(!fromShowOptions || !m_startSelected)
            m_thisImage.color = color;
        }
        if (m_thisTextMesh != null)
        {
            if(!fromShowOptions || !m_startSelected)
            m_thisTextMesh.color = color;
        }
       
    }
}
