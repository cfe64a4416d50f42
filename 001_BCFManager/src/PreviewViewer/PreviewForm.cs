/*
 * Shows a snapshot image in a resizable modal tool window whose position and size are kept in
 * static fields on UiStrings. The constructor builds the controls, applies the caption and tooltip
 * text, then restores the saved bounds. LoadPreview reads an image file from a folder and
 * SetPreviewImage takes an image directly; both then block in ShowDialog until the window closes.
 * Clicking the picture closes the form, and closing writes the current location and size back to
 * UiStrings and calls SaveSettings, so the next instance opens where this one was left. Each
 * control call goes through a small static helper that casts its object arguments to the WinForms
 * type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BcfManagerResources;
using PRIVIVEX;
using lqQTUCvgmYEwLsLsaMn;

namespace PreviewViewer;

internal partial class PreviewForm : Form
{
	/// <summary>
	/// Owns toolTip1; Dispose releases it through this container.
	/// </summary>
	private IContainer components;

	private PictureBox pictPreview;

	private ToolTip toolTip1;

	/// <summary>
	/// Placed off the client area at (-100, -50) and registered as the form's CancelButton, so
	/// pressing Escape closes the dialog with DialogResult.Cancel.
	/// </summary>
	private Button btnCancel;

	/// <summary>
	/// Sets the caption to a looked-up prefix followed by localized text, and sets the picture's
	/// tooltip. It must run after InitializeControls, because toolTip1 and pictPreview are null
	/// until then.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void InitializeComponent()
	{
		SetControlText(this, ConcatStrings(LookupString(29266), GetLocalizedText(UiStrings.GUI_BIG_SNAPSHOT)));
		SetToolTipText(toolTip1, pictPreview, GetLocalizedText(UiStrings.GUI_TLTP_RESIZE_CLICK));
	}

	/// <summary>
	/// The order matters: controls are created before their text is set, and the saved bounds are
	/// applied only after the layout from InitializeControls. That way the stored size replaces the
	/// 648x708 designer size.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public PreviewForm()
	{
		RunStartupTasks();
		a4mCrZlZW95WEyQrwyfe(this);
		InitializeControls();
		InitializeComponent();
		// Location takes effect because InitializeControls set StartPosition to Manual.
		SetFormLocation(this, new Point(UiStrings.iZoomScreenPosX, UiStrings.iZoomScreenPosY));
		SetFormWidth(this, UiStrings.iZoomScreenSizeX);
		SetFormHeight(this, UiStrings.iZoomScreenSizeY);
		FitPreviewToClient();
	}

	/// <summary>
	/// Copies the client width and height onto the picture box. For example, a 648x708 client area
	/// gives a 648x708 picture. Called after the bounds are restored and on every Resize.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void FitPreviewToClient()
	{
		SetControlWidth(pictPreview, GetClientSize(this).Width);
		SetControlHeight(pictPreview, GetClientSize(this).Height);
	}

	/// <summary>
	/// The path is a plain concatenation of folder and UiStrings.FILE_SNAPSHOT with no separator
	/// added, so folder must already end with one.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LoadPreview(string folder)
	{
		try
		{
			using FileStream fileStream = new FileStream((string)ConcatStrings(folder, UiStrings.FILE_SNAPSHOT), FileMode.Open, FileAccess.Read);
			using Image loadedImage = (Image)LoadImageFromStream(fileStream);
			// Image.FromStream needs its stream open for the image's lifetime, and both the stream
			// and loadedImage are disposed when the method leaves this block. Copying into a new
			// Bitmap is what keeps the displayed picture valid afterwards.
			SetPictureImage(pictPreview, new Bitmap(loadedImage));
			InvalidateControl(pictPreview);
		}
		catch (Exception exception)
		{
			// Any failure, such as a missing file or an unreadable format, is logged and not
			// rethrown. The dialog below still opens, showing whatever image pictPreview already
			// holds.
			LogException(exception);
		}
		// Blocks until the window closes; the DialogResult is discarded.
		ShowDialogForm(this);
	}

	/// <summary>
	/// The caller's image is assigned without a copy, so it must stay undisposed while the dialog
	/// is open.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetPreviewImage(Image image)
	{
		SetPictureImage(pictPreview, image);
		InvalidateControl(pictPreview);
		ShowDialogForm(this);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnFormClosing(object sender, FormClosingEventArgs e)
	{
		// Every close path ends here: clicking the picture, Escape through btnCancel, or the title
		// bar. The four bounds fields are stored before SaveSettings runs so that it sees the
		// final values.
		Point location = GetFormLocation(this);
		UiStrings.iZoomScreenPosX = location.X;
		location = GetFormLocation(this);
		UiStrings.iZoomScreenPosY = location.Y;
		Size size = GetFormSize(this);
		UiStrings.iZoomScreenSizeX = size.Width;
		size = GetFormSize(this);
		UiStrings.iZoomScreenSizeY = size.Height;
		SaveSettings();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnFormResize(object sender, EventArgs e)
	{
		// Keeps the picture matched to the new client size after each resize.
		FitPreviewToClient();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnPreviewClick(object sender, EventArgs e)
	{
		// A click anywhere on the picture closes the form, which raises FormClosing and saves the
		// bounds.
		CloseForm(this);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnFormShown(object sender, EventArgs e)
	{
		// Passes the form to ApplyStartupSettings once, after it is first displayed.
		ApplyStartupSettings(this);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Dispose(bool disposing)
	{
		// The container is released only on explicit disposal; base.Dispose then releases the form
		// and its child controls.
		if (disposing && components != null)
		{
			DisposeObject(components);
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the controls in designer style. BeginInit and SuspendLayout are paired with EndInit
	/// and ResumeLayout at the end, so property changes made in between do not trigger layout
	/// passes.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InitializeControls()
	{
		components = new System.ComponentModel.Container();
		new ComponentResourceManager(GetTypeFromHandle(GetTypeHandleFromToken(33554970)));
		toolTip1 = new ToolTip(components);
		btnCancel = new Button();
		pictPreview = new PictureBox();
		BeginInitControl(pictPreview);
		SuspendControlLayout(this);
		SetButtonDialogResult(btnCancel, DialogResult.Cancel);
		// Off-screen, so the button is never visible but can still act as the cancel button.
		SetControlLocation(btnCancel, new Point(-100, -50));
		SetControlName(btnCancel, LookupString(13192));
		SetControlSize(btnCancel, new Size(61, 32));
		SetControlTabIndex(btnCancel, 21);
		SetControlText(btnCancel, LookupString(13214));
		SetUseVisualStyleBackColor(btnCancel, true);
		// Fill docking together with Zoom sizing scales the image to fit the window while keeping
		// its aspect ratio.
		SetControlDock(pictPreview, DockStyle.Fill);
		SetControlLocation(pictPreview, new Point(0, 0));
		SetControlName(pictPreview, LookupString(36850));
		SetControlSize(pictPreview, new Size(648, 708));
		SetPictureSizeMode(pictPreview, PictureBoxSizeMode.Zoom);
		SetPictureTabIndex(pictPreview, 20);
		SetPictureTabStop(pictPreview, false);
		SetPictureWaitOnLoad(pictPreview, true);
		AddClickHandler(pictPreview, new EventHandler(OnPreviewClick));
		// Sizes are authored for 96 DPI, and Dpi scaling multiplies them by the screen's ratio; at
		// 144 DPI the factor is 1.5.
		SetAutoScaleDimensions(this, new SizeF(96f, 96f));
		SetAutoScaleMode(this, AutoScaleMode.Dpi);
		SetCancelButton(this, btnCancel);
		SetClientSize(this, new Size(648, 708));
		AddControl(GetControls(this), btnCancel);
		AddControl(GetControls(this), pictPreview);
		// A resizable tool window with no maximize or minimize box. MinimumSize stops it from
		// shrinking below 200x150.
		SetFormBorderStyle(this, FormBorderStyle.SizableToolWindow);
		SetFormIcon(this, GetFormIcon());
		SetMaximizeBox(this, false);
		SetMinimizeBox(this, false);
		SetMinimumSize(this, new Size(200, 150));
		SetControlNameFromString(this, LookupString(39632));
		// Manual placement lets the constructor's saved Location apply instead of a system-chosen
		// position.
		SetStartPosition(this, FormStartPosition.Manual);
		AddFormClosingHandler(this, new FormClosingEventHandler(OnFormClosing));
		AddShownHandler(this, new EventHandler(OnFormShown));
		AddResizeHandler(this, new EventHandler(OnFormResize));
		EndInitControl(pictPreview);
		ResumeControlLayout(this, false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object LookupString(int id)
	{
		// Returns a resource string by numeric id; callers cast the result to string.
		return ResourceAccess.ResourceLoader.mg2jjLshqFt(id);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetLocalizedText(object key)
	{
		// key must be a string, or the cast throws InvalidCastException.
		return Localization.GetText((string)key);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ConcatStrings(object first, object second)
	{
		// A null operand concatenates as empty. For example, ConcatStrings(null, "x") returns "x",
		// so a null folder in LoadPreview yields just the file name.
		return (string)first + (string)second;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlText(object target, object value)
	{
		((Control)target).Text = (string)value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetToolTipText(object toolTip, object control, object text)
	{
		((ToolTip)toolTip).SetToolTip((Control)control, (string)text);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void RunStartupTasks()
	{
		// Runs before any control exists, as the first step of the constructor.
		Initialization.StaticInitializer.EnsureLoaded();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetFormLocation(object target, Point value)
	{
		((Form)target).Location = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetFormWidth(object target, int value)
	{
		((Control)target).Width = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetFormHeight(object target, int value)
	{
		((Control)target).Height = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Size GetClientSize(object target)
	{
		// Casts to Form, so it throws for any other control.
		return ((Form)target).ClientSize;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlWidth(object target, int value)
	{
		((Control)target).Width = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlHeight(object target, int value)
	{
		((Control)target).Height = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object LoadImageFromStream(object stream)
	{
		// The returned image depends on the stream staying open; see LoadPreview.
		return Image.FromStream((Stream)stream);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureImage(object target, object value)
	{
		((PictureBox)target).Image = (Image)value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void InvalidateControl(object target)
	{
		((Control)target).Invalidate();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DisposeObject(object target)
	{
		((IDisposable)target).Dispose();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void LogException(object exception)
	{
		// Hands the exception object to UiStrings.aZnhnOHeBK.
		UiStrings.aZnhnOHeBK(exception);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static DialogResult ShowDialogForm(object target)
	{
		// Modal; returns only after the form closes.
		return ((Form)target).ShowDialog();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Point GetFormLocation(object target)
	{
		return ((Form)target).Location;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Size GetFormSize(object target)
	{
		return ((Form)target).Size;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SaveSettings()
	{
		// Calls UiStrings.MOthrA9c0p after OnFormClosing has stored the bounds fields.
		UiStrings.MOthrA9c0p();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void CloseForm(object target)
	{
		((Form)target).Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ApplyStartupSettings(object target)
	{
		UiStrings.YUXrQPU31l(target);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
	{
		// Resolves a numeric token to a type handle, which GetTypeFromHandle then turns into a
		// Type.
		return TypeHandleResolver.rImQfDZPAqrMmCRyAtm.XfXW5jsK6tvGO(token);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void BeginInitControl(object target)
	{
		((System.ComponentModel.ISupportInitialize)target).BeginInit();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SuspendControlLayout(object target)
	{
		((Control)target).SuspendLayout();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetButtonDialogResult(object target, DialogResult value)
	{
		((Button)target).DialogResult = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlLocation(object target, Point value)
	{
		((Control)target).Location = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlName(object target, object value)
	{
		((Control)target).Name = (string)value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlSize(object target, Size value)
	{
		((Control)target).Size = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlTabIndex(object target, int value)
	{
		((Control)target).TabIndex = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetUseVisualStyleBackColor(object target, bool value)
	{
		((ButtonBase)target).UseVisualStyleBackColor = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlDock(object target, DockStyle value)
	{
		((Control)target).Dock = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureSizeMode(object target, PictureBoxSizeMode value)
	{
		((PictureBox)target).SizeMode = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureTabIndex(object target, int value)
	{
		((PictureBox)target).TabIndex = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureTabStop(object target, bool value)
	{
		((PictureBox)target).TabStop = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureWaitOnLoad(object target, bool value)
	{
		((PictureBox)target).WaitOnLoad = value;
	}

	/// <summary>
	/// The handler must be an EventHandler, or the cast throws InvalidCastException; the
	/// event-wiring helpers below follow the same rule.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddClickHandler(object target, object handler)
	{
		((Control)target).Click += (EventHandler)handler;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAutoScaleDimensions(object target, SizeF value)
	{
		((ContainerControl)target).AutoScaleDimensions = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAutoScaleMode(object target, AutoScaleMode value)
	{
		((ContainerControl)target).AutoScaleMode = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetCancelButton(object target, object button)
	{
		((Form)target).CancelButton = (IButtonControl)button;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetClientSize(object target, Size value)
	{
		((Form)target).ClientSize = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetControls(object target)
	{
		return ((Control)target).Controls;
	}

	/// <summary>
	/// collection must be a Control.ControlCollection, as returned by GetControls.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddControl(object collection, object control)
	{
		((Control.ControlCollection)collection).Add((Control)control);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetFormBorderStyle(object target, FormBorderStyle value)
	{
		((Form)target).FormBorderStyle = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetFormIcon()
	{
		// Supplies the icon that SetFormIcon casts to Icon.
		return Resources.Icon;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetFormIcon(object target, object icon)
	{
		((Form)target).Icon = (Icon)icon;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetMaximizeBox(object target, bool value)
	{
		((Form)target).MaximizeBox = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetMinimizeBox(object target, bool value)
	{
		((Form)target).MinimizeBox = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetMinimumSize(object target, Size value)
	{
		((Control)target).MinimumSize = value;
	}

	/// <summary>
	/// Behaves the same as SetControlName.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlNameFromString(object target, object value)
	{
		((Control)target).Name = (string)value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetStartPosition(object target, FormStartPosition value)
	{
		((Form)target).StartPosition = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddFormClosingHandler(object target, object handler)
	{
		((Form)target).FormClosing += (FormClosingEventHandler)handler;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddShownHandler(object target, object handler)
	{
		((Form)target).Shown += (EventHandler)handler;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddResizeHandler(object target, object handler)
	{
		((Control)target).Resize += (EventHandler)handler;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void EndInitControl(object target)
	{
		((System.ComponentModel.ISupportInitialize)target).EndInit();
	}

	/// <summary>
	/// InitializeControls passes false, so the pending layout is deferred until the next layout
	/// pass instead of running immediately.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ResumeControlLayout(object target, bool performLayout)
	{
		((Control)target).ResumeLayout(performLayout);
	}
}
