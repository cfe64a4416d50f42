/*
 * A resizable tool window that shows one snapshot image, scaled to fit, as a modal dialog. The
 * constructor builds the controls, applies the localized title and tooltip, and restores the
 * window's position and size from the shared AppSettingsHost.PreviewSettings. Callers then either
 * load the image from a file in a folder (LoadSnapshot) or pass one in (SetPreviewImage), and both
 * calls block in ShowDialog. Clicking the picture or pressing Escape closes the window, and
 * closing writes the current bounds back to the same settings. Every control access goes through
 * small static helpers that cast their object arguments to the WinForms types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ImagePreview
{
	internal partial class PreviewForm : Form
	{
		private IContainer components;
		private PictureBox pictPreview;
		private ToolTip toolTip1;
		private Button btnCancel;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyLocalizedText()
		{
			// The title is a resource string followed directly by the localized GUI_BIG_SNAPSHOT
			// text, joined with no separator added.
			PreviewForm.SetControlText(this, (string)PreviewForm.ConcatStrings(PreviewForm.GetResourceObject(26168), PreviewForm.GetLocalizedText(AppSettingsHost.PreviewSettings.GUI_BIG_SNAPSHOT)));
			PreviewForm.SetToolTipText(this.toolTip1, this.pictPreview, (string)PreviewForm.GetLocalizedText(AppSettingsHost.PreviewSettings.GUI_TLTP_RESIZE_CLICK));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreviewForm()
		{
			PreviewForm.PrepareForm(this);
			this.InitializeComponent();
			// This must run after InitializeComponent, because toolTip1 and pictPreview are
			// created there and are still null before it.
			this.ApplyLocalizedText();
			// StartPosition is set to Manual in InitializeComponent, so this saved location is
			// used as given. Width and Height are the outer size, matching what FormClosing
			// stores. WinForms clamps them to MinimumSize, so a saved 100x80 becomes 200x150.
			PreviewForm.SetFormLocation(this, new Point(AppSettingsHost.PreviewSettings.iZoomScreenPosX, AppSettingsHost.PreviewSettings.iZoomScreenPosY));
			PreviewForm.SetControlWidth(this, AppSettingsHost.PreviewSettings.iZoomScreenSizeX);
			PreviewForm.SetControlHeight(this, AppSettingsHost.PreviewSettings.iZoomScreenSizeY);
			// The size set just above changes the client area, so the picture is sized again to
			// match it.
			this.FitPreviewToClient();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FitPreviewToClient()
		{
			// The picture is stretched to the client area. A client area of 648x708 gives a
			// 648x708 picture, and Zoom mode then scales the image inside it.
			PreviewForm.SetPictureWidth(this.pictPreview, PreviewForm.GetClientSize(this).Width);
			PreviewForm.SetPictureHeight(this.pictPreview, PreviewForm.GetClientSize(this).Height);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadSnapshot(string folder)
		{
			// Any failure in this block, such as a missing file or data that is not an image, is
			// only logged. The dialog still opens afterwards and shows whatever image the picture
			// box already held, possibly none.
			try
			{
				// The name is the folder and FILE_SNAPSHOT joined with no separator, so folder must
				// already end with a path separator or the file is looked for beside the folder.
				using (FileStream fileStream = new FileStream((string)PreviewForm.ConcatStrings(folder, AppSettingsHost.PreviewSettings.FILE_SNAPSHOT), FileMode.Open, FileAccess.Read))
				{
					// GDI+ needs the source stream to stay open for as long as an Image from
					// FromStream is alive.
					using (Image image = (Image)PreviewForm.LoadImageFromStream(fileStream))
					{
						// The Bitmap copy no longer depends on the stream, so the stream and the
						// decoded image can both be disposed when these using blocks end. The
						// picture box's previous image is replaced here but not disposed.
						PreviewForm.SetPictureImage(this.pictPreview, new Bitmap(image));
					}
					PreviewForm.InvalidateControl(this.pictPreview);
				}
			}
			catch (Exception error)
			{
				PreviewForm.LogException(error);
			}
			// ShowDialog blocks until the window closes, so LoadSnapshot returns only after the
			// user dismisses the preview.
			PreviewForm.ShowDialogForm(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetPreviewImage(Image image)
		{
			// The image is shown exactly as passed, without a copy. The caller's object stays the
			// one being displayed while the dialog is open.
			PreviewForm.SetPictureImage(this.pictPreview, image);
			PreviewForm.InvalidateControl(this.pictPreview);
			PreviewForm.ShowDialogForm(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The outer Location and Size are saved, not ClientSize, because the constructor
			// restores them through Location, Width and Height.
			Point location = PreviewForm.GetFormLocation(this);
			AppSettingsHost.PreviewSettings.iZoomScreenPosX = location.X;
			AppSettingsHost.PreviewSettings.iZoomScreenPosY = location.Y;
			Size size = PreviewForm.GetFormSize(this);
			AppSettingsHost.PreviewSettings.iZoomScreenSizeX = size.Width;
			AppSettingsHost.PreviewSettings.iZoomScreenSizeY = size.Height;
			// This runs only after the bounds have been written to the settings.
			PreviewForm.ResetPreviewState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewForm_Resize(object sender, EventArgs e)
		{
			// Resizing refits the picture so it keeps filling the client area.
			this.FitPreviewToClient();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void pictPreview_Click(object sender, EventArgs e)
		{
			// For a modal form, Close ends ShowDialog, so control returns to the caller of
			// LoadSnapshot or SetPreviewImage.
			PreviewForm.CloseForm(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewForm_Shown(object sender, EventArgs e)
		{
			PreviewForm.ReportFormShown(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// components holds the ToolTip, so disposing it releases the tooltip. The child
			// controls are disposed by base.Dispose.
			if (disposing && this.components != null)
			{
				PreviewForm.DisposeObject(this.components);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// BeginInit/EndInit on the picture box and SuspendLayout/ResumeLayout on the form bracket
		/// the whole setup, so no layout runs until every property is set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new Container();
			this.toolTip1 = new ToolTip(this.components);
			this.btnCancel = new Button();
			this.pictPreview = new PictureBox();
			PreviewForm.BeginInitialize(this.pictPreview);
			PreviewForm.SuspendControlLayout(this);
			PreviewForm.SetDialogResult(this.btnCancel, DialogResult.Cancel);
			PreviewForm.SetControlLocation(this.btnCancel, new Point(-100, -50));
			PreviewForm.SetControlName(this.btnCancel, (string)PreviewForm.GetResourceObject(13052));
			PreviewForm.SetControlSize(this.btnCancel, new Size(61, 32));
			PreviewForm.SetControlTabIndex(this.btnCancel, 21);
			PreviewForm.SetControlText(this.btnCancel, (string)PreviewForm.GetResourceObject(13074));
			PreviewForm.SetUseVisualStyleBackColor(this.btnCancel, true);
			PreviewForm.SetControlDock(this.pictPreview, DockStyle.Fill);
			PreviewForm.SetControlLocation(this.pictPreview, new Point(0, 0));
			PreviewForm.SetControlName(this.pictPreview, (string)PreviewForm.GetResourceObject(34184));
			PreviewForm.SetControlSize(this.pictPreview, new Size(648, 708));
			PreviewForm.SetPictureSizeMode(this.pictPreview, PictureBoxSizeMode.Zoom);
			PreviewForm.SetPictureTabIndex(this.pictPreview, 20);
			PreviewForm.SetPictureTabStop(this.pictPreview, false);
			PreviewForm.SetPictureWaitOnLoad(this.pictPreview, true);
			PreviewForm.AddControlClickHandler(this.pictPreview, new EventHandler(this.pictPreview_Click));
			PreviewForm.SetAutoScaleDimensions(this, new SizeF(96f, 96f));
			PreviewForm.SetAutoScaleMode(this, AutoScaleMode.Dpi);
			PreviewForm.SetCancelButton(this, this.btnCancel);
			PreviewForm.SetClientSize(this, new Size(648, 708));
			PreviewForm.AddControl(PreviewForm.GetControls(this), this.btnCancel);
			PreviewForm.AddControl(PreviewForm.GetControls(this), this.pictPreview);
			PreviewForm.SetFormBorderStyle(this, FormBorderStyle.SizableToolWindow);
			PreviewForm.SetFormIcon(this, PreviewForm.GetIconResource());
			PreviewForm.SetMaximizeBox(this, false);
			PreviewForm.SetMinimizeBox(this, false);
			PreviewForm.SetMinimumSize(this, new Size(200, 150));
			PreviewForm.SetDisplayName(this, (string)PreviewForm.GetResourceObject(36966));
			PreviewForm.SetStartPosition(this, FormStartPosition.Manual);
			PreviewForm.AddFormClosingHandler(this, new FormClosingEventHandler(this.PreviewForm_FormClosing));
			PreviewForm.AddFormShownHandler(this, new EventHandler(this.PreviewForm_Shown));
			PreviewForm.AddResizeHandler(this, new EventHandler(this.PreviewForm_Resize));
			PreviewForm.EndInitialize(this.pictPreview);
			PreviewForm.ResumeControlLayout(this, false);
		}

		/// <summary>
		/// The result is an object, and callers cast it to string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(int id)
		{
			return ResourceAccess.StringResources.auqRUphsSrL(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocalizedText(object key)
		{
			// The key is cast to string, so a non-string key throws InvalidCastException here.
			return PRIVIVEX.Localization.GetText((string)key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			// string.Concat treats a null argument as empty, so a missing part leaves only the
			// other one.
			return string.Concat((string)first, (string)second);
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
		internal static void SetFormLocation(object target, Point value)
		{
			((Form)target).Location = value;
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
		internal static Size GetClientSize(object target)
		{
			// ClientSize excludes the border and title bar, so it is smaller than the Size saved
			// on close.
			return ((Form)target).ClientSize;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureWidth(object target, int value)
		{
			((Control)target).Width = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureHeight(object target, int value)
		{
			((Control)target).Height = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadImageFromStream(object stream)
		{
			// Image.FromStream throws ArgumentException when the stream does not hold a supported
			// image format. LoadSnapshot's catch handles that.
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
			AppSettingsHost.PreviewSettings.d3rEbq0xw3(exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialogForm(object target)
		{
			// The DialogResult is returned, but the methods in this class ignore it.
			return ((Form)target).ShowDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point GetFormLocation(object target)
		{
			// This gives the screen position that FormClosing stores as iZoomScreenPosX and
			// iZoomScreenPosY.
			return ((Form)target).Location;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Size GetFormSize(object target)
		{
			// This gives the outer size, including borders, which the constructor later restores
			// through Width and Height.
			return ((Form)target).Size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResetPreviewState()
		{
			AppSettingsHost.PreviewSettings.aaZEEauPNf();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseForm(object target)
		{
			((Form)target).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReportFormShown(object target)
		{
			AppSettingsHost.PreviewSettings.fg1kF1AqIQ(target);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginInitialize(object target)
		{
			((ISupportInitialize)target).BeginInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout(object target)
		{
			((Control)target).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDialogResult(object target, DialogResult value)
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlClickHandler(object target, object handler)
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
			// The collection is returned as object, and AddControl casts it back to
			// Control.ControlCollection.
			return ((Control)target).Controls;
		}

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
		internal static object GetIconResource()
		{
			// The icon comes from the shared resource class and is assigned in
			// InitializeComponent.
			return BcfManagerResources.Resources.Icon;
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
		/// This sets Name, exactly like SetControlName, and leaves Text unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDisplayName(object target, object value)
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
		internal static void AddFormShownHandler(object target, object handler)
		{
			((Form)target).Shown += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddResizeHandler(object target, object handler)
		{
			((Control)target).Resize += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndInitialize(object target)
		{
			((ISupportInitialize)target).EndInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object target, bool performLayout)
		{
			((Control)target).ResumeLayout(performLayout);
		}
	}
}
