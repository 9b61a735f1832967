/*
 * Draws a row of number labels, one for each value from Minimum to Maximum inclusive, numbered
 * from 1 by position. Begin and End set the pixel margins, the labels are spread evenly between
 * them, and the text height follows the control's height.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;

namespace WelriTec
{
    public class FlatNumerator : UserControl
    {




        /// <summary>
        /// Only the difference between these bounds affects painting.
        /// </summary>
        int _min;
        int _max;

        int _begin;
        int _end;

        public FlatNumerator()
        {
            InitializeComponent();

            // With UserPaint and double buffering, all drawing goes through OnPaint into an
            // off-screen buffer, which keeps repaints from flickering.
            this.SetStyle(ControlStyles.UserPaint , true);
            this.DoubleBuffered = true;
        }

        public int Maximum
        {
            get
            {
                return _max;
            }

            set
            {
                _max = value;
            }
        }

        public int Minimum
        {
            get
            {
                return _min;
            }

            set
            {
                _min = value;
            }
        }

        public int Begin
        {
            get
            {
                return _begin;
            }

            set
            {
                _begin = value;
            }
        }

        public int End
        {
            get
            {
                return _end;
            }

            set
            {
                _end = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var r = this.ClientRectangle;
            float w = r.Width;
            float h = r.Height;

            float segment = Maximum - Minimum;

            // Spacing between labels over the width left after the Begin and End margins, e.g.
            // width 220, margins 10 each, range 0..4 gives 50. A range of one value has no spacing.
            var delta = segment == 0 ? 0 : (w - _begin - _end) / segment;

            // lastx stays at Begin, so label i is centred at Begin + i * delta.
            float lastx = _begin;

            // Runs segment + 1 times, so range 0..4 draws "1" to "5"; if Maximum is below Minimum,
            // nothing is drawn.
            for (int i = 0; i <= segment; i++)
            {
                // The font's pixel size equals the client height; each label gets its own font,
                // which is disposed after drawing.
                Font font = new Font("Arial", h, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);

                var text = (i + 1) + "";
                var size = e.Graphics.MeasureString(text, font );

                // Half the measured width is subtracted to centre the text on its x.
                e.Graphics.DrawString(text, font, Brushes.Black, new PointF(lastx + i * delta - size.Width/2, 0) );
                
                font.Dispose();

            }

        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FlatNumerator
            // 
            this.Name = "FlatNumerator";
            this.Resize += new System.EventHandler(this.FlatNumerator_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The layout depends on the current width and height, so every resize repaints.
        /// </summary>
        private void FlatNumerator_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }
    }
}
