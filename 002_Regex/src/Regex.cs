/*
 * Wraps .NET regular expressions in two classes: Regex builds one pattern at construction and runs
 * matching, testing and replacement with it, while Match reads position, length, text and groups
 * from a framework match. A result from Regex.Match must be assigned to Match.Value first, since
 * until then the other Match members use a null field and throw.
 */
using System;
using System.Text.RegularExpressions;

namespace Regex
{
    public class Regex
    {
        System.Text.RegularExpressions.Regex reg;

        public Regex(string Pattern)
        {
            reg = new System.Text.RegularExpressions.Regex(Pattern);
        }

        public Regex(string Pattern, bool IgnoreCase, bool Multiline)
        {
            // The values 1 and 2 are the RegexOptions bits for IgnoreCase and Multiline, so with
            // both flags true the options are 1 | 2 = 3.
            int a = 0, b = 0;
            if (IgnoreCase) { a = 1; }
            if (Multiline) { b = 2; }
            reg = new System.Text.RegularExpressions.Regex(Pattern, (RegexOptions)(a | b));
        }

        public Regex(string Pattern, int Options)
        {
            // Options is cast straight to RegexOptions bits, so undefined bits make the framework
            // constructor throw.
            reg = new System.Text.RegularExpressions.Regex(Pattern, (RegexOptions)Options);
        }

        public double DLLVersion
        {
            get
            {
                return 1.0;
            }
        }

        public System.Text.RegularExpressions.Match Match(string String)
        {
            return reg.Match(String);
        }

        public bool IsMatch(string String)
        {
            return reg.IsMatch(String);
        }

        public string Replace(string String, string Replacement)
        {
            return reg.Replace(String, Replacement);
        }
    }

    public class Match
    {
        System.Text.RegularExpressions.Match m;

        public Match()
        {
        }

        /// <summary>
        /// The result is a framework match, so it must be set back into Value to step the wrapper.
        /// </summary>
        public System.Text.RegularExpressions.Match NextMatch()
        {
            return m.NextMatch();
        }

        public string GetGroup(int Index)
        {
            // Index 0 is the whole match, and a group number absent from the pattern gives an
            // empty string.
            return m.Groups[Index].Value;
        }

        public int Index
        {
            get
            {
                return m.Index;
            }
        }

        public int Length
        {
            get
            {
                return m.Length;
            }
        }

        public bool Success
        {
            get
            {
                return m.Success;
            }
        }

        public string String
        {
            get
            {
                return m.Value;
            }
        }

        public System.Text.RegularExpressions.Match Value
        {
            get
            {
                return m;
            }
            set
            {
                m = value;
            }
        }
    }
}
