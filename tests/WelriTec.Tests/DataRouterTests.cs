/*
 * Tests DataRouter against a folder tree built for the test and deleted after it. They also open
 * MainWindow's symbol and template libraries and check their results. A further test paints the
 * custom controls in a shown form and checks pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenbeNor;
using WelriTec;
using Xunit;

namespace WelriTec.Tests
{
    public class DataRouterTests
    {
        [Fact]
        public void Package_ListFindHasEntryAndGetStream()
        {
            // A random folder under the temp path keeps runs apart. It is deleted in finally even
            // when an assertion fails.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Package P1 holds kot.png and Sub/Kotek.png, and P2 holds kotara.png. Each file holds
            // text that can be read back from its stream.
            Directory.CreateDirectory(Path.Combine(root, "P1", "Sub"));
            Directory.CreateDirectory(Path.Combine(root, "P2"));
            File.WriteAllText(Path.Combine(root, "P1", "kot.png"), "kot");
            File.WriteAllText(Path.Combine(root, "P1", "Sub", "Kotek.png"), "kotek");
            File.WriteAllText(Path.Combine(root, "P2", "kotara.png"), "kotara");
            try
            {
                DataRouter router = new DataRouter(root);
                // Sorted, because GetDirectories promises no order.
                Assert.Equal(new[] { "P1", "P2" }, router.getPackagesNames().OrderBy(a => a));

                // list gives only P1's own folders and files, not nested ones. Their paths are
                // relative to the root and joined with '/'.
                var entries = router.list(DataRouter.PKG_PREFIX + "P1").OrderBy(a => a.name).ToList();
                Assert.Equal(new[] { "kot.png", "Sub" }, entries.Select(a => a.name));
                Assert.Equal(new[] { "P1/kot.png", "P1/Sub" }, entries.Select(a => a.path));
                Assert.Equal(new[] { false, true }, entries.Select(a => a.isDir));
                // The bare prefix maps to the root itself, which list answers with an empty list
                // rather than the packages.
                Assert.Empty(router.list(DataRouter.PKG_PREFIX));

                // The search is case-blind and recursive within P1: "KOT" finds kot.png and
                // Sub/Kotek.png. It does not find P2's kotara.png.
                Assert.Equal(new[] { "P1/kot.png", "P1/Sub/Kotek.png" }, router.find(DataRouter.PKG_PREFIX + "P1/KOT").Select(a => a.path).OrderBy(a => a));

                Assert.True(router.HasEntry(DataRouter.PKG_PREFIX + "P1/Sub/Kotek.png"));
                Assert.False(router.HasEntry(DataRouter.PKG_PREFIX + "P1/pies.png"));
                // getStream returns the file's bytes.
                Assert.Equal("kotek", new StreamReader(router.getStream(DataRouter.PKG_PREFIX + "P1/Sub/Kotek.png")).ReadToEnd());

                // A root that doesn't exist gives an empty array, not an exception.
                Assert.Empty(new DataRouter(Path.Combine(root, "none")).getPackagesNames());
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SymbolSearch_CountsTheMatchingSymbolsOfAllPackages()
        {
            using (MainWindow w = new MainWindow())
            {
                LibSearchResults library = LibSearchResults.showLibrary(w, "O");
                // The description label is found by control name anywhere in the library window.
                Assert.Equal("Pasujących symboli: 3", library.Controls.Find("description", true).Single().Text);
                // A grid narrower than one symbol lays out without an error.
                Exception thrown = null;
                // Any exception reported through Application.ThreadException while the narrow
                // width is laid out is recorded, and none may occur.
                ThreadExceptionEventHandler caught = (s, a) => thrown = a.Exception;
                Application.ThreadException += caught;
                library.Controls.Find("overPanel", true).Single().Width = 100;
                Application.ThreadException -= caught;
                Assert.Null(thrown);
                library.Hide();
            }
        }

        [Fact]
        public void TemplateThumbnail_ClickLoadsItsBoard()
        {
            using (MainWindow w = new MainWindow())
            {
                TemplateLibrary library = TemplateLibrary.showLibrary(w);
                // The template library's first control must hold exactly one thumbnail.
                TemplateThumbViewer thumb = (TemplateThumbViewer)library.Controls[0].Controls.Cast<Control>().Single();
                // OnMouseClick is protected, so a left click at (5, 5) is simulated by reflection.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(thumb, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });

                // The click hides the library and loads the template's board.
                Assert.False(library.Visible);
                Assert.Equal(new[] { "dom", "kot", "pies" }, w.getItems().Select(a => a.Text));
                // The first item's picture has been loaded.
                Assert.NotNull(w.getItems()[0].GetGraphics().Single().Image);
            }
        }

        [Fact]
        public void Controls_ConstructAndPaintUnderMono()
        {
            using (Form form = new Form())
            {
                ItemBackgroundPanel panel = new ItemBackgroundPanel { FillColor = Color.Red, Size = new Size(100, 60) };
                FlatNumerator numerator = new FlatNumerator { Minimum = 0, Maximum = 4, Begin = 10, End = 10, Size = new Size(220, 20) };
                form.Controls.AddRange(new Control[] { panel, numerator, new TransparentPanel(), new TransparentTableLayoutPanel() });
                // Showing the form creates the controls' handles before DrawToBitmap is called.
                form.Show();
                foreach (Control c in form.Controls)
                    using (Bitmap bmp = new Bitmap(c.Width, c.Height))
                        c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));

                using (Bitmap bmp = new Bitmap(100, 60))
                {
                    panel.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 60));
                    // The panel's centre pixel must be its fill colour.
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(50, 30).ToArgb());
                }

                // Minimum equals Maximum, so the numerator draws a single label.
                numerator.Maximum = 0;
                using (Bitmap bmp = new Bitmap(220, 20))
                {
                    numerator.DrawToBitmap(bmp, new Rectangle(0, 0, 220, 20));
                    // The one label stands centred on Begin.
                    var dark = Enumerable.Range(0, 220 * 20).Where(i => bmp.GetPixel(i % 220, i / 220).R < 100).Select(i => i % 220).ToList();
                    // The text's horizontal span must include x = 10, the Begin value.
                    Assert.InRange(10, dark.Min(), dark.Max());
                }
            }
        }
    }
}
