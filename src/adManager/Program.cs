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
            // If the form constructor throws, the program shows the error and exits without starting
            // the message loop.
            try
            {
                f = new Form1(args);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "adManager");
                return;
            }
            Application.Run(f);

        }
    }
}
