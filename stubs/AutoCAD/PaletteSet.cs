// Stand-in for the AutoCAD host's palette set (Autodesk.AutoCAD.Windows.PaletteSet): a window that
// holds the added controls, reports showing and hiding through StateChanged and its closing
// through PaletteSetDestroy.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    public enum StateEventIndex
    {
        Hide = 0,
        Show = 1
    }

    public class PaletteSetStateEventArgs : EventArgs
    {
        public PaletteSetStateEventArgs(StateEventIndex newState)
        {
            NewState = newState;
        }

        public StateEventIndex NewState { get; }
    }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    public class PaletteSet
    {
        private readonly Form _window;

        public PaletteSet(string name)
        {
            _window = new Form { Text = name };
            _window.FormClosed += (s, e) => PaletteSetDestroy?.Invoke(this, EventArgs.Empty);
        }

        public event PaletteSetStateEventHandler StateChanged;
        public event EventHandler PaletteSetDestroy;

        public bool KeepFocus { get; set; }

        public Size MinimumSize
        {
            get => _window.MinimumSize;
            set => _window.MinimumSize = value;
        }

        public bool Visible
        {
            get => _window.Visible;
            set
            {
                if (_window.Visible == value)
                    return;
                _window.Visible = value;
                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }

        /// <summary>
        /// The name is ignored and the control fills the one window; AutoCAD adds each control as a
        /// named palette tab.
        /// </summary>
        public void Add(string name, Control control)
        {
            control.Dock = DockStyle.Fill;
            _window.Controls.Add(control);
        }

        /// <summary>
        /// Does nothing here; AutoCAD turns the palette set's transparency on or off.
        /// </summary>
        public void EnableTransparency(bool value)
        {
        }
    }
}
