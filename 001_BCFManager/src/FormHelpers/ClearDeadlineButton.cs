using System.Windows.Forms;

namespace FormHelpers
{
    /// <summary>Button of the filter dialog that clears the deadline.</summary>
    internal class ClearDeadlineButton : Button
    {
    }

    /// <summary>A text for a control, set on it when the dialog registers its bindings.</summary>
    internal class ControlTextBinding
    {
        public Control Control { get; }
        public string Text { get; }

        public ControlTextBinding(Control control, object text)
        {
            Control = control;
            Text = (string)text;
        }

        public void Apply()
        {
            Control.Text = Text;
        }
    }
}
