/*
 * Defines eight modes numbered zero through seven, with NONE set to eight.
 */
using System.Windows.Forms;

namespace WelriTec
{
    public enum ResizerMode
    {
        T = 0,
        TR = 1,
        R = 2,
        BR = 3,
        B = 4,
        BL = 5,
        L = 6,
        TL = 7,
        NONE = 8
    }
}
