/*
 * Entry point: sets up visual styles and runs the main form, showing any exception from its
 * creation or message loop in a message box.
 */
using System;
using System.Windows.Forms;

namespace SkyScheduler
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // This also covers the Form1 constructor, which throws when SkyLink is not registered.
            try
            {
                Application.Run(new Form1());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー");
            }
        }
    }
}
