/*
 * Each paint works out the box again from the control's current size, so the thumbnail stays
 * centred when the control is resized. The image is stretched to fill the box, whatever its own
 * ratio. Setting Image or BoxSize repaints at once, and a null image leaves only the frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelriTec
{
    /// <summary>
    /// Shows a template's thumbnail inside a framed box of BoxSize, centred in the control, and
    /// raises LeftClicked on a left click.
    /// </summary>
    public class TemplateThumbViewer : Control
    {
        public event EventHandler LeftClicked;

        private Image image;
        private Size boxSize;

        public TemplateThumbViewer()
        {
            this.DoubleBuffered = true;
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public Size BoxSize
        {
            get { return boxSize; }
            set { boxSize = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With a control 100 wide and a box 80 wide, the box starts at x = 10.
            Rectangle box = new Rectangle((Width - boxSize.Width) / 2, (Height - boxSize.Height) / 2, boxSize.Width, boxSize.Height);
            if (image != null)
            {
                // The picture is inset one pixel on each side so the grey frame drawn after it
                // stays visible.
                e.Graphics.DrawImage(image, box.X + 1, box.Y + 1, box.Width - 2, box.Height - 2);
            }
            // Width and height are one less because DrawRectangle's outline reaches one pixel past
            // the given size.
            e.Graphics.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width - 1, box.Height - 1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && LeftClicked != null)
            {
                LeftClicked(this, EventArgs.Empty);
            }
        }
    }
}
