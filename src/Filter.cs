/*
 * Strips Latin letters, digits or punctuation from a candidate word through a ref parameter. Each
 * method returns true after removing every unwanted run when one touches either end, returns true
 * with the string unchanged when none occurs, and returns false, leaving the string as is, when
 * runs occur only inside it.
 */
using System;

namespace yasaCS
{
    class Filter
    {
        public bool filterEnglish(ref string srcStr)
        {
            // Both halfwidth and fullwidth letters count, so "我愛NBA" loses its trailing run and
            // becomes "我愛", while "叫我Tom，" returns false. An empty string matches nothing and
            // returns true.
            if (System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"^[a-zA-ZＡ-Ｚａ-ｚ]+") || System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"[a-zA-ZＡ-Ｚａ-ｚ]+$"))
            {
                srcStr = System.Text.RegularExpressions.Regex.Replace(srcStr, @"[a-zA-ZＡ-Ｚａ-ｚ]+", string.Empty);
                return true;
            }
            else if (!System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"[a-zA-ZＡ-Ｚａ-ｚ]+"))
            {
                return true;
            }
            return false;
        }

        public bool filterNumber(ref string srcStr)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"^[0-9０-９]+") || System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"[0-9０-９]+$"))
            {
                srcStr = System.Text.RegularExpressions.Regex.Replace(srcStr, @"[0-9０-９]+", string.Empty);
                return true;
            }
            else if (!System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"[0-9０-９]+"))
            {
                return true;
            }
            return false;
        }

        public bool filterSymbol(ref string srcStr)
        {
            string symbols = "~!。，‧？！：；、.?「」『』〝〞‘’“”〈〉《》【】";
            string sLine;
            // symbol.txt is read from the working directory on every call, and each line's
            // characters join the character class; a missing file throws to the caller.
            using (System.IO.StreamReader file = new System.IO.StreamReader("symbol.txt"))
            {
                while ((sLine = file.ReadLine()) != null)
                {
                    sLine = sLine.Replace("\n",null);
                    symbols += sLine;
                }
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"^[" + symbols + "]+") || System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"[" + symbols + "]+$"))
            {
                srcStr = System.Text.RegularExpressions.Regex.Replace(srcStr, @"[" + symbols + "]+", string.Empty);
                return true;
            }
            else if (!System.Text.RegularExpressions.Regex.IsMatch(srcStr, @"[" + symbols + "]"))
            {
                return true;
            }
            return false;
        }
    }
}
