// Stand-in for PRIVIVEX.Localization of the maker's shared library: the language-file texts.
// A language file <code>.txt holds one "KEY=text" line per text ("\n" in a text is a line break).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PRIVIVEX
{
    public static class Localization
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();
        private static Dictionary<string, string> defaultTexts = new Dictionary<string, string>();

        // Loads path + code + ".txt"; keys it lacks are taken from the English file in defaultPath.
        public static void LoadLanguageTextFile(string path, string code, string defaultPath)
        {
            var lines = File.ReadAllLines(defaultPath + "en.txt");
            var loadedDefault = new Dictionary<string, string>();
            LoadText(ref lines, ref loadedDefault);
            lines = File.ReadAllLines(path + code + ".txt");
            var loaded = new Dictionary<string, string>();
            LoadText(ref lines, ref loaded);
            defaultTexts = loadedDefault;
            texts = loaded;
        }

        // Fills the dictionary from "KEY=text" lines; false if a line has no key or nothing was read.
        public static bool LoadText(ref string[] lines, ref Dictionary<string, string> dictionary)
        {
            bool valid = true;
            foreach (var line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                int idx = line.IndexOf('=');
                if (idx <= 0)
                {
                    valid = false;
                    continue;
                }
                dictionary[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Replace("\\n", "\n");
            }
            return valid && dictionary.Count > 0;
        }

        // The text of the key in the loaded language, else in English, else the key itself.
        public static string GetText(string key)
        {
            if (key != null && (texts.TryGetValue(key, out var text) || defaultTexts.TryGetValue(key, out text)))
                return text;
            return key;
        }

        public static string GetText(string key, params object[] args)
        {
            return string.Format(GetText(key), args);
        }

        // Codes of the language files (code + extension) in the folder.
        public static List<string> GetLanguageCodeList(string path, string extension)
        {
            return Directory.GetFiles(path, "*" + extension)
                .Select(Path.GetFileNameWithoutExtension)
                .Where(code => GetLanguageName(code).Length > 0)
                .ToList();
        }

        // English name of a language code ("de" -> "German"); empty if unknown.
        public static string GetLanguageName(string code)
        {
            return Languages().FirstOrDefault(c => c.Name == code)?.EnglishName ?? "";
        }

        // Code of an English language name ("German" -> "de"); empty if unknown.
        public static string GetLanguageCode(string name)
        {
            return Languages().FirstOrDefault(c => c.EnglishName == name)?.Name ?? "";
        }

        private static IEnumerable<CultureInfo> Languages()
        {
            return CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.Name.Length > 0);
        }
    }
}
