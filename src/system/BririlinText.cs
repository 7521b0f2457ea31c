/*
 * Translates UI text. It first asks Language.TranslateText, keeps the text unchanged in Japanese,
 * and otherwise looks it up in a built-in table after turning newlines into <br> tags. The
 * overloads translate first and then put an argument into the result.
 */
using bririlin.unity.util;
using java.lang;

namespace system
{
    public class BririlinText
    {
        private static readonly string[][] TRANSLATE_TABLE=new string[][]{};
        /// <summary>
        /// Set once the table entries have had their newlines rewritten, so that conversion runs
        /// only on the first non-Japanese lookup.
        /// </summary>
        private static bool convertTranslateTable_;

        public BririlinText()
        {
        }
        public static string LT(string text)
        {
            string rtext = Language.TranslateText(text, true);
            // A changed result means TranslateText found a translation, and that translation takes
            // precedence over the table.
            if (rtext != text)
            {
                return rtext;
            }
            if(Language.Japanese()) {
                return text;
            }
            if(!convertTranslateTable_) {
                for(int i = 0; i < TRANSLATE_TABLE.Length; i++) {
                    for(int j = 0; j < TRANSLATE_TABLE[i].Length; j++) {
                        TRANSLATE_TABLE[i][j] = StringUtil.Replace(TRANSLATE_TABLE[i][j], "\n", "<br>");
                    }
                }
                convertTranslateTable_ = true;
            }
            string srcStr = StringUtil.Replace(text, "\n", "<br>");
            // Column 0 holds the source text and column 1 the translation. Rows with fewer than
            // two entries are skipped, and an unmatched text is returned as given.
            int index = 1;
            for(int i = 0; i < TRANSLATE_TABLE.Length; i++) {
                if(index < TRANSLATE_TABLE[i].Length) {
                    if (TRANSLATE_TABLE[i][0].Equals(srcStr))
                    {
                        return TRANSLATE_TABLE[i][index];
                    }
                }
            }
            return text;
        }
        public static string LT(string text, string arg)
        {
            return StringUtil.Replace(LT(text), arg);
        }
        public static string LT(string text, int arg )
        {
            return StringUtil.Replace(LT(text), JString.ValueOf(arg));
        }
    }
}
