/*
 * Holds a picture with its position, size and width-to-height ratio in float units. loadImage
 * reads the picture through DataRouter using Path and takes the ratio from its pixels. ResizeBy
 * turns an edge or corner drag into a new box for setRect, which enforces a minimum edge and then
 * the ratio. Location, MoveBy and the edge and centre properties all read and write the same x and
 * y fields.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;



namespace WelriTec
{
    public  class  SubImage
    {
        public const float DEF_W = 28;
        public const float DEF_H = 28;
        const float minImgEdge =  7;



        public string Path { get; set; }
        /// <summary>
        /// Width divided by height; 0 until setRatio or loadImage sets it, and while it is 0 no
        /// ratio is enforced.
        /// </summary>
        private float wToH;
        public void setRatio(float ratio)
        {
            wToH = ratio;
        }
        private Image imageBody;
        /// <summary>
        /// Path must be set first, since it names the stream to read.
        /// </summary>
        public void loadImage(FileContent fc)
        {
            imageBody = Image.FromStream(DataRouter.getInstance().getStream(fc, Path));
            // The ratio comes from the loaded pixels. For example, a 200x100 image gives 2,
            // replacing any value set through setRatio.
            wToH = (float)imageBody.Width / imageBody.Height;
        }
        public Image Image
        {
            get { return imageBody; }
            set { imageBody = value; }
        }
        
        public void ObeyRatio(float ow, float oh)
        {
            // Height is recalculated from the current Width and the stored ratio; with no ratio
            // yet (0), as in setRect, the size is left as it is.
            if (wToH > 0)
                this.Heigh = Width / wToH;
        }

        private float w = DEF_W;
        private float h = DEF_H;
        /// <summary>
        /// Centres the default width within a span of BoardItem.DEF_H.
        /// </summary>
        private float x = (BoardItem.DEF_H - DEF_W) / 2;
        private float y = 11;
        public float  Width  { get { return w; } set { w = value;} }
        public float  Heigh   { get { return h; } set { h = value;} }
        public float X    { get { return x; } set { x = value; } }
        public float Y    { get { return y; } set { y = value; } }

        /// <summary>
        /// RectangleF.Contains counts the left and top edges as inside but not the right and bottom
        /// edges.
        /// </summary>
        public Boolean IsIn(float cx, float cy)
        {
            RectangleF r = new RectangleF(x, y, w, h);
            return r.Contains(new PointF(cx, cy));
        }
        public void MoveBy(float dx, float dy)
        {
            Location = new PointF(Location.X + dx,Location.Y + dy);
        }
        public PointF Location 
        { 
            get {
                return new PointF(x, y);
            } set {
                x = value.X;
                y = value.Y;
            }
        }

        /// <summary>
        /// Always returns true; the clamp to minImgEdge runs before the ratio, so the derived side
        /// is not clamped: with ratio 2 and keepH false, a width of 7 gives height 3.5.
        /// </summary>
        private Boolean setRect(float x, float y, float w, float h, Boolean keepH)
        {
            Location = new PointF(x, y);
            Heigh = h;
            Width = w;

            if (Width < minImgEdge) Width = minImgEdge;
            if (Heigh < minImgEdge) Heigh = minImgEdge;

            if (wToH > 0)
            {
                // keepH keeps the height and derives width, so height 10 with ratio 1.5 gives
                // width 15.
                if (keepH)
                {
                    Width = Heigh * wToH;
                }
                else
                {
                    Heigh = Width / wToH;
                }
            }

            return true;
        }



        /// <summary>
        /// Modes T, B, TR and BR keep the new height and derive width, while L, R, TL and BL keep
        /// the new width. Top and left drags move the origin by the delta and shrink the size by
        /// the same amount, so T with dy 5 moves Y down 5 and cuts height by 5. Returns false only
        /// for a mode with no case.
        /// </summary>
        public Boolean ResizeBy(ResizerMode mode, float dx, float dy)
        {
            Boolean b = false;

            switch (mode)
            {
                case ResizerMode.T: b = setRect(Location.X, Location.Y + dy, Width, Heigh - dy, true); break;
                case ResizerMode.B: b = setRect(Location.X, Location.Y, Width, Heigh + dy, true); break;
                case ResizerMode.L: b = setRect(Location.X + dx, Location.Y, Width - dx, Heigh, false); break;
                case ResizerMode.R: b = setRect(Location.X, Location.Y, Width + dx, Heigh, false); break;
                case ResizerMode.TR: b = setRect(Location.X, Location.Y + dy, Width + dx, Heigh - dy, true); break;
                case ResizerMode.BR: b = setRect(Location.X, Location.Y, Width + dx, Heigh + dy, true); break;
                case ResizerMode.TL: b = setRect(Location.X + dx, Location.Y + dy, Width - dx, Heigh - dy, false); break;
                case ResizerMode.BL: b = setRect(Location.X + dx, Location.Y, Width - dx, Heigh + dy, false); break;
            }
            return b;
        }


        /// <summary>
        /// convenience, short for X
        /// </summary>
        public float Left
        {
            get { return X; }
            set { X = value; }
        }

        /// <summary>
        /// convenience: short for X+Width
        /// </summary>
        public float Right
        {
            get { return X + Width; }
            // Setting Right keeps Width and moves X: with Width 28, Right 100 gives X 72.
            set { X = value - Width; }
        }

        /// <summary>
        /// convenience, short for Y
        /// </summary>
        public float Top
        {
            get { return Y; }
            set { Y = value; }
        }

        /// <summary>
        /// convenience: short for Y+Heigh
        /// </summary>
        public float Bottom
        {
            get { return Y + Heigh; }
            set { Y = value - Heigh; }
        }


        /// <summary>
        /// convenience: Y + Heigh / 2
        /// </summary>
        public float VerticalCenter
        {
            get { return Y + Heigh / 2; }
            // Keeps Heigh and moves Y so the middle lands on the value: Heigh 28 and a centre of
            // 50 give Y 36.
            set { Y = value - Heigh / 2; }
        }

        /// <summary>
        /// convenience: X + Width / 2
        /// </summary>
        public float HorizontalCenter
        {
            get { return X + Width / 2; }
            set { X = value - Width / 2; }
        }

    }
}
