/*
 * Two WinForms containers, a Panel and a TableLayoutPanel, ask for the WS_EX_TRANSPARENT extended
 * style when their window is created and skip background painting, so what lies beneath shows
 * through them.
 */
using System.Windows.Forms;

namespace FenbeNor
{
    public class TransparentPanel : Panel
    {
        public TransparentPanel()
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        /// <summary>
        /// An empty override means no background fill is drawn behind the child controls.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

    }

    public class TransparentTableLayoutPanel : TableLayoutPanel
    {
        public TransparentTableLayoutPanel()
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }


        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Leaving this empty skips the base painting too, so the table draws nothing of its own.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
    }
}
