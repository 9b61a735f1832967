/*
 * The contract MainWindow fulfils: all items, the selected subset, and the page's origin and size.
 */
using System.Collections.Generic;
using System.Drawing;

namespace WelriTec
{
    public interface IBoard
    {
        List<IBoardItem> getItems();
        List<IBoardItem> GetSelectedItems();
        PointF BoardOrigin { get; set; }
        SizeF BoardSize { get; set; }
    }
}
