using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Game.Tests
{
    /// <summary>Reads a player's `show` printout: a window's part of it, and the texts of named objects.</summary>
    internal static class ShownText
    {
        /// <summary>Each `show` printout of a run, in order.</summary>
        public static List<string> Printouts(string output)
        {
            List<string> printouts = new List<string>();
            // The lookahead split keeps "GRoot (GRoot)" at the head of each part. The StartsWith
            // check drops any text before the first printout.
            foreach (string part in Regex.Split(output, "^(?=GRoot \\(GRoot\\))", RegexOptions.Multiline))
                if (part.StartsWith("GRoot (GRoot)")) printouts.Add(part);
            return printouts;
        }

        /// <summary>The last printout of a window: its "(Name)" line and the lines under it; null if not shown.</summary>
        public static string Window(string output, string window)
        {
            string[] lines = output.Split('\n');
            int start = -1;
            for (int i = 0; i < lines.Length; i++)
                if (lines[i].Trim() == "(" + window + ")") start = i;
            if (start < 0) return null;
            int indent = Indent(lines[start]);
            StringBuilder sb = new StringBuilder(lines[start]).Append('\n');
            // The block ends at the first line indented no deeper, and a blank line counts as
            // indent 0.
            for (int i = start + 1; i < lines.Length && Indent(lines[i]) > indent; i++) sb.Append(lines[i]).Append('\n');
            return sb.ToString();
        }

        /// <summary>The texts of the objects with that name, in printout order.</summary>
        public static List<string> Texts(string printout, string name)
        {
            List<string> texts = new List<string>();
            // The text group is greedy, so quotes inside a text are kept. Trailing <url> and
            // [key=value] tags are allowed after it, and \r? accepts CRLF. A null printout gives
            // an empty list. Example: nickNameLabel (GTextField) "张三丰" gives 张三丰.
            foreach (Match m in Regex.Matches(printout ?? "", "^ *" + Regex.Escape(name) + " \\([^)]*\\) \"(.*)\"(?: <[^>\"]*>)?(?: \\[[^\\]\"]*\\])*\\r?$", RegexOptions.Multiline))
                texts.Add(m.Groups[1].Value);
            return texts;
        }

        /// <summary>The first text of an object with that name, or null.</summary>
        public static string Text(string printout, string name)
        {
            List<string> texts = Texts(printout, name);
            return texts.Count > 0 ? texts[0] : null;
        }

        /// <summary>The text of the object at the path (names from a parent down, as in the printout), or null.</summary>
        public static string TextUnder(string printout, string parent, string name)
        {
            if (printout == null) return null;
            string[] lines = printout.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                // Any line naming the parent counts; the first parent with a matching line
                // anywhere below it gives the answer.
                if (!Regex.IsMatch(lines[i], "^ *" + Regex.Escape(parent) + " \\(")) continue;
                int indent = Indent(lines[i]);
                for (int j = i + 1; j < lines.Length && Indent(lines[j]) > indent; j++)
                {
                    // Matches one line at a time, so a text must sit on the object's own line.
                    string text = Text(lines[j], name);
                    if (text != null) return text;
                }
            }
            return null;
        }

        /// <summary>
        /// Blank or whitespace-only lines count as indent 0, so they end any block.
        /// </summary>
        static int Indent(string line) => line.Trim().Length == 0 ? 0 : line.Length - line.TrimStart().Length;
    }
}
