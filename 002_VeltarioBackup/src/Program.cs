using System;
using System.Windows.Forms;
using log4net.Config;
using Veltario.Backup.Main;
using Veltario.Backup.Recover;

namespace Veltario.Backup
{
    internal static class Program
    {
        /// <summary>
        /// The running menu; FrmMenu shows the next unattended run through it.
        /// </summary>
        internal static FrmMenu MenuForm;

        /// <summary>
        /// Opens the menu, or the restore window when started with /recover.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            BasicConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length > 0 && args[0] == "/recover")
            {
                Application.Run(new FrmRecover());
                return;
            }

            MenuForm = new FrmMenu();
            Application.Run(MenuForm);
        }
    }
}
