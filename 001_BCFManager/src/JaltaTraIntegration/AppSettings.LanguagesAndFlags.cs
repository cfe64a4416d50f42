/*
 * Holds application-wide settings, language checks and small helper routines as a partial class
 * whose members are nearly all static. Creating an instance runs startup initialization and then
 * registers that instance. A block of one-line wrappers casts object arguments to concrete types
 * and forwards them to framework calls or helper classes, and the methods below use them for
 * string, path and file work. Language handling looks up resource texts, checks that language
 * files exist, and falls back to the default language, saving that choice. Other helpers combine
 * flags into a bit value that picks a flag image, split text, check key modifiers and screen
 * placement, and apply proxy settings to the data model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using BCFLicenseManager;
using BCF_Manager;

namespace JaltaTraIntegration
{
    /// <summary>
    /// Module with application's global variables used through the application
    /// </summary>
    internal partial class AppSettings
    {
        public AppSettings()
        {
            // Startup initialization runs before the instance is registered, so the instance is
            // registered only after global setup has finished.
            InitializeGlobals();
            RegisterInstance(this);
        }

        internal static void InitializeGlobals() { Host.StartupInitializer.Initialize(); }

        /// <summary>
        /// Each wrapper from here on casts its object arguments with a hard cast, so an argument of
        /// another runtime type throws InvalidCastException at the call site.
        /// </summary>
        internal static object GetSettingsValue() { return SystemInfoProvider.GetSettingsValue(); }
        internal static object GetLocalValue() { return SystemInfoProvider.GetLocalValue(); }
        internal static object ToObjectValue(object e) { return TrimTrailingSlash(e); }
        internal static object ToStringValue(object e) { return EnsureTrailingSlash(e); }
        internal static object GetLocalizedText(int e) { return ResourceStrings.ProductCaptions.GetString(e); }
        /// <summary>
        /// string.Concat treats a null argument as empty, so concatenating null with "x" yields "x"
        /// rather than throwing.
        /// </summary>
        internal static object ConcatStrings(object e, object g) { return string.Concat((string)e, (string)g); }
        internal static object GetConfigValue() { return SystemInfoProvider.GetConfigValue(); }
        internal static object GetRuntimeValue() { return SystemInfoProvider.GetRuntimeValue(); }
        internal static object GetSpecialFolderPath(Environment.SpecialFolder e) { return Environment.GetFolderPath(e); }
        internal static object ConcatThreeStrings(object e, object g, object o) { return string.Concat((string)e, (string)g, (string)o); }
        /// <summary>
        /// Returns the assembly that contains this code, not the one that started the process.
        /// </summary>
        internal static object GetAppAssembly() { return Assembly.GetExecutingAssembly(); }
        internal static object GetAssemblyLocation(object e) { return ((Assembly)e).Location; }
        internal static object GetDirectoryOfPath(object e) { return Path.GetDirectoryName((string)e); }
        internal static object CombinePaths(object e, object g) { return Path.Combine((string)e, (string)g); }
        internal static object ConcatFourStrings(object e, object g, object o, object p) { return string.Concat((string)e, (string)g, (string)o, (string)p); }
        internal static bool AlwaysTrue() { return true; }
        internal static bool AlwaysFalse() { return false; }
        /// <summary>
        /// The one-argument string EndsWith compares using the current culture.
        /// </summary>
        internal static bool EndsWithText(object e, object g) { return ((string)e).EndsWith((string)g); }
        internal static int GetStringLength(object e) { return ((string)e).Length; }
        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when start plus length runs past the end,
        /// for example start 3 and length 5 on a six-character string.
        /// </summary>
        internal static object GetSubstring(object e, int g, int o) { return ((string)e).Substring(g, o); }
        /// <summary>
        /// Passes the four flags on to DataModel.ConfigureProxy in the same order.
        /// </summary>
        internal static void ConfigureProxy(object e, bool g, bool o, bool p, bool r) { ((DataModel)e).ConfigureProxy(g, o, p, r); }
        internal static int GetListCount(object e) { return ((List<ZoomMessage>)e).Count; }
        /// <summary>
        /// String.Replace throws when the text to find is null or empty.
        /// </summary>
        internal static object ReplaceText(object e, object g, object o) { return ((string)e).Replace((string)g, (string)o); }
        internal static bool IsProductActivated(object e) { return ((ProductActivation)e).IsActivated; }
        internal static bool FileExists(object e) { return File.Exists((string)e); }
        /// <summary>
        /// Returns the button the user pressed, for example DialogResult.OK for an OK-only box.
        /// </summary>
        internal static DialogResult ShowMessage(object e, object g, MessageBoxButtons o, MessageBoxIcon p) { return MessageBox.Show((string)e, (string)g, o, p); }
        internal static void ReloadLanguages() { InitializeActivation(); }
        internal static bool IsProductLicensed(object e) { return ((ProductActivation)e).IsActivated; }
        /// <summary>
        /// ServicePointManager.SecurityProtocol is process-wide, so this affects every later
        /// connection made through that stack, not only one request.
        /// </summary>
        internal static void SetSecurityProtocol(SecurityProtocolType e) { ServicePointManager.SecurityProtocol = e; }

        /// <summary>
        /// Checks whether the default language and the selected language are installed.
        /// </summary>
        /// <returns>Result of checking the selected language</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static languageStatus GetLanguageStatus()
        {
            // Every branch below assigns the status, so this default value is never what gets
            // returned.
            var status = default(languageStatus);
            bool defaultLanguageOk = false;
            bool selectedLanguageOk = false;
            string sourcePath = SettingsLanguage.DEFAULT_LANGUAGE_PATH;

            // The default-language file check uses a fixed path and runs only when resource text
            // 14152 appears among the listed codes. If it never appears, defaultLanguageOk stays
            // false.
            foreach (var languageCode in PRIVIVEX.Localization.GetLanguageCodeList(sourcePath, (string)GetLocalizedText(24294)))
            {
                if (TextEquals(languageCode, GetLocalizedText(14152)))
                {
                    defaultLanguageOk = FileExists(ConcatStrings(SettingsLanguage.DEFAULT_LANGUAGE_PATH, GetLocalizedText(22246)));
                }
            }
            // When sLanguage is empty, selectedLanguageOk stays false, so a present default still
            // yields SelectedLanguageNotFound.
            if (HasText(sLanguage))
            {
                string languagePath = SettingsLanguage.CUSTOM_LANGUAGE_PATH;
                // The custom language folder is used only when sLanguage equals resource text
                // 14160. Any other language is looked up in the default folder.
                if (!TextEquals(sLanguage, GetLocalizedText(14160)))
                {
                    languagePath = sourcePath;
                }
                // The file name is folder plus language plus the same resource suffix that was
                // passed to the language-code list.
                selectedLanguageOk = FileExists(ConcatThreeStrings(languagePath, sLanguage, GetLocalizedText(24294)));
            }

            // A missing default language takes priority over the selected language. For example,
            // default missing with the selected file present still gives DefaultLanguageNotFound.
            if (!defaultLanguageOk)
            {
                status = languageStatus.DefaultLanguageNotFound;
            }
            else if (selectedLanguageOk)
            {
                status = languageStatus.OK;
            }
            else
            {
                status = languageStatus.SelectedLanguageNotFound;
            }

            return status;
        }

        /// <summary>
        /// Checks the language setting, reports missing languages and falls back to the default language.
        /// </summary>
        /// <returns>true if a usable language is set, false if the default language is missing or an error occured.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryApplyLanguage()
        {
            var found = false;
            try
            {
                // The status comes from QueryLanguageStatus. Only OK and SelectedLanguageNotFound
                // set found to true.
                switch (QueryLanguageStatus())
                {

                    case languageStatus.OK:
                        found = true;

                        break;
                    case languageStatus.SelectedLanguageNotFound:
                        {
                            string detectedLang;
                            // Resource text 52612 replaces sLanguage in the message when it equals
                            // resource text 14160. Otherwise the message shows ToText of
                            // sLanguage.
                            if (TextEquals(sLanguage, GetLocalizedText(14160)))
                            {
                                detectedLang = (string)GetLocalizedText(52612);
                            }
                            else
                            {
                                detectedLang = (string)ToText(sLanguage);
                            }

                            ShowMessage(
                                ConcatThreeStrings(GetLocalizedText(52634), detectedLang, GetLocalizedText(52706)),
                                GetLocalizedText(10018),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);

                            // Resets the language to resource text 14152, the code the default
                            // check matches. It is saved immediately, so the next start no longer
                            // reports the missing language.
                            sLanguage = (string)GetLocalizedText(14152);
                            SaveSettings();
                            found = true;
                        }

                        break;
                    // Only a message is shown here. found stays false and the stored language is
                    // left unchanged.
                    case languageStatus.DefaultLanguageNotFound:
                        {
                            ShowMessage(
                                GetLocalizedText(52758),
                                GetLocalizedText(10018),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        }

                        break;
                }
            }
            catch (Exception)
            {
                found = false;
            }
            return found;
        }

        /// <summary>
        /// Checks the given object against three texts
        /// </summary>
        /// <param name="value">Object to be checked</param>
        /// <returns>true if the first text matches and neither of the others does</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEligibleObject(object value)
        {
            bool eligible = false;
            // All three conditions must hold: the first text is contained and neither of the other
            // two is. An object containing texts 52888 and 52900 is therefore not eligible.
            if (ContainsText(value, GetLocalizedText(52888)))
            {
                if (!ContainsText(value, GetLocalizedText(52894)) && !ContainsText(value, GetLocalizedText(52900)))
                {
                    eligible = true;
                }
            }

            return eligible;
        }

        /// <summary>
        /// Combines three flags of the given object into a bit mask
        /// </summary>
        /// <param name="value">Object holding the flags</param>
        /// <returns>Bit mask as an unsigned integer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint GetFlagBits(object value)
        {
            // Flag index 0 adds 1, index 1 adds 2 and index 2 adds 4. Flags 0 and 2 set give 5, so
            // the result ranges from 0 to 7.
            uint bits = 0u;
            if (HasFlag(value, 0u))
            {
                bits++;
            }

            if (HasFlag(value, 1u))
            {
                bits += 2u;
            }

            if (HasFlag(value, 2u))
            {
                bits += 4u;
            }

            return bits;
        }

        /// <summary>
        /// Loads the image matching the combined flags of the given object
        /// </summary>
        /// <param name="value">Object holding the flags</param>
        /// <param name="alternative">Selects the alternative image of each pair</param>
        /// <returns> Image or null if no image matches</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image LoadFlagImage(object value, bool alternative)
        {
            string imageName = "";
            // The bits come from QueryFlagBits. Values 1 to 7 each select a pair of resource
            // names, and alternative picks the second name of the pair.
            var bits = QueryFlagBits(value);
            switch (bits)
            {
                case 1u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(52906);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(14750);
                        }
                    }

                    break;
                case 2u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(52938);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(14776);
                        }
                    }

                    break;
                case 3u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(52998);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(52970);
                        }
                    }

                    break;
                case 4u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(53032);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(14802);
                        }
                    }

                    break;
                case 5u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(53092);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(53064);
                        }
                    }

                    break;
                case 6u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(53154);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(53126);
                        }
                    }

                    break;
                case 7u:
                    {
                        if (alternative)
                        {
                            imageName = (string)GetLocalizedText(53218);
                        }
                        else
                        {
                            imageName = (string)GetLocalizedText(53188);
                        }
                    }

                    break;
            }

            // A result of 0, or any value outside 1 to 7, leaves the name empty, so null is
            // returned without calling FlagImageProvider.
            if (IsEmptyText(imageName))
            {
                return null;
            }

            return FlagImageProvider.GetImage(imageName);
        }

        /// <summary>
        /// Checks whether the collection holds the given value
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsValue(object items, uint value)
        {
            bool found;
            uint index = 0u;
            // Linear scan that rereads the count on every pass and returns at the first match. An
            // empty collection returns false without reading any item.
            while (index < GetItemCount(items))
            {
                if (GetItemAt(items, index) == value)
                {
                    found = true;
                    return found;
                }

                index++;
            }

            found = false;
            return found;
        }

        /// <summary>
        /// Shortcut to check if the collection holds any items
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasItems(object items)
        {
            // True for any nonzero count. Zero items gives false.
            return GetItemCount(items) != 0u;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasContent(object value)
        {
            return CheckContent(value);
        }

        /// <summary>
        /// Shortcut to check if mode bit is set in Key
        /// </summary>
        /// <param name="key">Key to be tested</param>
        /// <param name="mode">Mode to be tested</param>
        /// <returns>True if mode is set</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasKeyModifier(Keys key, Keys mode)
        {
            // Every bit of mode must be set in key. With key Control|Shift|A, mode Control gives
            // true and mode Control|Alt gives false. Mode None is always true.
            return (key & mode) == mode;
        }

        /// <summary>
        /// Splits a text at the given separators. Delimiter characters become entries of their own,
        /// other separators stay attached to the preceding part.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="separators"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] SplitByChar(object text, object separators)
        {
            // Example, if ',' is a delimiter and ' ' is not: "a b,c" becomes "a ", "b", ",", "c".
            // A separator at the end of the text leaves a final empty entry.
            List<string> parts = new List<string>();
            int start = 0;
            int index;
            while (true)
            {
                string part;
                index = FindSeparator(text, separators, start);
                // -1 means no further separator, so the rest of the text from start becomes the
                // last part.
                if (index == -1)
                {
                    parts.Add((string)GetSubstringFrom(text, start));
                    break;
                }

                part = (string)GetSubstring(text, start, index - start);
                // Separators are single characters, read as the one-character substring at the
                // found index.
                char separator = GetCharAt(GetSubstring(text, index, 1), 0);
                if (IsDelimiter(separator))
                {
                    parts.Add(part);
                    parts.Add(separator.ToString());
                }
                else
                {
                    parts.Add((string)ConcatStrings(part, separator.ToString()));
                }

                // Resumes one past the separator just handled, which matches the one-character
                // width of each separator.
                start = index + 1;
            }
            return (string[])ToStringArray(parts);
        }

        /// <summary>
        /// Shortcut to position the form on screen.
        /// </summary>
        /// <param name="form"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CenterOnScreen(object form)
        {
            // Only a form that IsOnScreen rejects is moved, to screen coordinates (0, 0). A form
            // already on screen keeps its location.
            if (!IsOnScreen(form))
            {
                SetLocation(form, new Point(0, 0));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsWithinAnyScreen(object form)
        {
            var screens = (Screen[])GetAllScreens();
            foreach (var screen in screens)
            {
                // Rectangle.Contains requires full containment, so a form spanning two monitors,
                // or sticking out past a taskbar, matches no screen and gives false.
                var formArea = new Rectangle(GetLeft(form), GetTop(form), GetWidth(form), GetHeight(form));
                var screenArea = GetWorkingArea(screen);
                if (screenArea.Contains(formArea))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prepares the data model and passes the proxy settings to it when the proxy is enabled.
        /// </summary>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyProxySettings()
        {
            // The data model is prepared on every call. Proxy values are passed only when the
            // proxy is enabled, so a disabled proxy leaves earlier settings untouched.
            PrepareDataModel(mDataModel);
            if (bProxyEnabled)
            {
                // The int port is cast to uint without a check, so a negative port such as -1
                // becomes 4294967295.
                SetProxy(mDataModel, sProxyServer, (uint)iProxyPort, sProxyName, sProxyPass);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryResolveLanguage(object language, ref string result)
        {
            // Each call uses a fresh LanguageResolver. result is passed by ref, so whatever the
            // resolver writes lands in the caller's variable.
            return new LanguageResolver().TryResolve((string)language, ref result);
        }
    }
}
