/*
 * Panel that draws itself as a rounded rectangle, filled with FillColor and outlined with a
 * 5-pixel BorderColor pen. It skips the normal background paint and adds an extended window style
 * bit, so the panel draws only its own path. Changing either colour invalidates the panel so it is
 * redrawn.
 */
using BelsaLor;
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WelriTec
{
    public class ItemBackgroundPanel : Panel
    {
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(
    
            int nLeftRect,  
            int nTopRect, 
            int nRightRect, 
            int nBottomRect, 
            int nWidthEllipse, 
            int nHeightEllipse); 

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        
        /// <summary>
        /// Region built from a GDI rounded-rectangle handle at construction, sized to the panel's
        /// dimensions at that moment.
        /// </summary>
        private Region reg;

        public ItemBackgroundPanel()
        {
			// The native region handle is deleted in the finally block, so it is released even if
			// conversion to a Region throws.
			var hrgn = CreateRoundRectRgn(0, 0, Width, Height, 10, 10);
			try
			{
				reg = System.Drawing.Region.FromHrgn(hrgn);
			}
			finally
			{
                DeleteObject(hrgn);
            }

			this.DoubleBuffered = true;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                
                // Bit 0x20 is OR-ed into the base extended style, so styles already set by the
                // base class are kept.
                cp.ExStyle = cp.ExStyle | 0x20;
                
                return cp;
            }
        }

        /// <summary>
        /// Left empty, so no background is erased; the panel paints only inside the path drawn in
        /// OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        Color bkgColor = Color.White;
        /// <summary>
        /// The setter invalidates the panel, so a new fill colour shows on the next paint.
        /// </summary>
        public Color FillColor
        {
            set
            {
                bkgColor = value;
                this.Invalidate();
            }
            get
            {
                return bkgColor;
            }
        }
        Color borderColor = Color.Black;
        /// <summary>
        /// As with FillColor, setting this invalidates the panel so the outline is redrawn.
        /// </summary>
        public Color BorderColor
        {
            set
            {
                borderColor = value;
                this.Invalidate();
            }
            get
            {
                return borderColor;
            }
        }
        /// <summary>
        /// Fills the path before stroking it, so the border is drawn on top of the fill; the path
        /// is rebuilt from the current Width and Height on each paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Pen p = new Pen(borderColor, 5);
            Brush brush = new SolidBrush(bkgColor);
            GraphicsPath path = RoundedRectangle.Create(0, 0, Width, Height, 10, (int)p.Width);

            e.Graphics.FillPath(brush, path);
            e.Graphics.DrawPath(p, path);

            // The brush, pen and path are created on every paint, so they are released here each
            // time.
            brush.Dispose();
            p.Dispose();
            path.Dispose();
        }
    }
}
