using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;

namespace FormHelpers
{
    internal partial class IssueFilterForm : Form
    {
        /// <summary>
        /// Every wrapper takes and returns object where it can and casts inside. A wrong argument
        /// type throws InvalidCastException at that cast. A null control or model passes the
        /// reference cast and then throws NullReferenceException at the member access. NoInlining
        /// keeps each wrapper as its own call instead of being folded into the caller by the JIT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceById(int id)
        {
            // The result is passed on as object, and callers cast it to the type they need.
            return ResourceStrings.ProductCaptions.d2ylsKKR7s(id);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string GetLocalizedText(object key)
        {
            // The key must be a string or null; any other type throws InvalidCastException before
            // the lookup.
            return PRIVIVEX.Localization.GetText((string)key);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // string.Concat treats a null argument as empty, so only a non-string argument throws,
            // at the cast.
            return string.Concat((string)first, (string)second);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlText(object control, object value)
        {
            ((Control)control).Text = (string)value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetTrueValue()
        {
            // NoInlining keeps this as a real call, so the JIT does not fold the constant into the
            // caller.
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetFalseValue()
        {
            // As with GetTrueValue, the constant is returned through a call the JIT does not
            // inline.
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlVisible(object control, bool value)
        {
            ((Control)control).Visible = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectByIndex(object model, uint index)
        {
            // index is unsigned, so a negative index cannot reach GetProjectByIndex.
            return ((BC_ProjectManager)model).GetProjectByIndex(index);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetActiveProject(object model)
        {
            return ((BC_ProjectManager)model).GetActiveProject();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetIdOfProject(object project)
        {
            return ((BC_Project)project).GetId();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object first, object second)
        {
            // Both operands are cast to string before ==, so this is value equality (ordinal,
            // case-sensitive), not the reference comparison that == on two object operands would
            // do. Two nulls compare equal.
            return (string)first == (string)second;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetIssueFilterCategory()
        {
            return BCF_Manager.AnalyticsCategories.IssueFilter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetShowFilterDialogEvent()
        {
            return AnalyticsEvents.ShowIssueFilterDialog;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void TrackAnalyticsEvent(object category, object eventName)
        {
            BCF_Manager.SharedAnalytics.TrackEvent((string)category, (string)eventName);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlEnabled(object control, bool value)
        {
            ((Control)control).Enabled = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCheckBoxChecked(object control, bool value)
        {
            ((CheckBox)control).Checked = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetToolTipText(object toolTip, object control, object text)
        {
            ((ToolTip)toolTip).SetToolTip((Control)control, (string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDatePickerFormat(object control, System.Windows.Forms.DateTimePickerFormat value)
        {
            ((DateTimePicker)control).Format = value;
        }
        /// <summary>
        /// CustomFormat only takes effect while Format is DateTimePickerFormat.Custom, so it pairs
        /// with SetDatePickerFormat.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDatePickerCustomFormat(object control, object value)
        {
            ((DateTimePicker)control).CustomFormat = (string)value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFieldById(object project, BC_FieldId fieldId)
        {
            return ((BC_Project)project).GetFieldById(fieldId);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFieldLabel(object field)
        {
            return ((BC_Field)field).GetLabel();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFieldEnabled(object field)
        {
            return ((BC_Field)field).IsEnabled();
        }
        /// <summary>
        /// The value must lie between the picker's MinDate and MaxDate, otherwise
        /// ArgumentOutOfRangeException is thrown. Changing it raises ValueChanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDatePickerValue(object control, DateTime value)
        {
            ((DateTimePicker)control).Value = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSelectedIndex(object control)
        {
            // Returns -1 when nothing is selected. Casting to ListControl lets this accept both
            // combo boxes and list boxes.
            return ((ListControl)control).SelectedIndex;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowDialogResult(object form)
        {
            // ShowDialog blocks until the form closes. A form shown modally is hidden on close,
            // not disposed, so it still needs disposing afterwards.
            return ((Form)form).ShowDialog();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsCheckBoxChecked(object control)
        {
            return ((CheckBox)control).Checked;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComboItems(object control)
        {
            // Returns the combo's own item collection, not a copy. Changes made through the item
            // wrappers show in the combo at once.
            return ((ComboBox)control).Items;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemsEnumerator(object items)
        {
            // The enumerator walks the combo's live item list. Adding, inserting or clearing items
            // through the wrappers below while it is in use breaks the enumeration.
            return ((ComboBox.ObjectCollection)items).GetEnumerator();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorCurrent(object enumerator)
        {
            // Current is only defined after MoveEnumeratorNext has returned true. Reading it
            // before the first move or after the end is outside the IEnumerator contract.
            return ((IEnumerator)enumerator).Current;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveEnumeratorNext(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreStringsNotEqual(object first, object second)
        {
            // As with AreStringsEqual, the casts make != a value comparison of the text rather
            // than a reference check.
            return (string)first != (string)second;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearComboItems(object items)
        {
            ((ComboBox.ObjectCollection)items).Clear();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddComboItem(object items, object item)
        {
            // Add returns the index where the item landed. On a sorted combo this need not be the
            // last position.
            return ((ComboBox.ObjectCollection)items).Add(item);
        }
        /// <summary>
        /// -1 clears the selection. Any other value outside the item range throws
        /// ArgumentOutOfRangeException. A change of index raises SelectedIndexChanged, so handlers
        /// added through AddSelectedIndexChangedHandler run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSelectedIndex(object control, int value)
        {
            ((ListControl)control).SelectedIndex = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetNumberOfOptions(object field)
        {
            return ((BC_Field)field).GetNumberOfOptions();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOptionAt(object field, uint index)
        {
            return ((BC_Field)field).GetOptionByIndex(index);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOptionLabel(object fieldValue)
        {
            return ((BC_Enumeration)fieldValue).GetLabel();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsEmptyValue(object value)
        {
            return BCF_Manager.Globals.IsNullOrWhiteSpace((string)value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsOptionActive(object fieldValue)
        {
            return ((BC_Enumeration)fieldValue).IsActive();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetComboItemCount(object items)
        {
            return ((ComboBox.ObjectCollection)items).Count;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComboItemAt(object items, int index)
        {
            // index must be between 0 and count minus 1, otherwise ArgumentOutOfRangeException.
            return ((ComboBox.ObjectCollection)items)[index];
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int CompareStrings(object first, object second)
        {
            // string.CompareTo uses the current culture, so the order can differ between machines.
            // A null first argument throws NullReferenceException. A null second argument returns
            // a positive number, for example "a".CompareTo(null) is 1.
            return ((string)first).CompareTo((string)second);
        }
        /// <summary>
        /// index may range from 0 to the current count inclusive. Anything outside that throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InsertComboItem(object items, int index, object item)
        {
            ((ComboBox.ObjectCollection)items).Insert(index, item);
        }
        /// <summary>
        /// Names a property on the items to show. With an empty or unmatched name the combo shows
        /// each item's ToString().
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDisplayMember(object control, object value)
        {
            ((ListControl)control).DisplayMember = (string)value;
        }
        /// <summary>
        /// Names the item property that supplies the selected value. It pairs with SetDisplayMember
        /// for bound items.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetValueMember(object control, object value)
        {
            ((ListControl)control).ValueMember = (string)value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void IgnoreValue(object value)
        {
            Ignore(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsControlEnabled(object control)
        {
            return ((System.Windows.Forms.Control)control).Enabled;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetUserCount(object project)
        {
            return ((BC_Project)project).GetNumberOfUsers();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUserAt(object project, uint index)
        {
            return ((BC_Project)project).GetUserByIndex(index);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEmailOfUser(object user)
        {
            return ((BC_User)user).GetEmail();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ProjectHasAssignableUsers(object project)
        {
            return BCF_Manager.Globals.HasAssignableUsers((BC_Project)project);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlWidth(object control, int value)
        {
            ((Control)control).Width = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Point GetControlLocation(object control)
        {
            return ((Control)control).Location;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlLocation(object control, System.Drawing.Point value)
        {
            ((Control)control).Location = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime GetToday()
        {
            // This is the local date at 00:00 with Kind Local. Comparing it with a picker value
            // that carries a time of day is not a pure date comparison.
            return DateTime.Today;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime GetPickerValue(object control)
        {
            return ((DateTimePicker)control).Value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.TimeSpan SubtractDates(DateTime first, DateTime second)
        {
            // The result is negative when first is earlier, for example a date three days after
            // today subtracted from today gives -3 days. Both values keep their time of day, so a
            // picker value with a time part yields fractional days.
            return first - second;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResetFilterEvent()
        {
            return AnalyticsEvents.ResetFilter;
        }
        /// <summary>
        /// Passing true also releases managed resources, including child controls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeForm(object form, bool value)
        {
            ((IssueFilterForm)form).Dispose(value);
        }
        /// <summary>
        /// Each SuspendLayout must be balanced by a ResumeLayout on the same control, or layout
        /// stays suspended. This and SuspendPanelLayout make the same call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendPanelLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAccessibleName(object control, object value)
        {
            ((Control)control).AccessibleName = (string)value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAnchor(object control, AnchorStyles value)
        {
            ((Control)control).Anchor = value;
        }
        /// <summary>
        /// A button with a DialogResult other than None closes a modal form with that result when
        /// clicked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetButtonDialogResult(object control, System.Windows.Forms.DialogResult value)
        {
            ((Button)control).DialogResult = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMargin(object control, System.Windows.Forms.Padding value)
        {
            ((Control)control).Margin = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlNameCopy(object control, object value)
        {
            ((Control)control).Name = (string)value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlSize(object control, System.Drawing.Size value)
        {
            ((Control)control).Size = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object control, int value)
        {
            ((Control)control).TabIndex = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUseVisualStyleBackColor(object control, bool value)
        {
            ((ButtonBase)control).UseVisualStyleBackColor = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControls(object control)
        {
            return ((Control)control).Controls;
        }
        /// <summary>
        /// A control can have only one parent. Adding a child that already sits in another
        /// collection moves it here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object controls, object child)
        {
            ((Control.ControlCollection)controls).Add((Control)child);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPadding(object control, System.Windows.Forms.Padding value)
        {
            ((Control)control).Padding = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetGroupBoxTabStop(object control, bool value)
        {
            ((GroupBox)control).TabStop = value;
        }
        /// <summary>
        /// DropDownList lets the user pick listed items only, with no typed text. DropDown also
        /// allows free text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetComboDropDownStyle(object control, ComboBoxStyle value)
        {
            ((ComboBox)control).DropDownStyle = value;
        }
        /// <summary>
        /// With formatting enabled, item text passes through the Format event and FormatString
        /// before display.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormattingEnabled(object control, bool value)
        {
            ((ListControl)control).FormattingEnabled = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetWindowColor()
        {
            // SystemColors follow the current Windows colour scheme, read at the time of the call.
            return System.Drawing.SystemColors.Window;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBackColor(object control, System.Drawing.Color value)
        {
            ((System.Windows.Forms.Control)control).BackColor = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLabelBorderStyle(object control, System.Windows.Forms.BorderStyle value)
        {
            ((Label)control).BorderStyle = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetInactiveCaptionColor()
        {
            // Like GetWindowColor, this follows the current system colour scheme, not a fixed
            // colour.
            return System.Drawing.SystemColors.InactiveCaption;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetForeColor(object control, System.Drawing.Color value)
        {
            ((Control)control).ForeColor = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLabelTextAlign(object control, System.Drawing.ContentAlignment value)
        {
            ((Label)control).TextAlign = value;
        }
        /// <summary>
        /// += adds a subscription each time. Calling this twice with the same handler makes it run
        /// twice per click.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).Click += (System.EventHandler)handler;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFlatStyle(object control, FlatStyle value)
        {
            ((ButtonBase)control).FlatStyle = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeleteIcon()
        {
            return BcfManagerResources.Resources.Icon_Delete_16;
        }
        /// <summary>
        /// null removes the button image. A value that is not an Image throws at the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetButtonImage(object control, object image)
        {
            ((ButtonBase)control).Image = (System.Drawing.Image)image;
        }
        /// <summary>
        /// MaxDate may not go below MinDate; that throws. When both bounds move, the order of
        /// SetMaxDate and SetMinDate decides whether the intermediate state is valid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMaxDate(object control, DateTime value)
        {
            ((DateTimePicker)control).MaxDate = value;
        }
        /// <summary>
        /// MinDate may not go above MaxDate; that throws. When both bounds move, pick the call
        /// order that keeps MinDate at or below MaxDate throughout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMinDate(object control, DateTime value)
        {
            ((DateTimePicker)control).MinDate = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlTabStop(object control, bool value)
        {
            ((Control)control).TabStop = value;
        }
        /// <summary>
        /// Like the other Add*Handler wrappers, this adds and never replaces. Repeated calls stack
        /// handlers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddValueChangedHandler(object control, object handler)
        {
            ((DateTimePicker)control).ValueChanged += (System.EventHandler)handler;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddEnterHandler(object control, object handler)
        {
            ((System.Windows.Forms.Control)control).Enter += (System.EventHandler)handler;
        }
        /// <summary>
        /// Fires on user selection and also on programmatic changes made through SetSelectedIndex.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddSelectedIndexChangedHandler(object control, object handler)
        {
            ((ComboBox)control).SelectedIndexChanged += (System.EventHandler)handler;
        }
        /// <summary>
        /// The accept button is clicked when Enter is pressed on the form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAcceptButton(object form, object button)
        {
            ((Form)form).AcceptButton = (IButtonControl)button;
        }
        /// <summary>
        /// This sets the same property as SetAccessibleName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlAccessibleName(object control, object value)
        {
            ((Control)control).AccessibleName = (string)value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object control, System.Drawing.SizeF value)
        {
            ((ContainerControl)control).AutoScaleDimensions = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object control, AutoScaleMode value)
        {
            ((ContainerControl)control).AutoScaleMode = value;
        }
        /// <summary>
        /// The cancel button is clicked when Escape is pressed on the form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCancelButton(object form, object button)
        {
            ((System.Windows.Forms.Form)form).CancelButton = (System.Windows.Forms.IButtonControl)button;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object form, System.Drawing.Size value)
        {
            ((System.Windows.Forms.Form)form).ClientSize = value;
        }
        /// <summary>
        /// This returns the same collection as GetControls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetChildControls(object control)
        {
            return ((Control)control).Controls;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object form, System.Windows.Forms.FormBorderStyle value)
        {
            ((Form)form).FormBorderStyle = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAppIcon()
        {
            return BcfManagerResources.Resources.Icon;
        }
        /// <summary>
        /// A value that is not an Icon throws at the cast. null falls back to the default form
        /// icon.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (System.Drawing.Icon)icon;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object form, bool value)
        {
            ((Form)form).MaximizeBox = value;
        }
    }
}
