using System;
using System.Windows.Forms;

namespace Report1
{
    static class Program
    {
        /// <summary>
        /// The main entry point of the program: it runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
