// Stand-in for the Lean Localization package: keeps the current language (the scene's default
// until one is picked) and answers translations from the phrases the host adds (the engine would
// read them from the scene).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        static readonly Dictionary<(string, string), string> s_phrases = new Dictionary<(string, string), string>();

        public static string CurrentLanguage { get; private set; }

        // Set in the scene: the current language when the component is enabled and none is current.
        public string DefaultLanguage;

        void OnEnable()
        {
            if (string.IsNullOrEmpty(CurrentLanguage))
            {
                CurrentLanguage = DefaultLanguage;
            }
        }

        // Host side.
        public static void AddPhrase(string name, string language, string text)
        {
            s_phrases[(name, language)] = text;
        }

        public void SetCurrentLanguage(string newLanguage)
        {
            CurrentLanguage = newLanguage;
        }

        public static string GetTranslationText(string name)
        {
            return s_phrases.TryGetValue((name, CurrentLanguage), out string text) ? text : null;
        }

        internal static void Clear()
        {
            s_phrases.Clear();
            CurrentLanguage = null;
        }
    }
}
