/*
 * Starts the Windows Forms application with visual styles and runs CompleteForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace NCS36510
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CompleteForm());
        }
    }
}
