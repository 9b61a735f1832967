/*
 * Models one rectangular item on a board: position, size, colours, font settings, an optional
 * image file, a list of SubImage graphics and one separate text SubImage. Setting Width, Heigh,
 * Size or Rect calls ResizeContents, which hands the new size to each graphic's ObeyRatio; setting
 * X, Y or Location does not. Interactive moves and resizes go through MoveBy and ResizeBy, which
 * can snap to a grid; ResizeBy works out the new rectangle for the dragged handle and setRect
 * rejects it when the origin is negative or a side is under 15. Copy and the JSON helpers rebuild
 * the item through serialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;

namespace WelriTec
{
    public class BoardItem : IBoardItem
    {
        //  need list because can have multiple renderings within a single symbol
        private List<SubImage> images = new List<SubImage>();

        
        /// <summary>
        /// Kept apart from images: ResizeContents and the Absolute bounds skip it, GetGraphics
        /// leaves it out, and getImages appends it last.
        /// </summary>
        private SubImage textItem;

        private float textHeight;
        private string fontName = "Arial";
        private Color textColor;
        private Color fillColor;
        private Color borderColor;

        private string label;
        /// <summary>
        /// Built by MakeFont from FontName and TextHeight; a value set through DrawableFont is
        /// replaced the next time either of those changes.
        /// </summary>
        private Font font;
        private string image;

        /// <summary>
        /// Loaded from the path held in image by the Image setter.
        /// </summary>
        private System.Drawing.Image imageBody;
        private float x;
        private float y;
        private float w;
        private float h;
        private float frameWidth;
        private float cornerRadius;
        private ItemState state;

        /// <summary>
        /// Public, mutable statics read when the constructor runs, so changing them affects only
        /// items built afterwards.
        /// </summary>
        public static float DEF_W = 40;
        public static float DEF_H = 40;

        private Point cursorHandle = new Point();

        /// <summary>
        /// Serializes this item and reads it back, so the new object shares no references with this
        /// one and carries only what that round trip keeps.
        /// </summary>
        public IBoardItem Copy()
        {
            return SymbolSerializer.UnserializeItem(SymbolSerializer.Serialize(this));
        }
    
        public void addImage(SubImage image)
        {
            this.images.Add(image);
        }

        public void SetText(SubImage tx)
        {
            this.textItem = tx;
        }

        /// <summary>
        /// Hands out the live list, so callers that add to or remove from it change this item.
        /// </summary>
        public List<SubImage> GetGraphics()
        {
            return images;
        }

        public SubImage GetText()
        {
            return textItem;
        }

        /// <summary>
        /// Builds a fresh list each call: every graphic in order, then the text item; the entry is
        /// null if SetText(null) was called.
        /// </summary>
        public List<SubImage> getImages()
        {
            List<SubImage> allImages = new List<SubImage>();
            allImages.AddRange(this.images);
            allImages.Add(textItem);
            return allImages;
        }
        /// <summary>
        /// Size is set while images is still empty, so its ResizeContents call does nothing.
        /// TextHeight comes last and its setter builds the font from "Arial" at 4.3.
        /// </summary>
        public BoardItem()
        {

            this.Text = "";
            this.Size = new SizeF(DEF_W, DEF_H);
            this.BorderColor = Color.Black;
            this.FillColor = Color.White;
            this.CornerRadius = 3;
            this.FrameWidth = 1;
            this.TextColor = Color.Black;
            this.textItem = new SubImage();
            this.textItem.setRatio(-1);
            this.textItem.X = 0;
            this.textItem.Y = 1;
            // Copies the width once, 40 with the default DEF_W; later resizes leave it unchanged
            // because ResizeContents only touches images.
            this.textItem.Width = Width;
            this.textItem.Heigh = 9;
            this.TextHeight = 4.3f;
            
        }
        public float TextHeight
        {
            get { return textHeight; }
            set 
            {
                textHeight = value;
                MakeFont();
            }
        }
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
            }
        }
        public string FontName
        {
            get { return fontName; }
            set
            {
                fontName = value;
                MakeFont();
            }
        }

        
        public Color FillColor
        {
            get { return fillColor; }
            set
            {
                fillColor = value;
            }
        }
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
            }
        }
        public string Text
        {
            get { return label; }
            set
            {
                label = value;
            }
        }
        /// <summary>
        /// Font(string, float) measures the size in points, so TextHeight is a point size.
        /// </summary>
        void MakeFont()
        {
            font = new Font(FontName, TextHeight);
        }
        public Font DrawableFont
        {
            get { return font; }
            set
            {
                font = value;
            }
        }
        

        public string Image
        {
            get { return image; }
            set
            {
                image = value;
                // image is assigned before the load, so if FromFile throws the new path is kept
                // while imageBody keeps its earlier value.
                this.imageBody = value == null ? null : System.Drawing.Image.FromFile(this.image);
            }
        }

        public float FrameWidth
        {
            get { return frameWidth; }
            set { this.frameWidth = value; }
        }

        public float CornerRadius
        {
            get { return cornerRadius; }
            set { this.cornerRadius = value; }
        }
        /// <summary>
        /// Each write rescales the graphics; setRect writes Heigh and then Width, so one resize
        /// runs ResizeContents twice there and once more in ResizeBy.
        /// </summary>
        public float Width
        {
            get { return w; }
            set {
                this.w = value;
                ResizeContents();
            }
        }
        public float Heigh
        {
            get { return h; }
            set {
                this.h = value;
                ResizeContents();
            }
        }

        /// <summary>
        /// Moving through X or Y does not call ResizeContents.
        /// </summary>
        public float X
        {
            get { return x; }
            set { this.x = value; }
        }

        public float Y
        {
            get { return y; }
            set { this.y = value; }
        }

        /// <summary>
        /// Edge setters move the item and keep its size, e.g. with Width 40, setting Right to 100
        /// gives X = 60.
        /// </summary>
        public float Left
        {
            get { return X; }
            set { X = value; }
        }
        public float Right
        {
            get { return X + Width; }
            set { X = value - Width; }
        }
        public float Top
        {
            get { return Y; }
            set { Y = value; }
        }
        public float Bottom
        {
            get { return Y + Heigh; }
            set { Y = value - Heigh; }
        }
        /// <summary>
        /// Setting a centre keeps the size, e.g. Heigh 40 and VerticalCenter = 50 gives Y = 30.
        /// </summary>
        public float VerticalCenter
        {
            get { return Y + Heigh / 2; }
            set { Y = value - Heigh / 2; }
        }
        public float HorizontalCenter
        {
            get { return X + Width / 2; }
            set { X = value - Width / 2; }
        }

        public ItemState State
        {
            get { return this.state; }
            set { this.state = value; }
        }

        public void MoveTo(float cx, float cy)
        {
            this.X = cx;
            this.Y = cy;
        }

        /// <summary>
        /// RectangleF.Contains counts the left and top edges as inside and the right and bottom
        /// edges as outside.
        /// </summary>
        public bool IsIn(float cx, float cy)
        {
            return Rect.Contains(cx, cy);
        }

        /// <summary>
        /// Writes the fields directly, so graphics are not rescaled.
        /// </summary>
        public PointF Location
        {
            get { return new PointF(x, y); } 
            set { x = value.X; y = value.Y; }
        }
        public Point CursorHandle
        {
            get { return cursorHandle; }
            set { cursorHandle = value; }
        }
        public SizeF Size
        {
            get { return new SizeF(this.w, this.h); }
            set { this.w = value.Width; this.h = value.Height;
                ResizeContents();
            }
        }
        public RectangleF Rect
        {
            get { return new RectangleF(this.x, this.y, this.w, this.h); }
            set { this.x = value.X; this.y = value.Y; this.w = value.Width; this.h = value.Height;
                ResizeContents();
            }
        }
        /// <summary>
        /// Applies the offset as given, with no snapping or bounds check, so the item can reach
        /// negative coordinates.
        /// </summary>
        public void MoveBy(float dx, float dy)
        {

            Location = new PointF(Location.X + dx, Location.Y + dy);
        }
        /// <summary>
        /// Snapping truncates toward zero: nx = 23 with snap 10 gives 20, and nx = -7 gives 0. A
        /// snap of 0 keeps the exact position. The result is always true.
        /// </summary>
        public bool MoveBy(float dx, float dy, float snap)
        {
            float nx = Location.X + dx;
            float ny = Location.Y + dy;
            if (snap != 0)
            {
                int sx = (int)(nx / snap);
                int sy = (int)(ny / snap);
                nx = sx * snap;
                ny = sy * snap;
            }
            Location = new PointF(nx, ny);
            return true;
        }

        /// <summary>
        /// Returns false without changing anything when the new top-left would be negative or
        /// either side, once snapped, is under 15.
        /// </summary>
        bool setRect(float x, float y, float w, float h, float snap)
        {
            // The origin is checked before snapping and is never snapped itself; only the width
            // and height are.
            if (x < 0 || y < 0)
            {
                return false;
            }
            if (snap != 0)
            {
                // Snapping truncates toward zero, so the size only shrinks to a grid step, e.g. w
                // = 37, snap = 5 gives 35. The minimum is checked on the snapped size.
                h = (((int)(h / snap))) * snap;
                w = (((int)(w / snap))) * snap;
            }
            if (w < 15 || h < 15)
            {
                return false;
            }
            // Heigh and Width each call ResizeContents, so graphics see the final size after the
            // second write.
            Location = new PointF(x, y);
            Heigh = h;
            Width = w;
            return true;
        }

        //absolute coordinates
        public float AbsoluteLeft
        {
            // Union of the item's own box with every graphic's box, e.g. Left 10 with graphics at
            // 4 and 12 gives 4. The text item does not count.
            get
            {
                if (images.Count() == 0)
                {
                    return this.Left;
                }
                else
                {
                    return Math.Min(this.Left, images.Min(a => a.Left));
                }
            }
        }
        public float AbsoluteRight
        {
            get
            {
                if (images.Count() == 0)
                {
                    return this.Right;
                }
                else
                {
                    return Math.Max(this.Right, images.Max(a => a.Right));
                }
            }
        }
        public float AbsoluteTop
        {
            get
            {
                if (images.Count() == 0)
                {
                    return this.Top;
                }
                else
                {
                    return Math.Min(this.Top, images.Min(a => a.Top));
                }
            }
        }
        public float AbsoluteBottom
        {
            get
            {
                if (images.Count() == 0)
                {
                    return this.Bottom;
                }
                else
                {
                    return Math.Max(this.Bottom, images.Max(a => a.Bottom));
                }
            }
        }

        /// <summary>
        /// Each graphic fits itself to the current Width and Heigh through ObeyRatio; X and Y are
        /// not passed.
        /// </summary>
        public void ResizeContents()
        {
            foreach (SubImage image in this.images)
            {
                image.ObeyRatio(Width, Heigh);
            }

                
            
        }
        /// <summary>
        /// Each mode moves only the dragged edges and keeps the opposite ones fixed, e.g. T with dy
        /// = 5 on Y = 10, Heigh = 40 asks setRect for Y = 15, Heigh = 35. When setRect refuses, or
        /// the mode matches no case, nothing changes and the result is false, but ResizeContents
        /// still runs.
        /// </summary>
        public bool ResizeBy(ResizerMode mode, float dx, float dy, float snap)
        {
            bool success = false;
            switch (mode)
            {
                case ResizerMode.T:
                    
                    success = setRect(Location.X, Location.Y + dy, Width, Heigh - dy, snap);
                    break;
                case ResizerMode.B:
                    success = setRect(Location.X, Location.Y, Width, Heigh + dy, snap);
                    break;
                case ResizerMode.L:
                    success = setRect(Location.X + dx, Location.Y, Width - dx, Heigh, snap);
                    break;
                case ResizerMode.R:
                    success = setRect(Location.X, Location.Y, Width + dx, Heigh, snap);
                    break;
                case ResizerMode.TR:
                    success = setRect(Location.X, Location.Y + dy, Width + dx, Heigh - dy, snap);
                    break;
                case ResizerMode.BR:
                    success = setRect(Location.X, Location.Y, Width + dx, Heigh + dy, snap);
                    break;
                case ResizerMode.TL:
                    success = setRect(Location.X + dx, Location.Y + dy, Width - dx, Heigh - dy, snap);
                    break;
                case ResizerMode.BL:
                    success = setRect(Location.X + dx, Location.Y, Width - dx, Heigh + dy, snap);
                    break;
            }
            ResizeContents();
            return success;
        }
        

        /// <summary>
        /// Newtonsoft calls the parameterless constructor and then the public setters, so defaults
        /// stay for absent values and an Image path is loaded from disk while reading.
        /// </summary>
        public static BoardItem fromJSON(string str)
        {
            return JsonConvert.DeserializeObject<BoardItem>(str);
        }

        /// <summary>
        /// Under Newtonsoft's defaults only public properties are written, so the private images
        /// list and textItem are not included.
        /// </summary>
        public string toJSON()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
