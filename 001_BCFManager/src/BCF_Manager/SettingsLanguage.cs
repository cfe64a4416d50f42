using System.Collections.Generic;
using System.Linq;
using PRIVIVEX;

namespace BCF_Manager
{
    // Result of Globals.GetLanguageFilesStatus.
    internal enum languageStatus
    {
        OK,
        SelectedLanguageNotFound,
        DefaultLanguageNotFound
    }

    // The language choice: installed language files, the imported "custom" file and their names.
    internal static class SettingsLanguage
    {
        // The imported language file is custom.txt in CUSTOM_LANGUAGE_PATH; the list shows it as this name.
        private const string CUSTOM_CODE = "custom";
        private const string CUSTOM_NAME = "Browse...";

        public static string DEFAULT_LANGUAGE_PATH { get { return Globals.sLanguagePath; } }

        public static string CUSTOM_LANGUAGE_PATH { get { return Globals.customLanguagePath; } }

        // A code is valid if its language file is installed, or it is the imported custom language.
        public static bool IsValidLanguageCode(string code)
        {
            return code == CUSTOM_CODE || Localization.GetLanguageCodeList(DEFAULT_LANGUAGE_PATH, ".txt").Contains(code);
        }

        public static string GetLanguageName(string code)
        {
            return code == CUSTOM_CODE ? CUSTOM_NAME : Localization.GetLanguageName(code);
        }

        public static string GetLanguageCode(string name)
        {
            return name == CUSTOM_NAME ? CUSTOM_CODE : Localization.GetLanguageCode(name);
        }

        // Names of the installed languages in alphabetical order, then the entry to import a custom
        // file; empty when no language is installed.
        public static List<string> GetSortedApplicationLanguageNames()
        {
            var names = Localization.GetLanguageCodeList(DEFAULT_LANGUAGE_PATH, ".txt").Select(Localization.GetLanguageName).ToList();
            names.Sort();
            if (names.Count > 0)
                names.Add(CUSTOM_NAME);
            return names;
        }

        // Language code for web pages; a custom language has none, so English is used.
        public static string GetUrlApplicationLanguageCode()
        {
            return Globals.sLanguage == CUSTOM_CODE ? "en" : Globals.sLanguage;
        }
    }
}
