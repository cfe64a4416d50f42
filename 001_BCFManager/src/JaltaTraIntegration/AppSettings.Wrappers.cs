/*
 * Gives the rest of AppSettings a flat set of static entry points. Apart from one string hash,
 * every method calls exactly one framework or program member and passes its result straight back.
 * Most inputs and outputs are typed as object, and each wrapper casts to the concrete type before
 * the call. So a wrong type fails inside the wrapper with InvalidCastException, and a null that
 * reaches an instance member throws NullReferenceException there. The file holds no state of its
 * own; several wrappers forward to other AppSettings members, such as SaveSettings and the
 * recent-list loaders and savers.
 */
namespace JaltaTraIntegration
{
    internal partial class AppSettings
    {
        /// <summary>
        /// Returns 4 in a 32-bit process and 8 in a 64-bit one, so callers can branch on process
        /// bitness at run time.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPointerSize()
            => global::System.IntPtr.Size;

        /// <summary>
        /// Casts to ProductActivation before reading UserEmail, so any other object type throws
        /// InvalidCastException; a null activation passes the cast and then throws
        /// NullReferenceException on the property read.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUserEmail(object activation)
            => ((global::BCFLicenseManager.ProductActivation)activation).UserEmail;

        /// <summary>
        /// Null is accepted here because casting null to string succeeds and IsNullOrEmpty returns
        /// true for both null and ""; a whitespace-only " " still counts as non-empty.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsEmptyString(object text)
            => global::System.String.IsNullOrEmpty((string)text);

        /// <summary>
        /// Does nothing besides calling SaveSettings, so callers get exactly the effects and
        /// exceptions of that method.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartInitialization()
            => SaveSettings();

        /// <summary>
        /// Casts the argument to DataModel and calls FBktzuGRT0 on it; any value that call produces
        /// is not passed back.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeTarget(object model)
            => ((global::DataModel)model).FBktzuGRT0();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResolveName(object args)
            => ((global::System.ResolveEventArgs)args).Name;

        /// <summary>
        /// Each separator char splits on its own and empty entries are kept, so "a,,b" split on ','
        /// gives "a", "", "b"; a null separator array makes Split break on white space instead.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitByChars(object text, object separators)
            => ((string)text).Split((char[])separators);

        /// <summary>
        /// LoadFrom loads the assembly at the given path; a missing file throws
        /// FileNotFoundException and a file that is not a valid assembly throws
        /// BadImageFormatException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadAssemblyFrom(object path)
            => global::System.Reflection.Assembly.LoadFrom((string)path);

        /// <summary>
        /// Arguments go to the new process as one command-line string, not a list, so values
        /// containing spaces need their own quoting; the returned Process can be null when no new
        /// process is started.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object StartProcess(object fileName, object arguments)
            => global::System.Diagnostics.Process.Start((string)fileName, (string)arguments);

        /// <summary>
        /// Returns the shared system wait cursor as object so it can be handed to SetCurrentCursor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWaitCursor()
            => global::System.Windows.Forms.Cursors.WaitCursor;

        /// <summary>
        /// Cursor.Current stays in effect until it is set again or the message loop resets it, so
        /// long work is usually bracketed by the wait cursor and GetDefaultCursor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCurrentCursor(object cursor)
            => global::System.Windows.Forms.Cursor.Current = (global::System.Windows.Forms.Cursor)cursor;

        /// <summary>
        /// Blocks the calling thread; on the UI thread the window does not repaint for the whole
        /// wait. A value of 0 only gives up the rest of the time slice, and a negative value other
        /// than -1 throws ArgumentOutOfRangeException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SleepThread(int milliseconds)
            => global::System.Threading.Thread.Sleep(milliseconds);

        /// <summary>
        /// A null process throws NullReferenceException, and a Process with no associated
        /// operating-system process throws InvalidOperationException, so a failed StartProcess must
        /// be handled before polling.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasProcessExited(object process)
            => ((global::System.Diagnostics.Process)process).HasExited;

        /// <summary>
        /// Counterpart to GetWaitCursor, used to put the normal arrow back after a wait.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultCursor()
            => global::System.Windows.Forms.Cursors.Default;

        /// <summary>
        /// OpenSubKey returns null rather than throwing when the subkey does not exist; with
        /// writable false, a later SetRegistryValue or DeleteRegistryValue on that key throws
        /// UnauthorizedAccessException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OpenRegistrySubKey(object key, object name, bool writable)
            => ((global::Microsoft.Win32.RegistryKey)key).OpenSubKey((string)name, writable);

        /// <summary>
        /// The default is returned when the named value is absent; a stored DWORD comes back boxed
        /// as int and a string value as string, so callers must cast to the kind that was written.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRegistryValue(object key, object name, object defaultValue)
            => ((global::Microsoft.Win32.RegistryKey)key).GetValue((string)name, defaultValue);

        /// <summary>
        /// CreateSubKey opens the key if it exists and creates it otherwise, returning it writable;
        /// this is the write-side counterpart of OpenRegistrySubKey, which returns null for a
        /// missing key.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateRegistrySubKey(object key, object name)
            => ((global::Microsoft.Win32.RegistryKey)key).CreateSubKey((string)name);

        /// <summary>
        /// Forwards the language text to Localization.GetLanguageCode; a non-string argument fails
        /// at the cast before the lookup runs.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLanguageCodeOf(object language)
            => global::PRIVIVEX.Localization.GetLanguageCode((string)language);

        /// <summary>
        /// The verdict comes entirely from SettingsLanguage.IsValidLanguageCode; this wrapper only
        /// casts the code to string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLanguageCodeValid(object code)
            => global::BCF_Manager.SettingsLanguage.IsValidLanguageCode((string)code);

        /// <summary>
        /// CurrentUICulture is per thread, so a value read on a worker thread can differ from the
        /// UI thread's.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentUiCulture()
            => global::System.Globalization.CultureInfo.CurrentUICulture;

        /// <summary>
        /// Returns the two-letter ISO 639-1 code where one exists, for example "de" for de-DE; for
        /// cultures without one it returns a three-letter code.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTwoLetterLanguageName(object culture)
            => ((global::System.Globalization.CultureInfo)culture).TwoLetterISOLanguageName;

        /// <summary>
        /// Trim removes leading and trailing white space only, so "  en " becomes "en" but "e n" is
        /// unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimText(object text)
            => ((string)text).Trim();

        /// <summary>
        /// ToLower uses the current culture, so results can differ by machine; under a Turkish
        /// culture "I" lowers to a dotless ı rather than "i".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text)
            => ((string)text).ToLower();

        /// <summary>
        /// The != operator compares ordinally and accepts null: null != null is false and null !=
        /// "" is true, unlike the instance Equals used by StringEquals.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsStringNotEqual(object left, object right)
            => (string)left != (string)right;

        /// <summary>
        /// Forwards the argument unchanged to GetJaltaTraRegistryKey and returns its result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveValue(object value)
            => GetJaltaTraRegistryKey(value);

        /// <summary>
        /// Forwards to OpenUserRegistryKey; the returned key is not disposed here, so the caller
        /// must close it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHelperValue()
            => OpenUserRegistryKey();

        /// <summary>
        /// Instance Equals is ordinal and case-sensitive, but a null left side throws
        /// NullReferenceException; a null right side simply returns false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object left, object right)
            => ((string)left).Equals((string)right);

        /// <summary>
        /// Passes the key to LoadRecentFiles; the project and connection lists are loaded by
        /// separate calls below.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ProcessItem(object key)
            => LoadRecentFiles(key);

        /// <summary>
        /// Passes the key to LoadRecentProjects.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void HandleItem(object key)
            => LoadRecentProjects(key);

        /// <summary>
        /// Passes the key to LoadRecentConnections.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyItem(object key)
            => LoadRecentConnections(key);

        /// <summary>
        /// Forwards to ValueConverter.C05D1dOxmN; ExtractValue below forwards to the same class's
        /// Q7dDZfYtWL.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TransformValue(object value)
            => global::ValueConverter.C05D1dOxmN(value);

        /// <summary>
        /// Forwards to Ignore and returns nothing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReleaseItem(object value)
            => Ignore(value);

        /// <summary>
        /// Clear sets Count to 0 but keeps the capacity, so refilling up to the old size does not
        /// reallocate.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearStringList(object list)
            => ((global::System.Collections.Generic.List<string>)list).Clear();

        /// <summary>
        /// The cast names the exact element type, so passing a List&lt;ProjectEntry&gt; or
        /// List&lt;string&gt; here throws InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearIecItems(object list)
            => ((global::System.Collections.Generic.List<global::JaltaTraIntegration.AppSettings.ConnectEntry>)list).Clear();

        /// <summary>
        /// Same rule as ClearIecItems but for List&lt;ProjectEntry&gt;; the three clear wrappers
        /// are not interchangeable.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearFjzItems(object list)
            => ((global::System.Collections.Generic.List<global::JaltaTraIntegration.AppSettings.ProjectEntry>)list).Clear();

        /// <summary>
        /// Math.Abs(int.MinValue) throws OverflowException because +2147483648 does not fit in int;
        /// every other value works, for example -5 gives 5.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAbsoluteValue(int value)
            => global::System.Math.Abs(value);

        /// <summary>
        /// SetValue picks the registry kind from the runtime type, storing a string as REG_SZ and
        /// an int as REG_DWORD; a null value throws ArgumentNullException and the key must be open
        /// for writing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRegistryValue(object key, object name, object value)
            => ((global::Microsoft.Win32.RegistryKey)key).SetValue((string)name, value);

        /// <summary>
        /// Forwards to ValueConverter.Q7dDZfYtWL and returns its result unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ExtractValue(object value)
            => global::ValueConverter.Q7dDZfYtWL(value);

        /// <summary>
        /// Passes the key to SaveMruList.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PerformAction(object key)
            => SaveMruList(key);

        /// <summary>
        /// Passes the key to SaveMruConnections.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyItem(object key)
            => SaveMruConnections(key);

        /// <summary>
        /// Passes the key to SaveMruProjects.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void UpdateItem(object key)
            => SaveMruProjects(key);

        /// <summary>
        /// With throwOnMissingValue false, deleting a value that does not exist is a no-op; with
        /// true it throws ArgumentException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DeleteRegistryValue(object key, object name, bool throwOnMissingValue)
            => ((global::Microsoft.Win32.RegistryKey)key).DeleteValue((string)name, throwOnMissingValue);

        /// <summary>
        /// Count is the number of elements, not the capacity.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringListCount(object list)
            => ((global::System.Collections.Generic.List<string>)list).Count;

        /// <summary>
        /// Like ClearIecItems, this accepts only a List&lt;ConnectEntry&gt;.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetIecListCount(object list)
            => ((global::System.Collections.Generic.List<global::JaltaTraIntegration.AppSettings.ConnectEntry>)list).Count;

        /// <summary>
        /// Like ClearFjzItems, this accepts only a List&lt;ProjectEntry&gt;.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFjzListCount(object list)
            => ((global::System.Collections.Generic.List<global::JaltaTraIntegration.AppSettings.ProjectEntry>)list).Count;

        /// <summary>
        /// Items is the combo box's live collection, not a copy.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComboItems(object comboBox)
            => ((global::System.Windows.Forms.ComboBox)comboBox).Items;

        /// <summary>
        /// The enumerator starts before the first item, so MoveNextItem must return true before
        /// GetCurrentEnumeratorItem is read.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComboItemEnumerator(object items)
            => ((global::System.Windows.Forms.ComboBox.ObjectCollection)items).GetEnumerator();

        /// <summary>
        /// Current is valid only after a MoveNext that returned true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentEnumeratorItem(object enumerator)
            => ((global::System.Collections.IEnumerator)enumerator).Current;

        /// <summary>
        /// The item must be an IssueRecord; any other combo item type throws InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemLabel(object record)
            => ((global::IssueRecord)record).Label;

        /// <summary>
        /// Font falls back to the parent's font when not set on the control, so this is the font
        /// the control actually draws with.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlFont(object control)
            => ((global::System.Windows.Forms.Control)control).Font;

        /// <summary>
        /// Measures one line with GDI text rendering and returns the size in pixels; null or empty
        /// text gives Size.Empty.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Drawing.Size MeasureTextSize(object text, object font)
            => global::System.Windows.Forms.TextRenderer.MeasureText((string)text, (global::System.Drawing.Font)font);

        /// <summary>
        /// Returns false once the end is passed, after which Current must not be read.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNextItem(object enumerator)
            => ((global::System.Collections.IEnumerator)enumerator).MoveNext();

        /// <summary>
        /// The cast to IDisposable throws InvalidCastException for an object that does not
        /// implement it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
            => ((global::System.IDisposable)disposable).Dispose();

        /// <summary>
        /// DropDownWidth is in pixels and must be at least 1; a smaller value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetComboDropDownWidth(object comboBox, int width)
            => ((global::System.Windows.Forms.ComboBox)comboBox).DropDownWidth = width;

        /// <summary>
        /// Match never returns null; a failed match yields a Match whose Success is false and whose
        /// Value is "", and a null input throws ArgumentNullException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object MatchPattern(object regex, object input)
            => ((global::System.Text.RegularExpressions.Regex)regex).Match((string)input);

        /// <summary>
        /// Match derives from Group, so this also tests whether a whole match succeeded.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGroupSuccessful(object group)
            => ((global::System.Text.RegularExpressions.Group)group).Success;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMatchGroups(object match)
            => ((global::System.Text.RegularExpressions.Match)match).Groups;

        /// <summary>
        /// Index 0 is the whole match and 1 the first parenthesised group: pattern (\d+)-(\d+) on
        /// "12-34" gives "12" at 1 and "34" at 2; an index past the last group returns an
        /// unsuccessful empty group instead of throwing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGroupAt(object groups, int index)
            => ((global::System.Text.RegularExpressions.GroupCollection)groups)[index];

        /// <summary>
        /// A failed group's Value is "", which ParseInt would reject with FormatException, so
        /// success is checked with IsGroupSuccessful first.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCaptureValue(object capture)
            => ((global::System.Text.RegularExpressions.Capture)capture).Value;

        /// <summary>
        /// Int32.Parse allows surrounding white space and a leading sign, so " -7 " gives -7; null
        /// throws ArgumentNullException, "7.5" throws FormatException and "3000000000" throws
        /// OverflowException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
            => global::System.Int32.Parse((string)text);

        /// <summary>
        /// StartsWith(string) compares culture-sensitively, not ordinally; an empty prefix always
        /// matches and a null prefix throws ArgumentNullException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringStartsWith(object text, object prefix)
            => ((string)text).StartsWith((string)prefix);

        /// <summary>
        /// count caps the number of parts and the last part keeps the rest unsplit, so "key=a=b"
        /// split on '=' with count 2 gives "key" and "a=b".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitByCharsWithLimit(object text, object separators, int count)
            => ((string)text).Split((char[])separators, count);

        /// <summary>
        /// Computes a 32-bit FNV-1a hash over the string's UTF-16 chars; for chars up to 0xFF this
        /// matches byte-wise FNV-1a, so "a" gives 0xE40C292C.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ComputeStringHashValue(object text)
        {
            var value = (string)text;
            uint hash = 0u;
            // Null returns 0 while "" returns the offset basis 2166136261, so null and empty hash
            // differently.
            if (value != null)
            {
                // 2166136261 is the FNV offset basis and 16777619 the FNV prime; the multiply
                // wraps modulo 2^32 in the default unchecked context, whereas checked arithmetic
                // would throw OverflowException.
                hash = 2166136261u;
                // XOR happens before the multiply, which is the FNV-1a order; swapping them gives
                // FNV-1 and different hashes.
                for (int i = 0; i < value.Length; i++)
                    hash = (value[i] ^ hash) * 16777619u;
            }
            return hash;
        }

        /// <summary>
        /// The == operator is ordinal and null-safe, so null == null is true and null == "" is
        /// false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreStringsIdentical(object left, object right)
            => (string)left == (string)right;

        /// <summary>
        /// Forwards the key to Localization.GetText and returns its result unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalizedText(object key)
            => global::PRIVIVEX.Localization.GetText((string)key);

        /// <summary>
        /// Casts to PublishIssue and calls MWlfNTYBql on it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeDeferred(object publisher)
            => ((global::PublishIssue)publisher).MWlfNTYBql();

        /// <summary>
        /// Returns the bool from PublishIssue.I09rxldlDu unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckPending(object publisher)
            => ((global::PublishIssue)publisher).I09rxldlDu();

        /// <summary>
        /// Passes the flag unchanged to PublishIssue.itufvSCTIV.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEnabledState(object publisher, bool enabled)
            => ((global::PublishIssue)publisher).itufvSCTIV(enabled);

        /// <summary>
        /// Message is only this exception's text; it carries neither the inner exception nor the
        /// stack trace.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception)
            => ((global::System.Exception)exception).Message;

        /// <summary>
        /// Contains is ordinal and case-sensitive; an empty part always matches and a null part
        /// throws ArgumentNullException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object part)
            => ((string)text).Contains((string)part);

        /// <summary>
        /// A path to a file that does not exist throws FileNotFoundException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileVersionInfo(object fileName)
            => global::System.Diagnostics.FileVersionInfo.GetVersionInfo((string)fileName);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileVersionText(object versionInfo)
            => ((global::System.Diagnostics.FileVersionInfo)versionInfo).FileVersion;

        /// <summary>
        /// Returns the uint from Project.NA3rVeiK1M unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetProjectItemCount(object project)
            => ((global::Project)project).NA3rVeiK1M();

        /// <summary>
        /// Passes the uint index unchanged to Project.YhFrmS9jM3.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemAt(object project, uint index)
            => ((global::Project)project).YhFrmS9jM3(index);

        /// <summary>
        /// Returns the bool from IssueField.qHSRkv2oRO.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsReady(object field)
            => ((global::IssueField)field).qHSRkv2oRO();

        /// <summary>
        /// Returns the result of IssueField.cD2RXHeuDL as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentValue(object field)
            => ((global::IssueField)field).cD2RXHeuDL();

        /// <summary>
        /// Returns the result of IssueField.aOvRcqoTon as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNextValue(object field)
            => ((global::IssueField)field).aOvRcqoTon();

        /// <summary>
        /// Returns the result of DataModel.wRst8DZqG0 as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStateValue(object model)
            => ((global::DataModel)model).wRst8DZqG0();

        /// <summary>
        /// Forwards to FindIssueIndex and returns its uint unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ComputeChecksum(object value)
            => FindIssueIndex(value);

        /// <summary>
        /// Unlike most wrappers here, this returns the typed TeamMemberRole from
        /// IssueField.XmJRmSZmRX rather than object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::TeamMemberRole GetInfoObject(object field)
            => ((global::IssueField)field).XmJRmSZmRX();

        /// <summary>
        /// GDI+ may read from the stream after loading, so the stream must stay open for the
        /// image's lifetime; data that is not a valid image throws ArgumentException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadImageFromStream(object stream)
            => global::System.Drawing.Image.FromStream((global::System.IO.Stream)stream);

        /// <summary>
        /// ClientSize excludes borders and scroll bars, so it is the area available for drawing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Drawing.Size GetClientSize(object control)
            => ((global::System.Windows.Forms.Control)control).ClientSize;

        /// <summary>
        /// Null when no image has been set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPictureImage(object pictureBox)
            => ((global::System.Windows.Forms.PictureBox)pictureBox).Image;

        /// <summary>
        /// Width in pixels, independent of resolution.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetImageWidth(object image)
            => ((global::System.Drawing.Image)image).Width;

        /// <summary>
        /// Height in pixels, independent of resolution.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetImageHeight(object image)
            => ((global::System.Drawing.Image)image).Height;

        /// <summary>
        /// Forwards the image and rectangle unchanged to RenderToBitmap.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetImageRegion(object image, global::System.Drawing.Rectangle region)
            => RenderToBitmap(image, region);

        /// <summary>
        /// Assigning a new image does not dispose the previous one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPictureImage(object pictureBox, object image)
            => ((global::System.Windows.Forms.PictureBox)pictureBox).Image = (global::System.Drawing.Image)image;

        /// <summary>
        /// Graphics.FromImage throws for images with an indexed pixel format; the returned Graphics
        /// must be released with DisposeGraphics.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateGraphicsFromImage(object image)
            => global::System.Drawing.Graphics.FromImage((global::System.Drawing.Image)image);

        /// <summary>
        /// Draws the source rectangle scaled into the destination; with GraphicsUnit.Pixel, a
        /// 100×50 source drawn into 200×100 doubles both sides.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawImageRegion(object graphics, object image, global::System.Drawing.Rectangle destination, global::System.Drawing.Rectangle source, global::System.Drawing.GraphicsUnit unit)
            => ((global::System.Drawing.Graphics)graphics).DrawImage((global::System.Drawing.Image)image, destination, source, unit);

        /// <summary>
        /// Outer width in pixels, borders included, unlike GetClientSize.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetControlWidth(object control)
            => ((global::System.Windows.Forms.Control)control).Width;

        /// <summary>
        /// Outer height in pixels, borders included.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetControlHeight(object control)
            => ((global::System.Windows.Forms.Control)control).Height;

        /// <summary>
        /// Convert.ToInt16 rounds to nearest with ties to even, so 2.5f gives 2 and 3.5f gives 4;
        /// values outside -32768..32767 throw OverflowException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ConvertToInt16(float value)
            => global::System.Convert.ToInt16(value);

        /// <summary>
        /// Dots per inch along the x axis.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static float GetHorizontalResolution(object image)
            => ((global::System.Drawing.Image)image).HorizontalResolution;

        /// <summary>
        /// Dots per inch along the y axis.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static float GetVerticalResolution(object image)
            => ((global::System.Drawing.Image)image).VerticalResolution;

        /// <summary>
        /// SetResolution changes only the DPI metadata, not the pixel dimensions.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBitmapResolution(object bitmap, float horizontal, float vertical)
            => ((global::System.Drawing.Bitmap)bitmap).SetResolution(horizontal, vertical);

        /// <summary>
        /// Returns Color.White.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Drawing.Color GetWhiteColor()
            => global::System.Drawing.Color.White;

        /// <summary>
        /// Clear fills the surface with one colour.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearGraphics(object graphics, global::System.Drawing.Color color)
            => ((global::System.Drawing.Graphics)graphics).Clear(color);

        /// <summary>
        /// Interpolation mode affects only later DrawImage scaling, so it must be set before
        /// DrawImageRegion.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetInterpolationMode(object graphics, global::System.Drawing.Drawing2D.InterpolationMode mode)
            => ((global::System.Drawing.Graphics)graphics).InterpolationMode = mode;

        /// <summary>
        /// Typed counterpart of DisposeObject for Graphics.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeGraphics(object graphics)
            => ((global::System.Drawing.Graphics)graphics).Dispose();

        /// <summary>
        /// Forwards all sixteen arguments to BuildFilterDescription in the same positions; since
        /// several share a type, swapping two ints or two texts compiles but changes the result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateWindowWithOptions(bool flag1, bool flag2, bool flag3, bool flag4, bool flag5, object text1, int value1, int value2, int value3, int value4, object text2, int value5, int value6, object text3, int value7, int value8)
            => BuildFilterDescription(flag1, flag2, flag3, flag4, flag5, text1, value1, value2, value3, value4, text2, value5, value6, text3, value7, value8);

        /// <summary>
        /// String.Concat treats null elements as empty, so {"a", null, "b"} gives "ab"; a null
        /// array throws ArgumentNullException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object parts)
            => global::System.String.Concat((string[])parts);

        /// <summary>
        /// Passes the uint key unchanged to Project.kS8LY6KGD5.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNodeByKey(object project, uint key)
            => ((global::Project)project).kS8LY6KGD5(key);

        /// <summary>
        /// Passes the uint index unchanged to Project.tDJLIrHpBW.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetChildByIndex(object project, uint index)
            => ((global::Project)project).tDJLIrHpBW(index);

        /// <summary>
        /// Returns the bool from HasContent unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsHelperReady(object value)
            => HasContent(value);

        /// <summary>
        /// Passes the uint index unchanged to Project.CO8Lnupj41.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSubItem(object project, uint index)
            => ((global::Project)project).CO8Lnupj41(index);

        /// <summary>
        /// Passes the uint index unchanged to Project.LmWLLeaPkn.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetParentItem(object project, uint index)
            => ((global::Project)project).LmWLLeaPkn(index);

        /// <summary>
        /// Passes the uint index unchanged to Project.RnVLQH9FY7.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLinkedItem(object project, uint index)
            => ((global::Project)project).RnVLQH9FY7(index);

        /// <summary>
        /// Only placeholder {0} is valid; a {1} in the format throws FormatException, and a null
        /// argument formats as "".
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object argument)
            => global::System.String.Format((string)format, argument);

        /// <summary>
        /// Passes the CustomFieldIds value unchanged to Project.a1otBFscoL.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FindItem(object project, global::FieldDefinitions.CustomFieldIds fieldId)
            => ((global::Project)project).a1otBFscoL(fieldId);
    }
}
