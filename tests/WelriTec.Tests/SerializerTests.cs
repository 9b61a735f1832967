/*
 * Checks that boards and single items survive SymbolSerializer's round trips, that only selected
 * items are written for the clipboard, and that picture paths are collected without repeats. It
 * also checks that Encryption round-trips text and bytes, and that Activator asks for activation
 * under two conditions: when the stored code is missing, and when a code is stored. The Add helper
 * is shared with MainWindowTests through a static import.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelriTec;
using Xunit;

namespace WelriTec.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// Puts an item straight into the board's list, bypassing any command or selection logic. A
        /// SubImage is attached only when a picture path is given, and the item is returned so
        /// tests can set its state or colour.
        /// </summary>
        internal static BoardItem Add(MainWindow board, float x, float y, string text, string picture = null)
        {
            BoardItem item = new BoardItem();
            item.MoveTo(x, y);
            item.Text = text;
            if (picture != null)
            {
                SubImage img = new SubImage();
                img.Path = picture;
                item.addImage(img);
            }
            board.getItems().Add(item);
            return item;
        }

        [Fact]
        public void Board_RoundTripsItemsAndPage()
        {
            using (MainWindow board = new MainWindow())
            using (MainWindow other = new MainWindow())
            {
                board.BoardOrigin = new PointF(5, 6);
                board.BoardSize = new SizeF(210, 297);
                Add(board, 10, 20, "kot", "pkg://Przyklad/kot.png").BorderColor = Color.Red;
                Add(board, 60, 20, "dom");

                // Serialize is given the source window and Unserialize the target one. The test
                // then expects the page origin and size to be carried over as well as the items.
                var items = SymbolSerializer.Unserialize(other, SymbolSerializer.Serialize(board));

                Assert.Equal(new PointF(5, 6), other.BoardOrigin);
                Assert.Equal(new SizeF(210, 297), other.BoardSize);
                Assert.Equal(new[] { "kot", "dom" }, items.Select(a => a.Text));
                // An item made by Add gets a 40 by 40 rect at its location.
                Assert.Equal(new RectangleF(60, 20, 40, 40), items[1].Rect);
                // Compared through ToArgb because Color equality also compares whether the colour
                // is a named one, which a colour rebuilt from its value is not.
                Assert.Equal(Color.Red.ToArgb(), items[0].BorderColor.ToArgb());
                Assert.Equal("pkg://Przyklad/kot.png", items[0].GetGraphics().Single().Path);
                Assert.Empty(items[1].GetGraphics());
            }
        }

        [Fact]
        public void Item_RoundTrips()
        {
            BoardItem item = new BoardItem();
            item.Rect = new RectangleF(1, 2, 30, 35);
            item.FontName = "Courier New";
            item.TextHeight = 6;
            // The cast selects the single-item overload of Serialize instead of the board one.
            IBoardItem back = SymbolSerializer.UnserializeItem(SymbolSerializer.Serialize((IBoardItem)item));
            Assert.Equal(item.Rect, back.Rect);
            Assert.Equal("Courier New", back.FontName);
            Assert.Equal(6, back.TextHeight);
        }

        [Fact]
        public void Selected_AreTheOnlyOnesWrittenAndKeepThePage()
        {
            using (MainWindow board = new MainWindow())
            {
                Add(board, 10, 10, "a");
                Add(board, 60, 10, "b").State = ItemState.Selected;
                SizeF page = board.BoardSize;

                // Only b is written, and reading it back neither changes the page nor adds items
                // to the board.
                var items = SymbolSerializer.UnserializeItems(board, SymbolSerializer.SerializeSelected(board));

                Assert.Equal("b", items.Single().Text);
                Assert.Equal(page, board.BoardSize);
                Assert.Equal(2, board.getItems().Count);
            }
        }

        [Fact]
        public void GetFiles_ListsEachPictureOnce()
        {
            using (MainWindow board = new MainWindow())
            {
                Add(board, 0, 0, "a", "pkg://P/a.png");
                Add(board, 50, 0, "b", "pkg://P/a.png");
                Add(board, 100, 0, "c", "pkg://P/c.png");
                // An empty path must not appear in the list, and a.png is used twice but listed
                // once.
                Add(board, 150, 0, "d", "");
                // Sorted, so the comparison does not depend on the order GetFiles returns.
                Assert.Equal(new[] { "pkg://P/a.png", "pkg://P/c.png" }, SymbolSerializer.GetFiles(board).OrderBy(a => a));
            }
        }

        [Fact]
        public void Encryption_RoundTrips()
        {
            // Letters beyond ASCII check that the text path keeps them intact.
            string text = "Zażółć gęślą jaźń";
            string secret = Encryption.Encrypt(text);
            Assert.NotEqual(text, secret);
            Assert.Equal(text, Encryption.Decrypt(secret));

            // 250 is above 127, so the byte path must keep the full byte range.
            byte[] bytes = { 1, 2, 3, 250 };
            MemoryStream back = new MemoryStream();
            Encryption.Decrypt(Encryption.Encrypt(bytes)).CopyTo(back);
            Assert.Equal(bytes, back.ToArray());
        }

        static void ClearCode()
        {
            // CreateSubKey opens the key or creates it, and the false argument keeps DeleteValue
            // quiet when ACode is absent.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey("Software\\Valnoza S.C.\\MOWik Print 1.0"))
                k.DeleteValue("ACode", false);
        }

        [Fact]
        public void NeedsActivation_WithNoCodeAndWithARefusedCode()
        {
            ClearCode();
            try
            {
                Assert.True(Activator.NeedsActivation());
                // Stores the machine identifier itself as the code, and the test expects this to
                // be refused too.
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Valnoza S.C.\\MOWik Print 1.0", "ACode", Licencing.GetUniqueID(null));
                Assert.True(Activator.NeedsActivation());
            }
            finally
            {
                // Removes the code again so the next run starts with no code.
                ClearCode();
            }
        }
    }
}
