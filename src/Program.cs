/*
 * Enables visual styles and the newer text rendering, then runs the main scope window, frmDSO,
 * until it closes.
 */
using System;
using System.Windows.Forms;

namespace MSO1800
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmDSO());
        }
    }
}
