/*
 * Tests language loading and the language list against a fresh temporary language folder per test.
 * The folder holds an en.txt copied from the test's base directory and a de.txt with a single key,
 * and the constructor points the global language path at it. Dispose restores the saved path and
 * language and reloads English from the folder before deleting it, so later tests read English
 * texts again. The class shares the Globals collection because these settings are static.
 */
using System;
using System.IO;
using BCF_Manager;
using PRIVIVEX;
using Xunit;

namespace BCFManager.Tests
{
    // Language folder of each test: the en.txt shipped with the plug-in and a German file that
    // translates only the settings text.
    [Collection("Globals")]
    public class LocalizationTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body changes the path, so these hold the
        /// values Dispose puts back.
        /// </summary>
        private readonly string savedPath = Globals.sLanguagePath, savedLanguage = Globals.sLanguage;
        /// <summary>
        /// The trailing separator lets file paths be built by plain concatenation, as in dir +
        /// "en.txt".
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

        public LocalizationTests()
        {
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en.txt"), dir + "en.txt");
            File.WriteAllText(dir + "de.txt", "GUI_SETTINGS=Einstellungen\n");
            Globals.sLanguagePath = dir;
        }

        public void Dispose()
        {
            Globals.sLanguagePath = savedPath;
            Globals.sLanguage = savedLanguage;
            Localization.LoadLanguageTextFile(dir, "en", dir);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SelectedLanguageIsLoadedWithEnglishFallbackAndArguments()
        {
            Globals.sLanguage = "de";
            Assert.True(Globals.CheckLanguagesAreOk());
            // As the ribbon set-up loads the chosen language.
            Localization.LoadLanguageTextFile(SettingsLanguage.DEFAULT_LANGUAGE_PATH, Globals.sLanguage, SettingsLanguage.DEFAULT_LANGUAGE_PATH);

            // de.txt defines only GUI_SETTINGS, so this text comes from German while GUI_INFO,
            // absent there, must fall back to the English file's "Info".
            Assert.Equal("Einstellungen", Localization.GetText(Globals.GUI_SETTINGS));
            Assert.Equal("Info", Localization.GetText(Globals.GUI_INFO));
            string tooltip = Localization.GetText("RVT_TLTP_RIBBON_OPEN", new object[] { "BCF Manager" });
            Assert.Contains("BCF Manager", tooltip);
            Assert.DoesNotContain("{0}", tooltip);
        }

        [Fact]
        public void LanguageListNamesInstalledLanguagesAndTheCustomFile()
        {
            // The two names come from the two files in the folder, with the browse entry last;
            // that entry maps to the code "custom", which counts as valid, while fr has no file
            // and does not.
            Assert.Equal(new[] { "English", "German", "Browse..." }, SettingsLanguage.GetSortedApplicationLanguageNames());
            Assert.Equal("custom", SettingsLanguage.GetLanguageCode("Browse..."));
            Assert.Equal("de", SettingsLanguage.GetLanguageCode("German"));
            Assert.True(SettingsLanguage.IsValidLanguageCode("custom"));
            Assert.False(SettingsLanguage.IsValidLanguageCode("fr"));
        }
    }
}
