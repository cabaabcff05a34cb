/*
 * Watches the directory given as the first command-line argument and shows a tray balloon each
 * time a .json file is created there. Clicking the balloon starts an executable whose working
 * folder comes from the first two segments of the watched path. Main takes a per-user named mutex
 * first, so a second launch returns at once. It then stores the path in a static field before
 * building the form, because the constructor hands that path to the watcher. Choosing Exit
 * disposes the watcher and icon, releases the mutex and ends the message loop.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace SystemTrayApp
{
    public class SystemTrayApp : Form
    {
        private NotifyIcon trayIcon;
        private ContextMenuStrip trayMenu;
        private FileSystemWatcher watcher;
        /// <summary>
        /// Static so Main can set it before the constructor runs; the constructor and the balloon
        /// click handler both read it.
        /// </summary>
        static private string watchPath;
        /// <summary>
        /// Owned from Main until OnExit releases it, which keeps later launches for the same user
        /// out.
        /// </summary>
        private static Mutex appMutex;

        public SystemTrayApp()
        {
            trayMenu = new ContextMenuStrip();
            trayMenu.Items.Add("Exit", null, OnExit);
            trayIcon = new NotifyIcon();
            trayIcon.Text = Application.ProductName;  //Tray Icon Text
            trayIcon.Icon = ASNNotifier.Properties.Resources.ZALDETIA28;
            trayIcon.ContextMenuStrip = trayMenu;
            trayIcon.Visible = true;
            trayIcon.MouseClick += TrayIcon_MouseClick;
            trayIcon.BalloonTipClicked += TrayIcon_BalloonTipClicked;

            // Only files created under the *.json filter raise OnFileCreated; changes, deletions
            // and renames are not handled.
            watcher = new FileSystemWatcher
            {
                Path = watchPath,
                Filter = "*.json",
                // Raises the events on the UI thread: Mono shows a balloon only from that thread.
                SynchronizingObject = this
            };
            watcher.Created += OnFileCreated;
            watcher.EnableRaisingEvents = true;
        }
        private void TrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                
            }

            if (e.Button == MouseButtons.Right)
            {
                
            }
        }



        private void TrayIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            
            // Split the path by backslash
            string[] pathParts = watchPath.Split(Path.DirectorySeparatorChar);

            // The second part is the folder inside the root
            string rootUpload = pathParts[0];
            // On Windows, a watchPath of "D:\Uploads\Inbox" splits into "D:", "Uploads", "Inbox",
            // so asnFolder is "D:\Uploads".
            string asnFolder = Path.Combine(rootUpload + Path.DirectorySeparatorChar.ToString(), pathParts[1]);

            // Now run your APFO.EXE in that folder
            string DriveLetter = "C:\\";
            // The registry flag only switches the drive; the ASIP\APFO.EXE part is fixed.
            if (ZALDETIAHosted()) DriveLetter = "K:\\";
            string exePath = Path.Combine(DriveLetter, "ASIP", "APFO.EXE");
            ProcessStartInfo startInfo = new ProcessStartInfo(exePath)
            {
                WorkingDirectory = asnFolder,
                Arguments = "P"
            };
            // Started with argument "P" and not waited on, so the UI stays responsive.
            Process.Start(startInfo);

        }


        private void OnExit(object sender, EventArgs e)
        {
            watcher.Dispose();
            trayIcon.Dispose();
            // Release comes before Dispose, and Application.Exit then lets Application.Run in Main
            // return.
            appMutex.ReleaseMutex();
            appMutex.Dispose();
            Application.Exit();
        }

        /// <summary>
        /// This runs on the UI thread, through the watcher's SynchronizingObject.
        /// </summary>
        private void OnFileCreated(object sender, FileSystemEventArgs e)
        {
            trayIcon.ShowBalloonTip(
                10000,
                "You have a new Advanced Shipper Notice!",
                "Open 'Stock-In Ford Shipment' to receive your order.",
                ToolTipIcon.Info
            );
        }

        
        [STAThread]
        public static void Main(string[] args)
        {
            // Block multiple instances
            string mutexName = "Global\\" + Environment.UserName + "_SystemTrayAppMutex";
            bool createdNew;
            // With initiallyOwned true, this thread owns the mutex whenever the name is new; the
            // Global prefix makes the name visible across sessions.
            appMutex = new Mutex(true, mutexName, out createdNew);

            if (!createdNew)
                return; // Another instance is running

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            

            if (args.Length == 0 || !Directory.Exists(args[0]))
            {
                MessageBox.Show("Invalid or missing watch directory.");
                return;
            }

            // Must be assigned before the form is constructed, because the constructor passes
            // watchPath to the watcher.
            watchPath = args[0];

            var context = new SystemTrayApp();
            Application.Run(context);
        }


        private static bool ZALDETIAHosted()
        {
            string data =  Registry_Read(@"System\CurrentControlSet\Control\Session Manager\Environment\", "ZALDETIAHosted");
            // Only the exact, case-sensitive string "Yes" counts; a missing key or value reads as
            // null and gives false.
            if ( data == "Yes") return true;

            return false;
        }

        private static string Registry_Read(string keyName, string valueName)
        {
            // The path is opened under HKEY_LOCAL_MACHINE; OpenSubKey returns null when the key is
            // absent, which the check below handles.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName))
            {
                if (key != null)
                {
                    object value = key.GetValue(valueName);

                    if (value != null)
                    {
                        // Values that are not strings are turned into text with ToString before
                        // the comparison.
                        return value.ToString();
                    }
                }
            }
            return null;
        }

        
    }
}
