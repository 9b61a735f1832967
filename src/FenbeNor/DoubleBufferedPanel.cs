/*
 * Panel subclass that turns on double buffering when constructed.
 */
using System.Windows.Forms;

namespace FenbeNor
{
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
