using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Owner-drawn combo box whose items show an image before their text; a LabelItem shows the
    /// image of its selection state and its caption.
    /// </summary>
    internal class ImagedComboBox : ComboBox
    {
        private int mItemHeight;

        /// <summary>Creates the control now, before it is added to its parent.</summary>
        public void CreateControlsInstancePublic()
        {
            CreateControl();
        }

        public void SetItemheight(int height)
        {
            mItemHeight = height;
            ItemHeight = height;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (mItemHeight > 0)
                e.ItemHeight = mItemHeight;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object item = Items[e.Index];
                var labelItem = item as LabelItem;
                Image image = labelItem?.GetImage();
                string text = labelItem != null ? labelItem.Caption : GetItemText(item);
                int size = e.Bounds.Height - 2;
                if (image != null)
                    e.Graphics.DrawImage(image, e.Bounds.Left + 2, e.Bounds.Top + 1, size, size);
                int x = e.Bounds.Left + size + 4;
                TextRenderer.DrawText(e.Graphics, text, e.Font, new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height),
                    e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
