using System;
using System.Windows.Forms;

namespace adManager
{
    internal static class Program
    {
        [STAThread]
        private static void Main(String[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 f = null;
            // If the form constructor throws, the program exits without starting the message loop.
            try
            {
                f = new Form1(args);
            }
            catch (System.Exception e)
            {
                return;
            }
            Application.Run(f);

        }
    }
}
