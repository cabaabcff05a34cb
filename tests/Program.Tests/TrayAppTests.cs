/*
 * Runs the tray application's Main under Ui.Run and checks how it reacts. A new file in the
 * watched folder raises a balloon, and clicking the balloon starts an external program whose
 * arguments are recorded in the file named by APFO_LOG. A missing or absent watch folder is
 * refused with a message box. A registry value decides whether the application counts as hosted.
 * Main keeps a mutex in the static appMutex field, which the refusal test releases itself after
 * each run.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using TrayApp = SystemTrayApp.SystemTrayApp;

namespace Program.Tests
{
    public class TrayAppTests
    {
        private static void ReleaseOneCopyMutex()
        {
            // A mutex can only be released by the thread that owns it. Main ran on this test
            // thread, so the release works here.
            var mutex = (Mutex)Ui.Field(typeof(TrayApp), "appMutex");
            mutex.ReleaseMutex();
            mutex.Dispose();
        }

        [Fact]
        public void NewNoticeShowsBalloonWhoseClickStartsApfoAndExitEnds()
        {
            string watch = Path.Combine(Ui.TempFolder(), "Upload", "ASN", "In");
            Directory.CreateDirectory(watch);
            string apfoLog = Path.Combine(Ui.TempFolder(), "apfo.log");
            // The test waits for this file and reads the started program's arguments from it.
            Environment.SetEnvironmentVariable("APFO_LOG", apfoLog);
            string iconText = null, balloon = null;
            bool hadIcon = false;
            TrayApp app = null;

            Ui.Run(() => TrayApp.Main(new[] { watch }), form =>
            {
                // The tray form is handled once: its icon is recorded, then a file is dropped into
                // the watch folder to raise the notice.
                if (form is TrayApp)
                {
                    app = (TrayApp)form;
                    var icon = (NotifyIcon)Ui.Field(app, "trayIcon");
                    iconText = icon.Text;
                    hadIcon = icon.Icon != null;
                    File.WriteAllText(Path.Combine(watch, "notice.json"), "{}");
                    return true;
                }
                // The balloon is recognised by its type name, not by its type.
                if (form.GetType().Name != "BalloonWindow")
                    return false;
                balloon = form.Text;
                // Calls the private click handler directly, as if the balloon were clicked.
                Ui.Call(app, "TrayIcon_BalloonTipClicked", app, EventArgs.Empty);
                // Keeps events flowing for up to 90 seconds until the launched program has written
                // its log.
                Ui.Pump(() => File.Exists(apfoLog));
                ((ContextMenuStrip)Ui.Field(app, "trayMenu")).Items[0].PerformClick();
                return true;
            });

            Assert.Equal("SystemTrayApp", iconText);
            Assert.True(hadIcon);
            Assert.Equal("Open 'Stock-In Ford Shipment' to receive your order.", balloon);
            // The first folder under the watch path's root, with the argument P.
            string root = watch.Split(Path.DirectorySeparatorChar)[1];
            Assert.Equal("/" + root + " P", File.ReadAllText(apfoLog).Trim());
        }

        [Fact]
        public void MissingOrAbsentWatchFolderIsRefused()
        {
            // Covers two cases: no argument at all, and a folder that does not exist.
            foreach (string[] args in new[] { new string[0], new[] { "/no/such/folder" } })
            {
                string message = null;
                Ui.Run(() => TrayApp.Main(args), form =>
                {
                    // The first form offered is taken as the refusal message box; MessageText
                    // returns null for any other form.
                    message = Ui.MessageText(form);
                    form.Close();
                    return true;
                });
                // Released after each run so that the next Main call can take the mutex again.
                ReleaseOneCopyMutex();
                Assert.Equal("Invalid or missing watch directory.", message);
            }
        }

        [Fact]
        public void HostedOnlyWhenRegistryValueIsExactlyYes()
        {
            // The machine-wide environment key, opened or created under HKLM.
            const string keyName = @"System\CurrentControlSet\Control\Session Manager\Environment\";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
            {
                try
                {
                    key.SetValue("ZALDETIAHosted", "Yes");
                    Assert.True((bool)Ui.Call(typeof(TrayApp), "ZALDETIAHosted"));
                    // Lowercase "yes" is refused, so the comparison is case-sensitive.
                    key.SetValue("ZALDETIAHosted", "yes");
                    Assert.False((bool)Ui.Call(typeof(TrayApp), "ZALDETIAHosted"));
                }
                finally
                {
                    // Passing false means no exception is thrown if the value is already gone.
                    key.DeleteValue("ZALDETIAHosted", false);
                }
            }
        }
    }
}
