using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One typed dialogue block; blocks chain through m_Next, and only a block marked first starts
/// itself.
/// </summary>
public class Autotype : MonoBehaviour
{
    // Texte à écrire
    private string m_textString;

    // Delay entre chaque lettre / mot / ponctuation
    public float m_delayDialogue;
    // Delay avant le début du dialogue
    public float m_delayStart;
    // Color au survol de la souris
    public Color m_colorHiglight;
    // 1er bloc de texte à écrire
    public bool first;
    // Dernier bloc de texte à écrire
    public bool last;
    // Peut passer le texte en appuyant sur Echap
    public bool CanSkip;
    // Bloc intéractible par le joueur
    public bool Interact;
    // Texte avec fade of à la fin
    public bool fade;
    // Son du dialogue en entier
    public bool DialogueSound;
    // Son à chaque lettre (peut être utiliser pour bloc interact ou non)
    public bool LetterSound;
    // Attend un click pour continuer le texte
    public bool ClickToContinue;
    // Texte de fin
    public bool EndText;

    // Texte suivant à écrire
    public Autotype[] m_Next;
    // Texte UI pour dire de cliquer
    public GameObject ClickText;

    // Chargement de la scène suivant
    public EndEffect m_endEffect;

    // Texte a commencer ou non
    public bool hasStarted;
    // Fin de l'écriture du bloc
    public bool endWriting;
    // Frame où le bloc a commencé
    private int m_startFrame;

    // Couleur de base
    private Color m_baseColor;
    // Temps du fade of
    private float m_FadeOutDuration = 0.5f;

    // Texte avec TextMeshPro
    private TextMeshProUGUI m_txt;
    // Source audio pour les sons
    private AudioSource m_source;

    void Start()
    {
        if (ClickText != null)
        {
            ClickText.SetActive(false);
        }

        if (DialogueSound || LetterSound)
        {
            m_source = GetComponent<AudioSource>();
        }

        m_txt = GetComponent<TextMeshProUGUI>();
        // The text authored on the component is captured before clearing, then typed back out.
        m_textString = m_txt.text;
        m_baseColor = m_txt.color;

        // Pointer raycasts stay off until writing ends, so hover and click cannot fire mid-typing.
        m_txt.raycastTarget = false;
        m_txt.text = string.Empty;

        // Other blocks wait for a previous block's next() to start them.
        if (first && !hasStarted)
        {
            StartCoroutine("AutoType");
        }
    }

    void Update()
    {
        // Attend le fin de l'écriture et le clic du joueur pour passer au texte suivant
        if (endWriting && !Interact)
        {
            // Without ClickToContinue, next() runs every frame once writing ends; hasStarted keeps
            // following blocks from starting twice.
            if (ClickToContinue)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
                {
                    // End text keeps its click prompt visible when moving on.
                    if (!EndText)
                    {
                        ClickText.SetActive(false);
                    }
                    next();
                }
            }
            else
            {
                next();
            }
        }
        // Passe au texte suivant, pas dans la frame du clic qui a lancé le bloc
        else if (CanSkip && hasStarted && Time.frameCount != m_startFrame)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            {
                // Stopping by name only works because AutoType is always started by its string
                // name.
                StopCoroutine("AutoType");

                // Skipping shows the full text at once and bypasses the end-of-sound wait in
                // AutoType.
                m_txt.text = m_textString;
                if (ClickToContinue)
                {
                    ClickText.SetActive(true);
                }
              
                endWriting = true;

                m_txt.raycastTarget = true;
            }
        }
    }

    // Passe au texte suivant
    private void next()
    {
        // Hides the object two levels up, so this block must sit at least two levels deep.
        if (last)
        {
            m_endEffect.EndScene();
            transform.parent.parent.gameObject.SetActive(false);
        }

        if (fade)
        {
            // Fades the canvas renderer alpha, not m_txt.color, and ignores time scale so it runs
            // while paused.
            m_txt.CrossFadeAlpha(0, m_FadeOutDuration, true);
        }

        if (m_Next != null)
        {
            for (int index = 0; index < m_Next.Length; ++index)
            {
                // Blocks already started are skipped, so a block listed by several predecessors
                // starts only once.
                if (m_Next[index].hasStarted == false)
                {
                    m_Next[index].StartText();
                }
            }
        }
    }

    // Change la couleur pour l'effet au survol
    public void ChangeColor()
    {
        m_txt.color = m_colorHiglight;
    }

    // Reset la couleur après le survol
    public void ResetColor()
    {
        m_txt.color = m_baseColor;
    }

    // Change la couleur au clic
    public void PointerClick()
    {
        // The highlight becomes the base color, so ResetColor keeps the clicked block highlighted.
        m_baseColor = m_colorHiglight;
        // Sound needs m_source, which Start only fetches when DialogueSound or LetterSound is set.
        StartCoroutine("Sound");
    }

    // Rend le bloc de texte non interact
    public void DeactivateInteract()
    {
        m_txt.raycastTarget = false;
    }

    // Lance le bloc de texte
    public void StartText()
    {
        StartCoroutine("AutoType");
    }

    // Effet machine à écrire
    private IEnumerator AutoType()
    {
        // Set before the start delay so Update's skip check and next() treat this block as started
        // at once; the skip check waits for the next frame, so the click that started it does not
        // skip it.
        hasStarted = true;
        m_startFrame = Time.frameCount;

        // Attend avant de commencer à écrire
        yield return new WaitForSeconds(m_delayStart);

        // Texte non interact
        if (!Interact)
        {
            // Lance le son du dialogue
            if (DialogueSound)
            {
                m_source.Play();
            }

            // Pour chaque lettre du texte on rajoute une lettre au text et on attend avant la lettre suivante
            foreach (char letter in m_textString.ToCharArray())
            {
                m_txt.text += letter;

                // Si le bool est actif on joue un son à chaque lettre
                if (LetterSound && letter != ' ')
                {
                    // Play restarts the clip on every letter; spaces stay silent.
                    m_source.Play();
                }

                // Punctuation replaces the letter delay: a 10-char line with one '.' at 0.05 s
                // delay takes 9 × 0.05 + 1 = 1.45 s.
                switch (letter)
                {
                    // Delay spécifique en fonction de la ponctuation
                    case '.': yield return new WaitForSeconds(1f); break;
                    case '!': yield return new WaitForSeconds(2f); break;
                    case ':': yield return new WaitForSeconds(0.5f); break;
                    case ',': yield return new WaitForSeconds(0.2f); break;
                    // Delay entre les lettres
                    default:
                        yield return new WaitForSeconds(m_delayDialogue);
                        break;
                }
            }
            
        }
        // Texte interact
        else
        {
            // Met le texte directement
            m_txt.text = m_textString;
        }

        // Attend la fin du son du dialogue si interact ou non + son à chaque lettre
        if ((DialogueSound && !Interact) || LetterSound)
        {
            if (m_source.isPlaying)
            {
                // Waits only the rest of the clip: a 3 s clip at 1.2 s leaves 1.8 s.
                yield return new WaitForSeconds(m_source.clip.length - m_source.time);
            }
        }

        // Si ce bool est true affiche le texte UI pour indiquer le click
        if (ClickToContinue)
        {
            ClickText.SetActive(true);
        }

        // Pointer events open only now, and endWriting lets Update move on.
        m_txt.raycastTarget = true;
        endWriting = true;

    }

    // Joue un son et passe au dialogue suivant
    private IEnumerator Sound()
    {
        m_source.Play();

        // If the clip is over after 0.1 s, next() follows at once.
        yield return new WaitForSeconds(0.1f);

        if (m_source.isPlaying)
        {
            yield return new WaitForSeconds(m_source.clip.length - m_source.time);
        }

        next();
    }
}
