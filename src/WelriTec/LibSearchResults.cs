/*
 * Shows the symbol packages reached through DataRouter as a grid of thumbnail tiles, painted by
 * hand on a double-buffered panel that sits inside a scrolling panel. Both setPath (browse a
 * folder) and find (search every package) refill the shared items list, then call rethink to size
 * the panel for the new count and invalidate it. The paint handler draws only the rows that meet
 * the clip rectangle, and the mouse handlers map pixels back to item indexes using the same tile
 * grid. Clicking a folder tile browses into it, while clicking a symbol tile passes its path to
 * the owner's passToEditor and hides the window. Closing the window only hides it, so the single
 * instance keeps its state.
 */
using FenbeNor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace WelriTec {
    public partial class LibSearchResults : Form {
        MainWindow owner;
        /// <summary>
        /// Single shared instance, created on the first getInstance call; the owner given on later
        /// calls is ignored.
        /// </summary>
        private static LibSearchResults symbolLibrary;

        public static LibSearchResults getInstance(MainWindow o) {
            if(symbolLibrary == null) {
                symbolLibrary = new LibSearchResults(o);
            }
            return symbolLibrary;
        }
        /// <summary>
        /// Setting filter.Text also fires filter_TextChanged, so the phrase becomes the mask as
        /// well; a null phrase only shows and focuses the window.
        /// </summary>
        public static LibSearchResults showLibrary(MainWindow o, String phrase) {
            getInstance(o);
            symbolLibrary.Show();
            symbolLibrary.Activate();
            symbolLibrary.FocusFilter();

            if (phrase != null) {
                symbolLibrary.filter.Text = phrase;
                symbolLibrary.find(phrase);
            }

            return symbolLibrary;
        }
        public void FocusFilter() {
            filter.Focus();
            filter.SelectAll();
        }

        /// <summary>
        /// Tiles in display order; index i is drawn at row i / cols and column i % cols.
        /// </summary>
        List<ResultItem> items = new List<ResultItem>();

        /// <summary>
        /// Values from the last rethink, compared so the panel is only resized when the column
        /// count or item count has changed.
        /// </summary>
        int cols;
        int rows;
        int lastItemsCount;
        /// <summary>
        /// Name-prefix filter that setPath applies (case-sensitive StartsWith); empty or "*"
        /// disables it, and edits only take effect on the next setPath call.
        /// </summary>
        string mask = "";
        Pen framePen = Pens.Gray;
        Font font = new Font("Arial", 10);
        Brush brush = Brushes.Black;
        Brush selectedBrush = Brushes.Gray;
        StringFormat sf = new StringFormat();
        Pen selectedFramePen;
        Image folder_icon;
        /// <summary>
        /// Folder thumbnail file name; it is shown as the folder's image and never listed as a
        /// symbol.
        /// </summary>
        string THUMB = "THUMB.png";
        /// <summary>
        /// Weak references keyed by store path, so the garbage collector may reclaim loaded images
        /// and getImage reloads them when Target is null.
        /// </summary>
        Dictionary<string, WeakReference> imageCache = new Dictionary<string, WeakReference>();

        /// <summary>
        /// Tile geometry: itemImageX = (128 - 80) / 2 = 24, itemLabelY = 13 + 80 + 4 = 97,
        /// itemLabelH = 140 - 97 = 43, itemLabelW = 116, itemLabelX = 6.
        /// </summary>
        static int itemW = 128;
        static int itemH = 140;
        static int itemImageW = 80;
        static int itemImageH = 80;
        static int itemImageX = (itemW - itemImageW) / 2;
        static int itemImageY = 13;
        static int itemLabelW = itemW - 12;
        static int itemLabelY = itemImageY + itemImageH + 4;
        static int itemLabelH = itemH - itemLabelY;
        static int itemLabelX = (itemW - itemLabelW) / 2;

        public LibSearchResults(MainWindow o) {
            owner = o;

            InitializeComponent();

            overPanel.VerticalScroll.Visible = true;

            sf.Alignment = StringAlignment.Center;

            selectedFramePen = new Pen(Color.Black, 3);

            folder_icon = Properties.Resources.folder_icon;
            // The wheel is handled on the form and scrolls one tile row per event.
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(OnMouseWheel);
            // Fills the grid with the package list and the root entries before the first show.
            setPath("");
        }


        /// <summary>
        /// AutoScrollPosition reads back a negative Y but must be set with a positive one, hence -Y
        /// + val; for example, with Y = -280 and a downward notch (val = 140), the new scroll
        /// offset is 420.
        /// </summary>
        protected void OnMouseWheel(object sender, MouseEventArgs e) {
            var val = e.Delta > 0 ? -itemH : itemH;

            var oldPos = overPanel.AutoScrollPosition;
            overPanel.AutoScrollPosition = new Point(overPanel.AutoScrollPosition.X, -overPanel.AutoScrollPosition.Y + val);
            Trace.WriteLine("old: " + oldPos + ", new: " + overPanel.AutoScrollOffset);
        }



        /// <summary>
        /// Cancelling the close and hiding instead keeps the static instance usable for the next
        /// showLibrary.
        /// </summary>
        protected void LibSearchResults_FormClosing(object sender, FormClosingEventArgs e) {
            e.Cancel = true;
            base.OnClosing(e);
            this.Hide();
        }

        /// <summary>
        /// Folder tiles are recognised by their missing image path; symbol tiles carry the
        /// PKG_PREFIX store path that the editor receives.
        /// </summary>
        void ItemClicked(int i) {
            var item = items[i];

            Trace.WriteLine("Clicked path: " + item.Path);

            if (item.IsFolder) {
                setPath(item.Path);
            }
            else {
                owner.passToEditor(item.Path);
                this.Hide();
            }
        }
        ResultItem makeItem(String label, String path, String imagePath = null) {
            return new ResultItem(label, path, imagePath);
        }

        /// <summary>
        /// For example, w = 767 gives 5 columns, and 10 items then give 10 / 5 + 1 = 3 rows, so the
        /// height is 420; an exact multiple always adds one empty row.
        /// </summary>
        void rethink() {
            var w = container.Width = overPanel.ClientSize.Width - 2;
            // At least one column, so a window narrower than one item still lays out its rows.
            var newCols = Math.Max(1, w / itemW);

            if (cols != newCols || lastItemsCount != items.Count) {
                cols = newCols;
                container.Invalidate();

                var newRows = items.Count / cols + 1;
                if (rows != newRows || lastItemsCount != items.Count) {
                    rows = newRows;
                    container.Height = itemH * rows;
                }
            }

            lastItemsCount = items.Count;
        }


        /// <summary>
        /// The package names are always listed first whatever newPath is, followed by the entries
        /// of newPath with its "Pakiety/" prefix swapped for PKG_PREFIX.
        /// </summary>
        void setPath(String newPath) {
            items.Clear();

            var packages = DataRouter.getInstance().getPackagesNames();
            packages = packages.OrderBy(a => a).ToArray();

            items.Clear();
            foreach(var p in packages) {
                items.Add(makeItem(p, "Pakiety/" + p));
            }

            {
                var entries = DataRouter.getInstance().list(DataRouter.PKG_PREFIX + newPath.Replace("Pakiety/", ""));

                if (mask != null && mask.Length > 0 && mask.Equals("*") == false)
                    entries = entries.FindAll(a => a.name.StartsWith(mask));
                entries = entries.OrderBy(a => a.name).ToList();

                foreach (var e in entries) {
                    if (e.isDir) {
                        // Folder tiles get no image path, which makes ResultItem.IsFolder true.
                        items.Add(makeItem(e.name, "Pakiety/" + e.path));
                    }
                    else {
                        // Only .png files other than THUMB.png become symbols; their store path
                        // serves as both the click path and the image path.
                        if (e.name.EndsWith(".png") && e.name.CompareTo(THUMB) != 0) {
                            var name = Path.GetFileNameWithoutExtension(e.name);
                            items.Add(makeItem(name, DataRouter.PKG_PREFIX + e.path, DataRouter.PKG_PREFIX + e.path));
                        }
                    }
                }
                rethink();
                container.Invalidate();
            }
        }

        void filter_TextChanged(object sender, EventArgs e) {
            var s = (TextBox)sender;

            mask = s.Text;
        }

        void overPanel_Resize(object sender, EventArgs e) {
            rethink();
        }

        /// <summary>
        /// Returns the first and last row the rectangle touches, with the upper bound inclusive and
        /// one row extra; for example, a clip from 300 to 500 gives rows 2 to 4, and paintRow draws
        /// nothing past the last item.
        /// </summary>
        KeyValuePair<int, int> getVisibleRowsRange(Rectangle rect) {
            return new KeyValuePair<int, int>(rect.Top / itemH, rect.Bottom / itemH + 1);
        }

        void container_Paint(object sender, PaintEventArgs e) {
            var rect = e.ClipRectangle;
            var p = this.getVisibleRowsRange(rect);
            for (int i = p.Key; i <= p.Value; ++i) {
                paintRow(i, e.Graphics);
            }
        }

        /// <summary>
        /// For example, with 5 columns, index 7 is row 1, column 2, giving the rectangle (256, 140,
        /// 128, 140).
        /// </summary>
        Rectangle itemRect(int index) {
            int row = index / cols;
            int col = index - row * cols;
            return new Rectangle(col * itemW, row * itemH, itemW, itemH);
        }
        /// <summary>
        /// The index here is a row number; the frame and highlight are inset by one pixel so
        /// neighbouring tiles do not share borders.
        /// </summary>
        void paintRow(int index, Graphics g) {
            var j = index * cols;
            var k = Math.Min(items.Count, j + cols);

            for (int i = j; i < k; ++i) {
                var rect = itemRect(i);
                var item = items[i];

                if (i == itemUnderMouse) {
                    g.FillRectangle(selectedBrush, new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2));
                }
                g.DrawRectangle(framePen, new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2));

                g.DrawImage(getImage(item), new Rectangle(rect.X + itemImageX, rect.Y + itemImageY, itemImageW, itemImageH));
                g.DrawString(item.Text, font, brush, new RectangleF(rect.X + itemLabelX, rect.Y + itemLabelY, itemLabelW, itemLabelH), sf);
            }
        }

        /// <summary>
        /// Folders show THUMB.png from inside the folder when it exists, and fall back to the
        /// folder icon if it is absent or fails to load; symbols load their own path. Both use the
        /// same cache steps: reuse a live target, reload a collected one, or add a new entry.
        /// </summary>
        Image getImage(ResultItem item) {
            if (item.IsFolder) {
                String pathThumb = DataRouter.PKG_PREFIX + item.Path.Replace("Pakiety/", "") + "/THUMB.png";
                if (DataRouter.getInstance().HasEntry(pathThumb) == false) {
                    return folder_icon;
                }
                else {
                    try {
                        Image res = null;
                        if (imageCache.ContainsKey(pathThumb)) {
                            res = imageCache[pathThumb].Target as Image;
                            if (res == null) {
                                res = Image.FromStream(DataRouter.getInstance().getStream(pathThumb));
                                imageCache[pathThumb] = new WeakReference(res);
                            }
                        }
                        else {
                            res = Image.FromStream(DataRouter.getInstance().getStream(pathThumb));
                            imageCache.Add(pathThumb, new WeakReference(res));
                        }

                        return res;
                    }
                    catch (Exception) {
                        return folder_icon;
                    }
                }
            }
            else {
                Image res = null;
                if (imageCache.ContainsKey(item.Path)) {
                    res = imageCache[item.Path].Target as Image;
                    if (res == null) {
                        res = Image.FromStream(DataRouter.getInstance().getStream(item.Path));
                        imageCache[item.Path] = new WeakReference(res);
                    }
                }
                else {
                    res = Image.FromStream(DataRouter.getInstance().getStream(item.Path));
                    imageCache.Add(item.Path, new WeakReference(res));
                }
                return res;
            }
        }

        /// <summary>
        /// Returns the number of cache entries and how many of them still hold a live image.
        /// </summary>
        private KeyValuePair<int, int> cacheStats() {
            return new KeyValuePair<int, int>(imageCache.Count, imageCache.Sum(a => a.Value.Target == null ? 0 : 1));
        }

        /// <summary>
        /// Index of the highlighted tile, or -1 when the mouse is over no tile.
        /// </summary>
        int itemUnderMouse = -1;

        void container_MouseClick(object sender, MouseEventArgs e) {
            int item = GetItemAtPosition(e.X, e.Y);
            if (item >= 0)
                ItemClicked(item);
        }

        /// <summary>
        /// Coordinates are relative to the container; for example, with 5 columns, (300, 150) gives
        /// row 1, column 2, which is item 7, and -1 is returned past the grid or past the last item
        /// of a partial row.
        /// </summary>
        private int GetItemAtPosition(int x, int y) {
            var row = y / itemH;
            var col = x / itemW;

            if (row >= rows) return -1;
            if (col >= cols) return -1;

            int i = row * cols + col;
            if (i >= items.Count) return -1;

            return i;
        }

        void container_MouseMove(object sender, MouseEventArgs e) {
            int item = GetItemAtPosition(e.X, e.Y);

            mouseOverItem(item);
        }

        /// <summary>
        /// Invalidates only the old and new tiles, so hovering never repaints the whole grid.
        /// </summary>
        private void mouseOverItem(int item) {
            if (item != itemUnderMouse) {
                //redraw the cell that lost mouse over
                if (itemUnderMouse != -1) {
                    container.Invalidate(itemRect(itemUnderMouse));
                }
                itemUnderMouse = item;
                //redraw the cell that got mouse over
                if (itemUnderMouse != -1) {
                    container.Invalidate(itemRect(itemUnderMouse));
                }
            }
        }

        void container_MouseLeave(object sender, EventArgs e) {
            mouseOverItem(-1);
        }

        void overPanel_Scroll(object sender, ScrollEventArgs e) {

        }

        void searchFind_Click(object sender, EventArgs e) {
            find(filter.Text);
        }

        /// <summary>
        /// Replaces the current listing with search hits; an empty phrase only clears the grid and
        /// leaves the description text unchanged.
        /// </summary>
        private void find(String phrase) {

            Trace.WriteLine("looking for \"" + phrase + "\"");

            items.Clear();

            if (phrase == null || phrase.Length == 0) {
                Trace.WriteLine("nothing to search for");
                container.Invalidate();
                return;
            }

            var packages = DataRouter.getInstance().getPackagesNames();
            packages = packages.OrderBy(a => a).ToArray();

            items.Clear();
            foreach (var p in packages) {
                // Each package is searched under its own PKG_PREFIX path, and the hits are
                // filtered with the same .png and THUMB rule that setPath uses.
                var entries = DataRouter.getInstance().find(DataRouter.PKG_PREFIX + p + "/" + phrase);
                foreach (var e in entries) {
                    if (e.isDir || (!e.name.EndsWith(".png") || THUMB.CompareTo(e.name) == 0)) {
                        continue;
                    }
                    var name = Path.GetFileNameWithoutExtension(e.name);
                    items.Add(makeItem(name, DataRouter.PKG_PREFIX + e.path, DataRouter.PKG_PREFIX + e.path));
                }
            }

            // Sorting by label mixes the hits from all packages into one alphabetical list.
            items = items.OrderBy(a => a.Text).ToList();

            description.Text = "Pasujących symboli: " + items.Count;

            rethink();
            container.Invalidate();
        }

        void filter_Enter(object sender, EventArgs e) {
            filter.SelectAll();
        }

        void filter_KeyDown(object sender, KeyEventArgs e) {
            // Marking the key handled stops the TextBox from processing Return itself after the
            // search runs.
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
                searchFind_Click(sender, e);
            }
        }
    }

    /// <summary>
    /// Immutable tile data; whether an item is a folder depends only on whether an image path was
    /// given.
    /// </summary>
    class ResultItem {
        string _label;
        string _path;
        string _imagePath;

        public bool IsFolder { get { return _imagePath == null; } }

        public string Text { get { return _label; } }

        public string Path { get { return _path; } }

        public string ImagePath { get { return _imagePath; } }

        public ResultItem(String label, String path, String imagePath = null) {
            _label = label;
            _path = path;
            _imagePath = imagePath;
        }
    }
}
