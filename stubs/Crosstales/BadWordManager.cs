// Stand-in for Crosstales' Bad Word Filter (namespace Crosstales.BWF.Manager): BadWordManager.Contains tells whether a
// text holds a word of the bad-word list. The list is read once from Resources/BWF/badwords (one word a line, text file);
// with no such file the list is empty. Matching ignores case.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Crosstales.BWF.Manager
{
    public static class BadWordManager
    {
        static List<string> _words;

        static List<string> Words
        {
            get
            {
                if (_words == null)
                {
                    _words = new List<string>();
                    TextAsset list = Resources.Load<TextAsset>("BWF/badwords");
                    if (list != null)
                        foreach (string line in list.text.Split('\n'))
                            if (line.Trim().Length > 0) _words.Add(line.Trim());
                }
                return _words;
            }
        }

        public static bool Contains(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            foreach (string word in Words)
                if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }
    }
}
