/*
 * One translated string with three count-dependent forms, chosen by a count.
 */
using System;

namespace ApplicationCommon.Localization
{
    [Serializable]
    public class Resource
    {
        public string IdentityName { get; set; }

        public string Text_0 { get; set; }

        public string Text_1 { get; set; }

        public string Text_2 { get; set; }

        /// <summary>
        /// Columns are checked in order 0, 1, 2, and the first rule that holds the count wins. A
        /// null text in that column, or no matching rule, falls back to IdentityName. With rules
        /// "1", "2-4" and "5-20", count 3 returns Text_1.
        /// </summary>
        public string GetCorrectString(string numbers_text0, string numbers_text1, string numbers_text2, int count)
        {
            if (columnContainCount(numbers_text0, count))
                return Text_0 ?? IdentityName;

            if (columnContainCount(numbers_text1, count))
                return Text_1 ?? IdentityName;

            if (columnContainCount(numbers_text2, count))
                return Text_2 ?? IdentityName;

            return IdentityName;
        }

        private bool columnContainCount(string numbers_text, int count)
        {
            // A rule is a ';' list of exact numbers or inclusive "from-to" ranges. A range whose
            // two ends do not both parse as int is skipped.
            if (numbers_text != null && numbers_text.Length > 0)
                foreach (var sNumbers in numbers_text.Split(';'))
                    if (sNumbers != null && sNumbers.Length > 0)                
                        if (sNumbers.IndexOf("-") != -1)
                        {
                            int iFrom, iTo;
                            if (int.TryParse(sNumbers.Split('-')[0], out iFrom) && int.TryParse(sNumbers.Split('-')[1], out iTo))
                                if (count >= iFrom && count <= iTo)
                                    return true;

                        }
                        else
                        if (sNumbers == count.ToString())
                            return true;


            return false;
        }
    }
}
