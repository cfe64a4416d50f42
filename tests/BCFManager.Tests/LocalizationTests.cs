using System;
using System.IO;
using BCF_Manager;
using PRIVIVEX;
using Xunit;

namespace BCFManager.Tests
{
    // Language folder of each test: the en.txt shipped with the plug-in and a German file that
    // translates only the settings text.
    public class LocalizationTests : IDisposable
    {
        private readonly string savedPath = Globals.sLanguagePath;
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
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SelectedLanguageFallsBackToEnglishForMissingTexts()
        {
            // As the ribbon set-up loads the chosen language.
            Localization.LoadLanguageTextFile(SettingsLanguage.DEFAULT_LANGUAGE_PATH, "de", SettingsLanguage.DEFAULT_LANGUAGE_PATH);

            Assert.Equal("Einstellungen", Localization.GetText(Globals.GUI_SETTINGS));
            Assert.Equal("Info", Localization.GetText(Globals.GUI_INFO));
        }

        [Fact]
        public void ArgumentsAreFilledIntoTheText()
        {
            Localization.LoadLanguageTextFile(SettingsLanguage.DEFAULT_LANGUAGE_PATH, "en", SettingsLanguage.DEFAULT_LANGUAGE_PATH);

            string tooltip = Localization.GetText("RVT_TLTP_RIBBON_OPEN", new object[] { "JaltaTra BCF Manager" });

            Assert.Contains("JaltaTra BCF Manager", tooltip);
            Assert.DoesNotContain("{0}", tooltip);
        }

        [Fact]
        public void LanguageListShowsInstalledLanguagesThenBrowse()
        {
            Assert.Equal(new[] { "English", "German", "Browse..." }, SettingsLanguage.GetSortedApplicationLanguageNames());
        }

        [Fact]
        public void ChoosingBrowseSelectsTheCustomLanguage()
        {
            Assert.Equal("custom", SettingsLanguage.GetLanguageCode("Browse..."));
            Assert.Equal("de", SettingsLanguage.GetLanguageCode("German"));
        }

        [Fact]
        public void OnlyInstalledOrCustomLanguageCodesAreValid()
        {
            Assert.True(SettingsLanguage.IsValidLanguageCode("de"));
            Assert.True(SettingsLanguage.IsValidLanguageCode("custom"));
            Assert.False(SettingsLanguage.IsValidLanguageCode("fr"));
        }

        [Fact]
        public void CustomLanguageUsesEnglishInWebAddresses()
        {
            string saved = Globals.sLanguage;
            Globals.sLanguage = "custom";
            try
            {
                Assert.Equal("en", SettingsLanguage.GetUrlApplicationLanguageCode());
            }
            finally
            {
                Globals.sLanguage = saved;
            }
        }
    }
}
