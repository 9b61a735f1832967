/*
 * One operation applied to a board item, such as MainWindow's grid snap.
 */
namespace WelriTec
{
    public interface IBoardItemAction
    {
        void invoke(IBoardItem item);
    }
}
