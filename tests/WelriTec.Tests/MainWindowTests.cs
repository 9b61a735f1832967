/*
 * Exercises the main window's board editing by calling its mouse and menu handlers directly, with
 * a null sender, and then checking item positions, sizes, selection and the item list. Items are
 * put on the board with the shared Add helper from SerializerTests. Millimetre coordinates are
 * turned into the mouse pixels the board handlers expect, so each drag can be traced in page
 * units. The save and open tests go through real temporary files and move the Pakiety folder
 * aside, so pictures can only come from the saved file.
 */
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using WelriTec;
using Xunit;
using static WelriTec.Tests.SerializerTests;

namespace WelriTec.Tests
{
    public class MainWindowTests
    {
        // The page is drawn 20 pixels in, 3 pixels a millimetre.
        static MouseEventArgs At(float x, float y)
        {
            // Example: At(20, 20) gives the pixel (80, 80), and At(50, 50) gives (170, 170).
            return new MouseEventArgs(MouseButtons.Left, 1, (int)(20 + x * 3), (int)(20 + y * 3), 0);
        }

        /// <summary>
        /// One full left-button gesture: press, a single move and release, all in millimetres with
        /// the move given as an offset.
        /// </summary>
        static void Drag(MainWindow w, float x, float y, float dx, float dy)
        {
            w.board_MouseDown(null, At(x, y));
            w.board_MouseMove(null, At(x + dx, y + dy));
            w.board_MouseUp(null, At(x + dx, y + dy));
        }

        [Fact]
        public void Paste_AddsTheCopiedItemsWithTheirPictures()
        {
            using (MainWindow w = new MainWindow())
            {
                // Only the first item is selected, so only it is copied.
                Add(w, 10, 10, "kot", "pkg://Przyklad/kot.png").State = ItemState.Selected;
                Add(w, 60, 10, "dom");
                w.copy_Click(null, null);
                w.paste_Click(null, null);

                Assert.Equal(3, w.getItems().Count);
                // The pasted copy is appended last and is then the only selected item, so the
                // original is deselected.
                IBoardItem pasted = w.GetSelectedItems().Single();
                Assert.Same(w.getItems()[2], pasted);
                Assert.Equal("kot", pasted.Text);
                Assert.NotNull(pasted.GetGraphics().Single().Image);

                // With nothing selected, copy then paste must leave the count at three.
                w.getItems().ForEach(a => a.State = ItemState.Normal);
                w.copy_Click(null, null);
                w.paste_Click(null, null);
                Assert.Equal(3, w.getItems().Count);
            }
        }

        [Fact]
        public void Drag_MovesTheSelectionBySnappedSteps()
        {
            using (MainWindow w = new MainWindow())
            {
                BoardItem a = Add(w, 10, 10, "a");
                BoardItem b = Add(w, 60, 10, "b");
                // Pressing at (20, 20) mm lands inside a, which spans 10 to 50 mm. The 7 by 3 mm
                // move comes out as 5 by 0, so a ends at (15, 10), b stays put and a becomes
                // selected.
                Drag(w, 20, 20, 7, 3);
                Assert.Equal(new PointF(15, 10), a.Location);
                Assert.Equal(new PointF(60, 10), b.Location);
                Assert.Equal(new[] { a }, w.GetSelectedItems());

                // A click on empty page, with no movement, clears the selection.
                Drag(w, 100, 100, 0, 0);
                Assert.Empty(w.GetSelectedItems());

                // 45 pixels are 15 mm, three grid steps, for every selected item.
                a.MoveTo(10, 10);
                a.State = b.State = ItemState.Selected;
                // Pixel (81, 50) is about (20.3, 10) mm, inside a. Because both items are already
                // selected, both follow the move.
                w.board_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, 81, 50, 0));
                w.board_MouseMove(null, new MouseEventArgs(MouseButtons.Left, 1, 126, 50, 0));
                Assert.Equal(new PointF(25, 10), a.Location);
                Assert.Equal(new PointF(75, 10), b.Location);
            }
        }

        [Fact]
        public void GripDrag_ResizesAndKeepsTheLastSizeWhenRefused()
        {
            using (MainWindow w = new MainWindow())
            {
                BoardItem a = Add(w, 10, 10, "a");
                a.State = ItemState.Selected;
                // (50, 50) mm is the bottom-right corner of a's default 40 by 40 rect, so this
                // press grabs the resize grip.
                w.board_MouseDown(null, At(50, 50));
                // A 6 by 8 mm pull is expected to leave the rect at 45 by 45.
                w.board_MouseMove(null, At(56, 58));
                Assert.Equal(new RectangleF(10, 10, 45, 45), a.Rect);
                // Pulling back to x = 20 asks for a size the window refuses, and the test expects
                // the last accepted rect to stay.
                w.board_MouseMove(null, At(20, 50));
                Assert.Equal(new RectangleF(10, 10, 45, 45), a.Rect);
                w.board_MouseUp(null, At(20, 50));
            }
        }

        [Fact]
        public void Align_SnapsTheSelectionOnly()
        {
            using (MainWindow w = new MainWindow())
            {
                // Neither item sits on the grid: a is at (12, 13) and b at (67, 18).
                BoardItem a = Add(w, 12, 13, "a");
                BoardItem b = Add(w, 67, 18, "b");
                a.State = ItemState.Selected;
                w.align_Click(null, null);
                // Only the selected item a is snapped, to (10, 10).
                Assert.Equal(new PointF(10, 10), a.Location);
                Assert.Equal(new PointF(67, 18), b.Location);
            }
        }

        [Fact]
        public void PassToEditor_FillsTheSelectedItemOrANewOne()
        {
            using (MainWindow w = new MainWindow())
            {
                // The board is empty, so a new selected item is made, with its text taken from the
                // file name without the extension.
                w.passToEditor("pkg://Przyklad/kot.png");
                IBoardItem made = w.GetSelectedItems().Single();
                Assert.Equal("kot", made.Text);

                // With that item still selected, the second path refills the same item instead of
                // adding one.
                w.passToEditor("pkg://Przyklad/Zwierzeta/pies.png");
                Assert.Same(made, w.getItems().Single());
                Assert.Equal("pies", made.Text);
                SubImage img = made.GetGraphics().Single();
                Assert.Equal("pkg://Przyklad/Zwierzeta/pies.png", img.Path);
                Assert.NotNull(img.Image);
            }
        }

        [Fact]
        public void SaveThenOpen_TakesThePicturesFromTheFile()
        {
            string file = Path.GetTempFileName();
            string pakiety = Path.Combine(Path.GetDirectoryName(typeof(MainWindow).Assembly.Location), "Pakiety");
            using (MainWindow w = new MainWindow())
            using (MainWindow opened = new MainWindow())
            {
                w.BoardSize = new SizeF(210, 297);
                Add(w, 25, 30, "kot", "pkg://Przyklad/kot.png");
                Assert.True(w.SaveBoard(file));

                // With the package folder moved away, the picture has to be read from the saved
                // board file itself.
                Directory.Move(pakiety, pakiety + ".off");
                try
                {
                    // Load, copy, paste and save again check that a pasted item also carries its
                    // picture into the next file.
                    Assert.True(opened.LoadBoard(file));
                    opened.getItems()[0].State = ItemState.Selected;
                    opened.copy_Click(null, null);
                    opened.paste_Click(null, null);
                    Assert.True(opened.SaveBoard(file));
                    Assert.True(w.LoadBoard(file));
                }
                finally
                {
                    // The folder is restored even when an assertion inside the try fails, so later
                    // tests can still find it.
                    Directory.Move(pakiety + ".off", pakiety);
                }
                Assert.Equal(new SizeF(210, 297), w.BoardSize);
                Assert.Equal(new PointF(25, 30), w.getItems()[0].Rect.Location);
                Assert.Equal(2, w.getItems().Count);
                Assert.All(w.getItems(), item => Assert.Equal("kot", item.Text));
                Assert.All(w.getItems(), item => Assert.NotNull(item.GetGraphics().Single().Image));
            }
            File.Delete(file);
        }

        [Fact]
        public void Open_AFileThatIsNotABoardLeavesTheBoard()
        {
            string file = Path.GetTempFileName();
            using (MainWindow w = new MainWindow())
            {
                Add(w, 10, 10, "a");
                // Plain text is rejected first.
                File.WriteAllText(file, "not a board");
                Assert.False(w.LoadBoard(file));

                // Then a zip holding a description entry that LoadBoard still refuses.
                using (ZipArchive zip = new ZipArchive(File.Create(file), ZipArchiveMode.Create))
                using (StreamWriter s = new StreamWriter(zip.CreateEntry(FileContent.DESCRIPTION).Open()))
                    s.Write("{\"OrigX\":1,\"OrigY\":1,\"Width\":100,\"Heigh\":100,\"Items\":[{\"Text\":\"x\"}]}");
                Assert.False(w.LoadBoard(file));

                // After both failed loads, the item, the default 297 by 210 page and the zero
                // origin are unchanged.
                Assert.Equal("a", w.getItems().Single().Text);
                Assert.Equal(new SizeF(297, 210), w.BoardSize);
                Assert.Equal(PointF.Empty, w.BoardOrigin);
            }
            File.Delete(file);
        }
    }
}
