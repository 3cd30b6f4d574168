/*
 * Types a tutorial text letter by letter. Start keeps the text set on m_txt and clears the label,
 * ShowText runs the Type coroutine, and HideText clears the label and stops the coroutine. The
 * controller reads m_isActive so that it calls each method only when the state changes.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Message_Tuto : MonoBehaviour
{
    public TextMeshProUGUI m_txt;
    public float DelayDialogue;
    public bool m_isActive;

    string m_textString;

    void Start()
    {
        m_textString = m_txt.text;
        m_txt.text = string.Empty;
    }

    public void ShowText()
    {
        // Each call starts a new coroutine; HideText stops the running one.
        m_isActive = true;
        StartCoroutine("Type");
    }

    public void HideText()
    {
        m_txt.text = string.Empty;
        StopCoroutine("Type");
        m_isActive = false;
    }

    IEnumerator Type()
    {
        yield return new WaitForSeconds(0.1f);
        // For each character of the text
        foreach (char letter in m_textString.ToCharArray())
        {
            m_txt.text += letter;

            // Spaces and plain letters wait DelayDialogue, while punctuation waits longer: in "Go,
            // now!" the comma adds 0.2 s and the closing mark adds 2 s.
            switch (letter)
            {
                case ' ':
                    yield return new WaitForSeconds(DelayDialogue);
                    break;
                case '.':
                    yield return new WaitForSeconds(1f);
                    break;
                case ':':
                    yield return new WaitForSeconds(0.5f);
                    break;
                case '!':
                    yield return new WaitForSeconds(2f);
                    break;
                case ',':
                    yield return new WaitForSeconds(0.2f);
                    break;
                default:
                    yield return new WaitForSeconds(DelayDialogue);
                    break;
            }
        }
    }
}
