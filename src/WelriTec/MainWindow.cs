using BelsaLor;
using FenbeNor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WelriTec
{
    /// <summary>
    /// The board editor. It is the board: it holds the items laid out on the page, in
    /// millimetres, and paints them. The page is a landscape A4 until a board file sets its size.
    /// </summary>
    public class MainWindow : Form, IBoard
    {
        public const float GRID = 5;
        /// <summary>
        /// Screen pixels for one board unit (a millimetre).
        /// </summary>
        const float ZOOM = 3;
        const int MARGIN = 20;
        const float GRIP = 2;
        const string FILTER = "Plansze (*.brd)|*.brd";

        // Grip places as fractions of the item's width and height, clockwise from the top edge
        // in ResizerMode's order.
        static readonly float[] gripX = { 0.5f, 1, 1, 1, 0.5f, 0, 0, 0 };
        static readonly float[] gripY = { 0, 0, 0.5f, 1, 1, 1, 0.5f, 0 };
        static readonly StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        public string ToOpen;

        List<IBoardItem> items = new List<IBoardItem>();
        PointF boardOrigin = new PointF(0, 0);
        SizeF boardSize;
        DoubleBufferedPanel board;

        Point dragStartPx;
        IBoardItem gripItem;
        ResizerMode gripMode;
        // The selected items' places when the mouse went down; null when no drag is on.
        Dictionary<IBoardItem, RectangleF> dragRects;
        // The board file the items were opened from, whose picture copies paste and save take.
        FileContent content;

        public MainWindow()
        {
            Text = "MÓWik Print 1.0";
            board = new DoubleBufferedPanel { Dock = DockStyle.Fill, BackColor = Color.Gray, AutoScroll = true };
            board.Paint += board_Paint;
            board.MouseDown += board_MouseDown;
            board.MouseMove += board_MouseMove;
            board.MouseUp += board_MouseUp;
            Controls.Add(board);

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Plik", null,
                MenuItem("Otwórz…", open_Click, Keys.Control | Keys.O),
                MenuItem("Zapisz…", save_Click, Keys.Control | Keys.S)));
            menu.Items.Add(new ToolStripMenuItem("Edycja", null,
                MenuItem("Kopiuj", copy_Click, Keys.Control | Keys.C),
                MenuItem("Wklej", paste_Click, Keys.Control | Keys.V),
                MenuItem("Wyrównaj do siatki", align_Click),
                MenuItem("Rozmieść", distribute_Click)));
            menu.Items.Add(MenuItem("Symbole…", symbols_Click, Keys.Control | Keys.F));
            menu.Items.Add(MenuItem("Szablony…", templates_Click));
            Controls.Add(menu);
            MainMenuStrip = menu;

            BoardSize = new SizeF(297, 210);
            ClientSize = new Size(Px(boardSize.Width) + 2 * MARGIN, Px(boardSize.Height) + 2 * MARGIN + menu.Height);
        }

        /// <summary>
        /// ShortcutKeys is set on its own: Mono's constructor that takes the keys drops them.
        /// </summary>
        static ToolStripMenuItem MenuItem(string text, EventHandler click, Keys keys = Keys.None)
        {
            return new ToolStripMenuItem(text, null, click) { ShortcutKeys = keys };
        }

        static int Px(float units)
        {
            return (int)(units * ZOOM);
        }

        #region IBoard

        public List<IBoardItem> getItems()
        {
            return items;
        }

        public List<IBoardItem> GetSelectedItems()
        {
            return items.FindAll(a => a.State == ItemState.Selected);
        }

        public PointF BoardOrigin
        {
            get { return boardOrigin; }
            set { boardOrigin = value; board.Invalidate(); }
        }

        public SizeF BoardSize
        {
            get { return boardSize; }
            set
            {
                boardSize = value;
                board.AutoScrollMinSize = new Size(Px(value.Width) + 2 * MARGIN, Px(value.Height) + 2 * MARGIN);
                board.Invalidate();
            }
        }

        #endregion

        void SelectOnly(IEnumerable<IBoardItem> selected)
        {
            foreach (IBoardItem it in items) it.State = ItemState.Normal;
            foreach (IBoardItem it in selected) it.State = ItemState.Selected;
            board.Invalidate();
        }

        static void LoadPictures(List<IBoardItem> list, FileContent fc)
        {
            foreach (IBoardItem it in list)
                foreach (SubImage img in it.GetGraphics())
                    img.loadImage(fc);
        }

        #region painting and mouse

        RectangleF GripRect(IBoardItem it, ResizerMode m)
        {
            return new RectangleF(it.X + it.Width * gripX[(int)m] - GRIP / 2, it.Y + it.Heigh * gripY[(int)m] - GRIP / 2, GRIP, GRIP);
        }

        PointF ToBoard(Point p)
        {
            return new PointF((p.X - MARGIN - board.AutoScrollPosition.X) / ZOOM, (p.Y - MARGIN - board.AutoScrollPosition.Y) / ZOOM);
        }

        void board_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TranslateTransform(board.AutoScrollPosition.X + MARGIN, board.AutoScrollPosition.Y + MARGIN);
            g.FillRectangle(Brushes.White, Px(boardOrigin.X), Px(boardOrigin.Y), Px(boardSize.Width), Px(boardSize.Height));

            foreach (IBoardItem it in items)
            {
                using (GraphicsPath path = RoundedRectangle.Create(Px(it.X), Px(it.Y), Px(it.Width), Px(it.Heigh), Px(it.CornerRadius), Px(it.FrameWidth)))
                using (Brush fill = new SolidBrush(it.FillColor))
                using (Pen pen = new Pen(it.BorderColor, it.FrameWidth * ZOOM))
                {
                    g.FillPath(fill, path);
                    g.DrawPath(pen, path);
                }

                GraphicsState state = g.Save();
                g.ScaleTransform(ZOOM, ZOOM);
                g.TranslateTransform(it.X, it.Y);
                foreach (SubImage img in it.GetGraphics())
                {
                    if (img.Image != null)
                        g.DrawImage(img.Image, img.X, img.Y, img.Width, img.Heigh);
                }
                SubImage t = it.GetText();
                using (Brush textBrush = new SolidBrush(it.TextColor))
                    g.DrawString(it.Text, it.DrawableFont, textBrush, new RectangleF(t.X, t.Y, t.Width, t.Heigh), centred);
                g.Restore(state);

                if (it.State == ItemState.Selected)
                {
                    for (ResizerMode m = ResizerMode.T; m < ResizerMode.NONE; m++)
                    {
                        RectangleF r = GripRect(it, m);
                        g.FillRectangle(Brushes.Black, r.X * ZOOM, r.Y * ZOOM, r.Width * ZOOM, r.Height * ZOOM);
                    }
                }
            }
        }

        /// <summary>
        /// A press on a selected item's grip starts a resize; on an item it selects it (Ctrl adds or
        /// removes it) and starts a move of the selection; on the empty page it clears the selection.
        /// </summary>
        internal void board_MouseDown(object sender, MouseEventArgs e)
        {
            PointF dragStart = ToBoard(e.Location);
            dragStartPx = e.Location;
            gripItem = null;
            foreach (IBoardItem it in GetSelectedItems())
                for (ResizerMode m = ResizerMode.T; m < ResizerMode.NONE; m++)
                    if (GripRect(it, m).Contains(dragStart))
                    {
                        gripItem = it;
                        gripMode = m;
                    }

            if (gripItem == null)
            {
                IBoardItem hit = items.LastOrDefault(a => a.IsIn(dragStart.X, dragStart.Y));
                if (hit == null)
                    SelectOnly(new IBoardItem[0]);
                else if ((ModifierKeys & Keys.Control) != 0)
                    hit.State = hit.State == ItemState.Selected ? ItemState.Normal : ItemState.Selected;
                else if (hit.State != ItemState.Selected)
                    SelectOnly(new[] { hit });
            }
            dragRects = GetSelectedItems().ToDictionary(a => a, a => a.Rect);
            board.Invalidate();
        }

        /// <summary>
        /// The place the drag reaches is snapped to the grid, so small mouse steps add up. A size
        /// that ResizeBy refuses is not taken: the item keeps its last size.
        /// </summary>
        internal void board_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragRects == null || e.Button != MouseButtons.Left) return;
            // Taken from the pixels, so a whole number of grid steps comes out whole for every item.
            float dx = (e.X - dragStartPx.X) / ZOOM;
            float dy = (e.Y - dragStartPx.Y) / ZOOM;
            if (dx == 0 && dy == 0) return;

            if (gripItem != null)
            {
                RectangleF last = gripItem.Rect;
                gripItem.Rect = dragRects[gripItem];
                if (!gripItem.ResizeBy(gripMode, dx, dy, GRID))
                    gripItem.Rect = last;
            }
            else
            {
                foreach (KeyValuePair<IBoardItem, RectangleF> start in dragRects)
                    start.Key.MoveBy(start.Value.X + dx - start.Key.X, start.Value.Y + dy - start.Key.Y, GRID);
            }
            board.Invalidate();
        }

        internal void board_MouseUp(object sender, MouseEventArgs e)
        {
            dragRects = null;
            gripItem = null;
        }

        #endregion

        #region menu

        internal void copy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(SymbolSerializer.SerializeSelected(this));
        }

        internal void paste_Click(object sender, EventArgs e)
        {
            List<IBoardItem> pasted = SymbolSerializer.UnserializeItems(this, Clipboard.GetText());
            LoadPictures(pasted, content);
            items.AddRange(pasted);
            SelectOnly(pasted);
        }

        class SnapToGrid : IBoardItemAction
        {
            public void invoke(IBoardItem item)
            {
                item.MoveBy(0, 0, GRID);
            }
        }

        internal void align_Click(object sender, EventArgs e)
        {
            BoardItems.execute(GetSelectedItems(), new SnapToGrid());
            board.Invalidate();
        }

        void distribute_Click(object sender, EventArgs e)
        {
            ItemsDistributor2.Distribute(GetSelectedItems());
        }

        void symbols_Click(object sender, EventArgs e)
        {
            LibSearchResults.showLibrary(this, null);
        }

        void templates_Click(object sender, EventArgs e)
        {
            TemplateLibrary.showLibrary(this);
        }

        void open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog d = new OpenFileDialog { Filter = FILTER })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                    OpenBoard(d.FileName);
            }
        }

        void save_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog d = new SaveFileDialog { Filter = FILTER, DefaultExt = "brd" })
            {
                if (d.ShowDialog(this) == DialogResult.OK && !SaveBoard(d.FileName))
                    MessageBox.Show("Nie udało się zapisać pliku " + d.FileName);
            }
        }

        #endregion

        #region board files

        public bool SaveBoard(string fname)
        {
            return SymbolSerializer.saveToFile(fname, SymbolSerializer.Serialize(this), SymbolSerializer.GetFiles(this), content);
        }

        /// <summary>
        /// Replaces the board's items by those of the board file, their pictures taken from the
        /// file's own copies. A file that can't be read leaves the board as it was.
        /// </summary>
        public bool LoadBoard(string fname)
        {
            PointF origin = boardOrigin;
            SizeF size = boardSize;
            try
            {
                FileContent fc = new FileContent(fname);
                List<IBoardItem> opened = SymbolSerializer.Unserialize(this, fc.Description);
                LoadPictures(opened, fc);
                items = opened;
                content = fc;
                board.Invalidate();
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                BoardOrigin = origin;
                BoardSize = size;
                return false;
            }
        }

        void OpenBoard(string fname)
        {
            if (!LoadBoard(fname))
                MessageBox.Show("Nie można otworzyć pliku planszy: " + fname);
        }

        public void LoadTemplate(string path)
        {
            OpenBoard(path);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (ToOpen != null)
                OpenBoard(ToOpen);
        }

        #endregion

        /// <summary>
        /// Puts the symbol into the selected items, their pictures replaced, or with none selected
        /// into a new item on the page, which is then selected. The item takes the symbol's name.
        /// </summary>
        public void passToEditor(string path)
        {
            List<IBoardItem> targets = GetSelectedItems();
            if (targets.Count == 0)
            {
                BoardItem item = new BoardItem();
                item.Location = boardOrigin;
                items.Add(item);
                targets.Add(item);
                SelectOnly(targets);
            }
            foreach (IBoardItem it in targets)
            {
                SubImage img = new SubImage();
                img.Path = path;
                img.loadImage(null);
                it.GetGraphics().Clear();
                it.addImage(img);
                it.Text = Path.GetFileNameWithoutExtension(path);
                it.ResizeContents();
            }
            board.Invalidate();
        }
    }
}
