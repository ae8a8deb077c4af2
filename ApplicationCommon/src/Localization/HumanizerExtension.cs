/*
 * Turns a Translations value's name into readable default text through a fixed chain. CutPrefix
 * drops leading marker words, and MakeParameters turns placeholders such as _0_ into format slots.
 * Humanizer's Humanize then splits the words, and CustomSymbols turns dot markers into '.'.
 * CustomTransform holds one shared instance of each transformer, created by its static
 * constructor.
 */
using ApplicationCommon.Translations;

using Humanizer;

using System;

namespace ApplicationCommon.Localization
{
    public class MakeParameters : IStringTransformer
    {
        public readonly string[] ParametersToInsert = new string[] { "_0_", "_1_", "_2_", "_3_", "_4_" };

        public string Transform(string input)
        {
            foreach (var item in ParametersToInsert)
            {
                // Trim('_') leaves the digit, and the doubled braces are literal braces in the
                // interpolation, so "_0_" becomes "_{0}_".
                input = input.Replace(item, $"_{{{item.Trim('_')}}}_");
            }
            return input;
        }
    }

    public class CutPrefix : IStringTransformer
    {
        public readonly string[] PrefixToCut = new string[] { "ID_", "Button", "Property", "Label", "Caption", "Text", "BO_" };

        public string Transform(string input)
        {
            // Prefixes are tried in array order on the already shortened string, and case is
            // ignored. So "ID_ButtonSave" loses "ID_" and then "Button", leaving "Save".
            foreach (var item in PrefixToCut)
            {
                if (input.StartsWith(item, StringComparison.InvariantCultureIgnoreCase))
                {
                    input = input.Substring(item.Length);
                }
            }

            return input;
        }
    }

    public class CustomSymbols : IStringTransformer
    {
        /// <summary>
        /// Number of elements in these arrays must match
        /// </summary>
        public readonly string[] symbolsToReplace = new string[] { " DOT ", "_DOT_" };
        public readonly string[] replacementSymbols = new string[] { ".", "." };

        public string Transform(string input)
        {
            // Replacements run in index order, each on the result of the one before.
            for (int i = 0; i < symbolsToReplace.Length; i++)
            {
                input = input.Replace(symbolsToReplace[i], replacementSymbols[i]);
            }

            return input;
        }
    }

    public static class CustomTransform
    {
        public static IStringTransformer CutPrefix;
        public static IStringTransformer MakeParameters;
        public static IStringTransformer CustomSymbols;

        static CustomTransform()
        {
            CutPrefix = new CutPrefix();
            CustomSymbols = new CustomSymbols();
            MakeParameters = new MakeParameters();
        }
    }


    public static class HumanizerExtension
    {
        public static string GetString(Translations.Translations translation)
        {         
            // Order matters: prefixes are cut from the raw enum name, and dot markers are replaced
            // only after Humanize has run.
            return translation.ToString().Transform(CustomTransform.CutPrefix).Transform(CustomTransform.MakeParameters).Humanize().Transform(CustomTransform.CustomSymbols);
        }
    }
}
