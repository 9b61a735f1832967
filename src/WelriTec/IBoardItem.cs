/*
 * The contract for one framed item, which MainWindow paints, selects, drags and resizes. The item
 * is a rectangle in board units with a frame, a fill and centred text. Paint draws its pictures
 * and text offset from the item's X and Y.
 */
using System.Collections.Generic;
using System.Drawing;

namespace WelriTec
{
    public interface IBoardItem
    {
        string Text { get; set; }
        string FontName { get; set; }
        float TextHeight { get; set; }
        Color TextColor { get; }
        Font DrawableFont { get; }
        float X { get; set; }
        float Y { get; set; }
        float Width { get; set; }
        float Heigh { get; set; }
        float FrameWidth { get; set; }
        float CornerRadius { get; set; }
        Color BorderColor { get; set; }
        Color FillColor { get; set; }
        float HorizontalCenter { get; }
        float VerticalCenter { get; }
        RectangleF Rect { get; set; }
        ItemState State { get; set; }

        List<SubImage> getImages();
        List<SubImage> GetGraphics();
        SubImage GetText();
        void SetText(SubImage tx);
        void addImage(SubImage image);
        bool IsIn(float cx, float cy);
        /// <summary>
        /// The snap is a grid step; MainWindow passes GRID and ignores the result here.
        /// </summary>
        bool MoveBy(float dx, float dy, float snap);
        /// <summary>
        /// False means the size was refused; board_MouseMove then puts back the item's last Rect.
        /// </summary>
        bool ResizeBy(ResizerMode mode, float dx, float dy, float snap);
        void ResizeContents();
    }
}
