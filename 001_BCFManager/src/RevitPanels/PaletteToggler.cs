/*
 * Shows or hides a Revit dockable pane and provides a text-less flat WinForms button that outlines
 * itself on hover. PaletteToggler looks up the pane by a fixed id, reads whether it is shown, and
 * acts only when the requested state differs; the show path applies the palette view's zoom level
 * and records an analytics event before calling Show. HoverBorderButton sets its flat colours in
 * the constructor, flips a private flag on mouse enter and leave, and OnPaint reads that flag to
 * draw a one-pixel border in the flat appearance's border colour.
 */
using System.Runtime.CompilerServices;
using BCF_Manager;

namespace RevitPanels
{
    internal static class PaletteToggler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TogglePalette(object context, PaletteToggler.PaletteAction action)
        {
            // The pane comes from ApplicationCommand.GetDockablePane; if that lookup yields null,
            // the request is dropped with no error and no analytics.
            var pane = (Autodesk.Revit.UI.DockablePane)FindDockablePane(BCF_Manager.DockConstants.IDSPaletteId);
            if (pane == null)
            {
                return;
            }

            // The current state is only ever Visible or Hidden, never Toggle.
            var current = IsPaneShown(pane)
                ? PaletteToggler.PaletteAction.Visible
                : PaletteToggler.PaletteAction.Hidden;

            // A request that matches the current state is a no-op; for example, Visible while the
            // pane is shown returns here. Toggle can never match, so it always falls through.
            if (action == current)
            {
                return;
            }

            // Hiding happens for an explicit Hidden, or for Toggle while the pane is shown.
            if (action == PaletteToggler.PaletteAction.Hidden
                || (action == PaletteToggler.PaletteAction.Toggle && current == PaletteToggler.PaletteAction.Visible))
            {
                HidePane(pane);
            }
            else if (action == PaletteToggler.PaletteAction.Visible
                || action == PaletteToggler.PaletteAction.Toggle)
            {
                // Reached for Visible while hidden, or Toggle while hidden. Zoom and tracking run
                // before Show, so the event is logged even if showing later fails.
                ApplyPaletteZoom(GetPaletteView());
                TrackAnalyticsEvent(GetAnalyticsCategory(), GetPaletteOpenedEvent());
                ShowPane(pane);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FindDockablePane(System.Guid id) { return BCF_Manager.ApplicationCommand.GetDockablePane(id); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPaneShown(object pane) { return ((Autodesk.Revit.UI.DockablePane)pane).IsShown(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HidePane(object pane) { ((Autodesk.Revit.UI.DockablePane)pane).Hide(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPaletteView() { return BCF_Manager.ApplicationCommand.IDSPaletteView; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyPaletteZoom(object view) { ((BCF_Manager.IDSPaletteView)view).ApplyZoomLevel(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAnalyticsCategory() { return AnalyticsCategories.IDS; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPaletteOpenedEvent() { return AnalyticsEvents.PaletteOpened; }

        /// <summary>
        /// Both arguments are cast to string, so the category and event getters must return strings
        /// or this throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void TrackAnalyticsEvent(object category, object eventType) { BCF_Manager.SharedAnalytics.TrackEvent((string)category, (string)eventType); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowPane(object pane) { ((Autodesk.Revit.UI.DockablePane)pane).Show(); }

        /// <summary>
        /// Visible and Hidden describe a state and a request; Toggle is meaningful only as a
        /// request.
        /// </summary>
        public enum PaletteAction
        {
            Visible = 0,
            Hidden = 1,
            Toggle = 2
        }
    }
}

namespace FlatButtons
{
    internal partial class HoverBorderButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Starts false, becomes true on mouse enter and false on mouse leave. OnPaint and
        /// ShowFocusCues read it through ShowBorder.
        /// </summary>
        private bool showBorder;

        public HoverBorderButton()
        {
            // The built-in flat border is turned off (size 0), but its colour is still set because
            // OnPaint uses BorderColor for its own pen. Checked and pressed share one light blue,
            // and hover uses a paler one.
            InitializeButton(this);
            SetBorderSize(GetFlatAppearance(this), 0);
            SetBorderColor(GetFlatAppearance(this), MakeColor(86, 157, 229));
            SetCheckedBackColor(GetFlatAppearance(this), MakeColor(217, 235, 252));
            SetMouseDownBackColor(GetFlatAppearance(this), MakeColor(217, 235, 252));
            SetMouseOverBackColor(GetFlatAppearance(this), MakeColor(235, 244, 252));
            SetFlatStyle(this, System.Windows.Forms.FlatStyle.Flat);
        }

        /// <summary>
        /// The getter always returns empty and the setter discards the value, so no caption is ever
        /// drawn. The property is also hidden from the designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return string.Empty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.Text = string.Empty; }
        }

        /// <summary>
        /// Passes straight through to the base; it is only hidden from the property grid because
        /// the button has no text to align.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override System.Drawing.ContentAlignment TextAlign
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.TextAlign; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { base.TextAlign = value; }
        }

        /// <summary>
        /// These helpers take object and cast inside, so passing the wrong type throws
        /// InvalidCastException at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFlatAppearance(object control) { return ((System.Windows.Forms.ButtonBase)control).FlatAppearance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBorderSize(object appearance, int size) { ((System.Windows.Forms.FlatButtonAppearance)appearance).BorderSize = size; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color MakeColor(int red, int green, int blue) { return System.Drawing.Color.FromArgb(red, green, blue); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBorderColor(object appearance, System.Drawing.Color color) { ((System.Windows.Forms.FlatButtonAppearance)appearance).BorderColor = color; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCheckedBackColor(object appearance, System.Drawing.Color color) { ((System.Windows.Forms.FlatButtonAppearance)appearance).CheckedBackColor = color; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMouseDownBackColor(object appearance, System.Drawing.Color color) { ((System.Windows.Forms.FlatButtonAppearance)appearance).MouseDownBackColor = color; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMouseOverBackColor(object appearance, System.Drawing.Color color) { ((System.Windows.Forms.FlatButtonAppearance)appearance).MouseOverBackColor = color; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFlatStyle(object control, System.Windows.Forms.FlatStyle style) { ((System.Windows.Forms.ButtonBase)control).FlatStyle = style; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetBorderColor(object appearance) { return ((System.Windows.Forms.FlatButtonAppearance)appearance).BorderColor; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Size GetControlSize(object control) { return ((System.Windows.Forms.Control)control).Size; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphics(object args) { return ((System.Windows.Forms.PaintEventArgs)args).Graphics; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawBorder(object graphics, object pen, System.Drawing.Rectangle bounds) { ((System.Drawing.Graphics)graphics).DrawRectangle((System.Drawing.Pen)pen, bounds); }

        private bool ShowBorder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.showBorder; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.showBorder = value; }
        }

        /// <summary>
        /// Focus cues are reported only while the hover border is off, so the focus indicator and
        /// the hover outline are not requested together.
        /// </summary>
        protected override bool ShowFocusCues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return !ShowBorder; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            ShowBorder = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            ShowBorder = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Pen pen = default;
            System.Drawing.Rectangle bounds = default;
            base.OnPaint(e);
            // In design mode the border is always drawn, so the otherwise borderless button stays
            // visible on the design surface.
            if (DesignMode || ShowBorder)
            {
                // The colour comes from FlatAppearance.BorderColor, which is (86, 157, 229) unless
                // changed after construction.
                pen = new System.Drawing.Pen(GetBorderColor(GetFlatAppearance(this)), 1);
                // Subtracting 1 keeps the outline inside the control, because DrawRectangle with a
                // one-pixel pen covers width+1 by height+1 pixels. For an 80×24 button the
                // rectangle is 0,0,79,23, which covers pixels 0–79 and 0–23.
                bounds = new System.Drawing.Rectangle(0, 0, GetControlSize(this).Width - 1, GetControlSize(this).Height - 1);
                DrawBorder(GetGraphics(e), pen, bounds);
            }
        }
    }
}
