/*
 * Tests BoardItem's snapped moves, its resizing from each grip and the limits on size and place.
 * It also tests SubImage's kept ratio, the item's bounds with its pictures, the item's copy and
 * JSON round trip, and ItemsDistributor2's traced choice. Parallel runs are turned off for the
 * assembly because the distribution test hooks the process-wide Trace.Listeners, which other tests
 * running at the same time could write into.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WelriTec;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelriTec.Tests
{
    public class BoardItemTests
    {
        /// <summary>
        /// A new item moved to (x, y); the assertions below show that its default size is 40 by 40.
        /// </summary>
        static BoardItem Item(float x, float y)
        {
            BoardItem item = new BoardItem();
            item.MoveTo(x, y);
            return item;
        }

        [Fact]
        public void Distribute_RanksOneRowOfThreeAsThreeColumns()
        {
            // Trace output is captured through a temporary listener. It is removed in finally, so
            // a failing Distribute leaves no listener behind.
            StringWriter traced = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(traced);
            Trace.Listeners.Add(listener);
            try
            {
                ItemsDistributor2.Distribute(new List<IBoardItem> { Item(0, 0), Item(40, 0), Item(80, 0) });
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // Only the traced winner line is checked, not where the items end up.
            Assert.Contains("winner is: 320 [3, 1]", traced.ToString());
        }

        [Fact]
        public void MoveBy_SnapsThePlaceReachedOrMovesExactlyWithoutSnap()
        {
            BoardItem item = Item(10, 10);
            // From (10, 10) the place reached is (23.7, 12.5), and it lands on (20, 10): for each
            // coordinate this is the multiple of 5 at or below it.
            Assert.True(item.MoveBy(13.7f, 2.5f, 5));
            Assert.Equal(new PointF(20, 10), item.Location);

            // A snap of 0 moves exactly: 20 + 1.5 and 10 − 2.5.
            Assert.True(item.MoveBy(1.5f, -2.5f, 0));
            Assert.Equal(new PointF(21.5f, 7.5f), item.Location);
        }

        [Theory]
        [InlineData(ResizerMode.T, 100, 90, 40, 50)]
        [InlineData(ResizerMode.B, 100, 100, 40, 50)]
        [InlineData(ResizerMode.L, 90, 100, 50, 40)]
        [InlineData(ResizerMode.R, 100, 100, 50, 40)]
        [InlineData(ResizerMode.TR, 100, 90, 50, 50)]
        [InlineData(ResizerMode.BR, 100, 100, 50, 50)]
        [InlineData(ResizerMode.TL, 90, 90, 50, 50)]
        [InlineData(ResizerMode.BL, 90, 100, 50, 50)]
        public void ResizeBy_EachGripMovesItsEdges(ResizerMode mode, float x, float y, float w, float h)
        {
            BoardItem item = Item(100, 100);
            // Left-side grips get a negative dx and top grips a negative dy, so every grip grows
            // the 40 by 40 item outward by 10. For example, T gives y 90 and height 50.
            float dx = mode == ResizerMode.L || mode == ResizerMode.TL || mode == ResizerMode.BL ? -10 : 10;
            float dy = mode == ResizerMode.T || mode == ResizerMode.TL || mode == ResizerMode.TR ? -10 : 10;
            // Steps of 10 are whole multiples of the grid of 5, so snapping leaves the expected
            // rectangle unchanged.
            Assert.True(item.ResizeBy(mode, dx, dy, 5));
            Assert.Equal(new RectangleF(x, y, w, h), item.Rect);
        }

        [Fact]
        public void ResizeBy_RefusesASideUnder15AndANegativeTopLeft()
        {
            BoardItem item = Item(2, 2);
            // Width 40 − 26 = 14 falls under the minimum of 15 and is refused.
            Assert.False(item.ResizeBy(ResizerMode.R, -26, 0, 5));
            Assert.False(item.ResizeBy(ResizerMode.B, 0, -26, 5));
            // Moving the top-left corner by −5 would put it at (−3, −3), so this is refused too.
            Assert.False(item.ResizeBy(ResizerMode.TL, -5, -5, 5));
            // None of the refused resizes changed the item.
            Assert.Equal(new RectangleF(2, 2, 40, 40), item.Rect);

            // 40 − 25 = 15 is accepted, so 15 itself is an allowed side.
            Assert.True(item.ResizeBy(ResizerMode.R, -25, 0, 5));
            Assert.Equal(15, item.Width);
        }

        [Fact]
        public void SubImageResize_KeepsItsRatio()
        {
            SubImage img = new SubImage();
            // The assertions show that a ratio of 2 keeps the width twice the height, whichever
            // edge is dragged.
            img.setRatio(2);
            Assert.True(img.ResizeBy(ResizerMode.R, 12, 0));
            Assert.Equal(40, img.Width);
            Assert.Equal(20, img.Heigh);
            Assert.True(img.ResizeBy(ResizerMode.B, 0, 10));
            Assert.Equal(30, img.Heigh);
            Assert.Equal(60, img.Width);

            SubImage unloaded = new SubImage();
            // An image with no ratio set keeps its height at DEF_H.
            unloaded.ObeyRatio(40, 40);
            Assert.Equal(SubImage.DEF_H, unloaded.Heigh);
        }

        [Fact]
        public void AbsoluteBounds_AreTheUnionWithThePictures()
        {
            BoardItem item = Item(10, 20);
            Assert.Equal(10, item.AbsoluteLeft);
            Assert.Equal(60, item.AbsoluteBottom);

            SubImage img = new SubImage();
            img.Location = new PointF(-5, 50);
            item.addImage(img);
            // Left −5 and bottom 78 now come from the picture; top 20 and right 10 + 40 = 50 still
            // come from the item.
            Assert.Equal(-5, item.AbsoluteLeft);
            Assert.Equal(20, item.AbsoluteTop);
            Assert.Equal(50, item.AbsoluteRight);
            Assert.Equal(78, item.AbsoluteBottom);
        }

        [Fact]
        public void CopyAndJson_KeepTheItem()
        {
            BoardItem item = Item(15, 25);
            item.Text = "dom";
            item.FillColor = Color.Yellow;
            item.CornerRadius = 5;
            SubImage img = new SubImage();
            img.Path = "pkg://Przyklad/dom.png";
            item.addImage(img);

            // The copy is a separate object that keeps the rectangle, text, fill, picture path and
            // a text sub-image.
            IBoardItem copy = item.Copy();
            Assert.NotSame(item, copy);
            Assert.Equal(new RectangleF(15, 25, 40, 40), copy.Rect);
            Assert.Equal("dom", copy.Text);
            // Colours are compared by ARGB because Color equality also compares whether the colour
            // is a named one.
            Assert.Equal(Color.Yellow.ToArgb(), copy.FillColor.ToArgb());
            Assert.Equal(img.Path, copy.GetGraphics()[0].Path);
            Assert.NotNull(copy.GetText());

            BoardItem back = BoardItem.fromJSON(item.toJSON());
            Assert.Equal(item.Rect, back.Rect);
            Assert.Equal("dom", back.Text);
            Assert.Equal(5, back.CornerRadius);
            // The item parsed from JSON has a null Image.
            Assert.Null(back.Image);
        }
    }
}
