/*
 * Split container that paints a 2-pixel grey line across the middle third of its width, just below
 * the splitter position.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BCF_Manager
{
    class SplitPanelContainer : SplitContainer
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // Split panel line
            Pen paintPen = new Pen(ColorTranslator.FromHtml("#FFb3b3b3"));
            paintPen.Width = 2;
            // A width of 300 draws from x=100 to x=200, at y = SplitterDistance + 2.
            e.Graphics.DrawLine(paintPen, Width / 3, SplitterDistance + 2,
                                         (Width / 3 * 2), SplitterDistance + 2);
        }
    }
}
