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
		/// <summary>
		/// Owns the tooltip, so disposing it in Dispose also releases toolTip1.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Docked to fill with Zoom size mode, so the snapshot keeps its aspect ratio at any window
		/// size.
		/// </summary>
		private PictureBox pictPreview;
		private ToolTip toolTip1;
		/// <summary>
		/// Kept off-screen at (-100, -50); it exists only as the CancelButton, so Escape closes the
		/// dialog with DialogResult.Cancel.
		/// </summary>
		private Button btnCancel;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyLocalizedText()
		{
			// The caption is a resource prefix followed by the localized title, joined with no
			// separator.
			PreviewForm.SetControlText(this, (string)PreviewForm.ConcatStrings(PreviewForm.GetResourceObject(26168), PreviewForm.GetLocalizedText(AppSettingsHost.PreviewSettings.GUI_BIG_SNAPSHOT)));
			PreviewForm.SetToolTipText(this.toolTip1, this.pictPreview, (string)PreviewForm.GetLocalizedText(AppSettingsHost.PreviewSettings.GUI_TLTP_RESIZE_CLICK));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreviewForm()
		{
			PreviewForm.PrepareForm(this);
			this.InitializeComponent();
			this.ApplyLocalizedText();
			// StartPosition is set to Manual in InitializeComponent, which is why the saved
			// location is used as given and not replaced by a default placement.
			PreviewForm.SetFormLocation(this, new Point(AppSettingsHost.PreviewSettings.iZoomScreenPosX, AppSettingsHost.PreviewSettings.iZoomScreenPosY));
			// Width and Height are the outer size, the same measure FormClosing stores, so the
			// size round-trips. Values below MinimumSize (200 by 150) are raised to it.
			PreviewForm.SetControlWidth(this, AppSettingsHost.PreviewSettings.iZoomScreenSizeX);
			PreviewForm.SetControlHeight(this, AppSettingsHost.PreviewSettings.iZoomScreenSizeY);
			// The Resize handler already fires when Width or Height change, but if the saved size
			// equals the designer size no Resize occurs, so the picture is fitted once explicitly.
			this.FitPreviewToClient();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FitPreviewToClient()
		{
			// Client size, not outer size, so the picture excludes the border and the tool-window
			// caption.
			PreviewForm.SetPictureWidth(this.pictPreview, PreviewForm.GetClientSize(this).Width);
			PreviewForm.SetPictureHeight(this.pictPreview, PreviewForm.GetClientSize(this).Height);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadSnapshot(string A_1)
		{
			try
			{
				// The name is the folder and FILE_SNAPSHOT joined with no separator, so A_1 must
				// already end with a path separator or the file is looked for beside the folder.
				using (FileStream fileStream = new FileStream((string)PreviewForm.ConcatStrings(A_1, AppSettingsHost.PreviewSettings.FILE_SNAPSHOT), FileMode.Open, FileAccess.Read))
				{
					using (Image image = (Image)PreviewForm.LoadImageFromStream(fileStream))
					{
						PreviewForm.SetPictureImage(this.pictPreview, new Bitmap(image));
					}
					PreviewForm.InvalidateControl(this.pictPreview);
				}
			}
			catch (Exception error)
			{
				// A missing or unreadable snapshot is only passed on here and not rethrown, so the
				// dialog below still opens, showing an empty picture.
				PreviewForm.LogException(error);
			}
			// ShowDialog blocks until the form closes, so this method returns only after the user
			// dismisses the preview.
			PreviewForm.ShowDialogForm(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetPreviewImage(Image A_1)
		{
			PreviewForm.SetPictureImage(this.pictPreview, A_1);
			PreviewForm.InvalidateControl(this.pictPreview);
			// Unlike LoadSnapshot, this does not catch anything; the given image is shown as is
			// and not copied here.
			PreviewForm.ShowDialogForm(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewForm_FormClosing(object A_1, FormClosingEventArgs A_2)
		{
			// Location and size are read before ResetPreviewState runs, so the values saved are
			// those of the form as the user left it.
			Point location = PreviewForm.GetFormLocation(this);
			AppSettingsHost.PreviewSettings.iZoomScreenPosX = location.X;
			AppSettingsHost.PreviewSettings.iZoomScreenPosY = location.Y;
			Size size = PreviewForm.GetFormSize(this);
			AppSettingsHost.PreviewSettings.iZoomScreenSizeX = size.Width;
			AppSettingsHost.PreviewSettings.iZoomScreenSizeY = size.Height;
			PreviewForm.ResetPreviewState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewForm_Resize(object A_1, EventArgs A_2)
		{
			this.FitPreviewToClient();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void pictPreview_Click(object A_1, EventArgs A_2)
		{
			// Clicking anywhere on the picture closes the dialog, as the resize/click tooltip
			// tells the user.
			PreviewForm.CloseForm(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewForm_Shown(object A_1, EventArgs A_2)
		{
			PreviewForm.ReportFormShown(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool A_1)
		{
			// Only the designer container is disposed here; the picture's image is not disposed by
			// this form.
			if (A_1 && this.components != null)
			{
				PreviewForm.DisposeObject(this.components);
			}
			base.Dispose(A_1);
		}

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

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(int A_0)
		{
			// Returns object, so callers cast to string.
			return ResourceAccess.StringResources.auqRUphsSrL(A_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocalizedText(object A_0)
		{
			return PRIVIVEX.Localization.GetText((string)A_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object A_0, object A_1)
		{
			// A null part counts as empty in string.Concat, so a missing prefix or file name does
			// not throw here.
			return string.Concat((string)A_0, (string)A_1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlText(object m_A_0, object A_1)
		{
			((Control)m_A_0).Text = (string)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolTipText(object m_A_0, object A_1, object A_2)
		{
			((ToolTip)m_A_0).SetToolTip((Control)A_1, (string)A_2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormLocation(object m_A_0, Point A_1)
		{
			((Form)m_A_0).Location = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlWidth(object m_A_0, int A_1)
		{
			((Control)m_A_0).Width = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlHeight(object m_A_0, int A_1)
		{
			((Control)m_A_0).Height = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Size GetClientSize(object m_A_0)
		{
			return ((Form)m_A_0).ClientSize;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureWidth(object m_A_0, int A_1)
		{
			((Control)m_A_0).Width = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureHeight(object m_A_0, int A_1)
		{
			((Control)m_A_0).Height = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadImageFromStream(object m_A_0)
		{
			// Throws on data that is not an image format GDI+ can read; LoadSnapshot catches that.
			return Image.FromStream((Stream)m_A_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureImage(object m_A_0, object A_1)
		{
			((PictureBox)m_A_0).Image = (Image)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvalidateControl(object m_A_0)
		{
			((Control)m_A_0).Invalidate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object m_A_0)
		{
			((IDisposable)m_A_0).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LogException(object A_0)
		{
			AppSettingsHost.PreviewSettings.d3rEbq0xw3(A_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialogForm(object m_A_0)
		{
			// Modal; the return value is ignored by both callers.
			return ((Form)m_A_0).ShowDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point GetFormLocation(object m_A_0)
		{
			return ((Form)m_A_0).Location;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Size GetFormSize(object m_A_0)
		{
			// Outer size including the border, matching what the constructor restores through
			// Width and Height.
			return ((Form)m_A_0).Size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResetPreviewState()
		{
			AppSettingsHost.PreviewSettings.aaZEEauPNf();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseForm(object m_A_0)
		{
			((Form)m_A_0).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReportFormShown(object A_0)
		{
			AppSettingsHost.PreviewSettings.fg1kF1AqIQ(A_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginInitialize(object m_A_0)
		{
			((ISupportInitialize)m_A_0).BeginInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout(object m_A_0)
		{
			((Control)m_A_0).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDialogResult(object m_A_0, DialogResult A_1)
		{
			((Button)m_A_0).DialogResult = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlLocation(object m_A_0, Point A_1)
		{
			((Control)m_A_0).Location = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object m_A_0, object A_1)
		{
			((Control)m_A_0).Name = (string)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlSize(object m_A_0, Size A_1)
		{
			((Control)m_A_0).Size = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlTabIndex(object m_A_0, int A_1)
		{
			((Control)m_A_0).TabIndex = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object m_A_0, bool A_1)
		{
			((ButtonBase)m_A_0).UseVisualStyleBackColor = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlDock(object m_A_0, DockStyle A_1)
		{
			((Control)m_A_0).Dock = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureSizeMode(object m_A_0, PictureBoxSizeMode A_1)
		{
			((PictureBox)m_A_0).SizeMode = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureTabIndex(object m_A_0, int A_1)
		{
			((PictureBox)m_A_0).TabIndex = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureTabStop(object m_A_0, bool A_1)
		{
			((PictureBox)m_A_0).TabStop = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPictureWaitOnLoad(object m_A_0, bool A_1)
		{
			((PictureBox)m_A_0).WaitOnLoad = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlClickHandler(object m_A_0, object A_1)
		{
			((Control)m_A_0).Click += (EventHandler)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleDimensions(object m_A_0, SizeF A_1)
		{
			((ContainerControl)m_A_0).AutoScaleDimensions = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleMode(object m_A_0, AutoScaleMode A_1)
		{
			((ContainerControl)m_A_0).AutoScaleMode = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCancelButton(object m_A_0, object A_1)
		{
			((Form)m_A_0).CancelButton = (IButtonControl)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClientSize(object m_A_0, Size A_1)
		{
			((Form)m_A_0).ClientSize = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControls(object m_A_0)
		{
			return ((Control)m_A_0).Controls;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControl(object m_A_0, object A_1)
		{
			((Control.ControlCollection)m_A_0).Add((Control)A_1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormBorderStyle(object m_A_0, FormBorderStyle A_1)
		{
			((Form)m_A_0).FormBorderStyle = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIconResource()
		{
			return BcfManagerResources.Resources.Icon;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormIcon(object m_A_0, object A_1)
		{
			((Form)m_A_0).Icon = (Icon)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMaximizeBox(object m_A_0, bool A_1)
		{
			((Form)m_A_0).MaximizeBox = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimizeBox(object m_A_0, bool A_1)
		{
			((Form)m_A_0).MinimizeBox = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimumSize(object m_A_0, Size A_1)
		{
			((Control)m_A_0).MinimumSize = A_1;
		}

		/// <summary>
		/// Sets Name, the same property as SetControlName; it does not change the caption.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDisplayName(object m_A_0, object A_1)
		{
			((Control)m_A_0).Name = (string)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartPosition(object m_A_0, FormStartPosition A_1)
		{
			((Form)m_A_0).StartPosition = A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormClosingHandler(object m_A_0, object A_1)
		{
			((Form)m_A_0).FormClosing += (FormClosingEventHandler)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddFormShownHandler(object m_A_0, object A_1)
		{
			((Form)m_A_0).Shown += (EventHandler)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddResizeHandler(object m_A_0, object A_1)
		{
			((Control)m_A_0).Resize += (EventHandler)A_1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndInitialize(object m_A_0)
		{
			((ISupportInitialize)m_A_0).EndInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object m_A_0, bool A_1)
		{
			((Control)m_A_0).ResumeLayout(A_1);
		}
	}
}
