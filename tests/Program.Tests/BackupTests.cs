/*
 * End-to-end tests of the backup utility. Each test builds dealer folders and settings on disk,
 * then works through the setup, backup, unattended, purge and recover windows, or calls
 * ProcessBackup.Process and DataBackup's private copier directly. It then checks the files, zips,
 * logs and messages that result. The constructor gives every test a fresh working directory and a
 * first-start configuration, because ConfigManager keeps its settings in a static field and the
 * logs use relative names. The dialog handlers collect each message shown into _Messages, in
 * order, for the tests to compare.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Veltario.Backup.Backup;
using Veltario.Backup.Configuration;
using Veltario.Backup.Main;
using Veltario.Backup.Recover;
using Veltario.Backup.Setup;
using Veltario.Burner;
using VeltaRio.Common;
using Xunit;

namespace Program.Tests
{
    public class BackupTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder and its own
        /// logs.
        /// </summary>
        private readonly string _Work = Ui.TempFolder();
        /// <summary>
        /// The texts of message boxes and result panels, in the order they appeared.
        /// </summary>
        private readonly List<string> _Messages = new List<string>();
        /// <summary>
        /// Read by CloseDialogs to press Cancel instead of OK in the folder browser.
        /// </summary>
        private bool _CancelBrowser;
        /// <summary>
        /// The folder beside the configuration file where the blocked-zip and burn tests expect
        /// zips to be built before they reach their destination.
        /// </summary>
        private static readonly string BackupFolder = Path.Combine(Path.GetDirectoryName(ConfigManager.ConfigFile), "backup");

        public BackupTests()
        {
            // Set first, so the event and backup logs, which use relative file names, land in this
            // test's folder.
            Environment.CurrentDirectory = _Work;
            // A first start: no Settings.xml, nothing read yet.
            File.Delete(ConfigManager.ConfigFile);
            // Nulls the private static _Settings by reflection, so no settings read by an earlier
            // test carry over.
            typeof(ConfigManager).GetField("_Settings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        private static void RunProgram(Func<Form, bool> handle, params string[] args)
        {
            // Program is internal, so its Main is found by name through the assembly that holds
            // FrmMenu. args is wrapped in an object array because Main takes a single string[]
            // parameter.
            Ui.Run(() => Ui.Call(typeof(FrmMenu).Assembly.GetType("Veltario.Backup.Program"), "Main", new object[] { args }), handle);
        }

        /// <summary>
        /// A dealer folder with files of kinds that are backed up, one that is not, and a subfolder.
        /// </summary>
        private static string Dealer(string acno)
        {
            string path = Ui.TempFolder();
            // An ACNO under [DEALER] is what DealerInfo.Load requires. cust.dat carries the
            // account ("cust 1111"), so a restored copy can be told apart.
            File.WriteAllText(Path.Combine(path, "udinet.ini"), "[DEALER]\nACNO=" + acno + "\n");
            File.WriteAllText(Path.Combine(path, "cust.dat"), "cust " + acno);
            File.WriteAllText(Path.Combine(path, "cust.idx"), "idx");
            // skip.bin is the kind of file the backup test expects to be left out of the zip.
            File.WriteAllText(Path.Combine(path, "skip.bin"), "skip");
            Directory.CreateDirectory(Path.Combine(path, "sub"));
            // A file in a subfolder shows whether zips keep relative paths, such as sub/parts.dat.
            File.WriteAllText(Path.Combine(path, "sub", "parts.dat"), "parts");
            return path;
        }

        private static void Settings(string mediaDrive, ConfigManager.BackupDestinationType type,
                                     ConfigManager.NamePatternType pattern, params string[] dealers)
        {
            ConfigManager.Settings.MediaDrive = mediaDrive;
            ConfigManager.Settings.MediaType = type;
            ConfigManager.Settings.NamePattern = pattern;
            // The list is cleared first, so only the given dealers are configured. A call with no
            // dealers leaves the list empty.
            ConfigManager.Settings.ClearZALDETIADirectories();
            foreach (string dealer in dealers)
                ConfigManager.Settings.AddDirectory(dealer, true);
            ConfigManager.SaveToFile();
        }

        /// <summary>
        /// Records and closes message boxes; answers the folder browser, whose SelectedPath the test
        /// has set, with OK, or with Cancel while _CancelBrowser is set.
        /// </summary>
        private bool CloseDialogs(Form form)
        {
            // A form with message text counts as a message box: its text is recorded and the box
            // is closed.
            string text = Ui.MessageText(form);
            if (text != null)
            {
                _Messages.Add(text);
                form.Close();
                return true;
            }
            // The folder browser's window is matched by its type name. The folder picked on OK is
            // the SelectedPath the test set beforehand.
            if (form.GetType().Name == "DialogForm")
            {
                form.Controls.OfType<Button>().First(b => b.Text == (_CancelBrowser ? "Cancel" : "OK")).PerformClick();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the result panels of the backup and burn progress windows and presses their OK.
        /// </summary>
        private bool PressOkOnResult(Form form)
        {
            // While its progress panel is still visible, the backup window is not finished, so the
            // handler leaves it alone.
            if (form is FrmBackupProgress && !Ui.Get<Panel>(form, "panProgress").Visible)
            {
                _Messages.Add(Ui.Get<RichTextBox>(form, "txtMessage").Text);
                Ui.Click(form, "btnOk");
                return true;
            }
            // The burn window names its status panel panStatus and its button btnClose.
            if (form is FrmBurnProgress && !Ui.Get<Panel>(form, "panStatus").Visible)
            {
                _Messages.Add(Ui.Get<RichTextBox>(form, "txtMessage").Text);
                Ui.Click(form, "btnClose");
                return true;
            }
            return CloseDialogs(form);
        }

        private static string[] Entries(string zip)
        {
            // Names are sorted, so assertions do not depend on the order in which the zip wrote
            // them. Entry names use '/' as the separator.
            using (var file = new ZipFile(zip))
                return file.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void FirstStartWritesSettingsAndShowsNothingScheduled()
        {
            string shown = null;
            RunProgram(form =>
            {
                if (!(form is FrmMenu))
                    return false;
                // Read before Close, since closing the main form ends the program's run.
                shown = Ui.Get<Label>(form, "lblUnattendedDate").Text;
                form.Close();
                return true;
            });

            // The constructor deleted the settings file, so its presence shows that startup wrote
            // it.
            Assert.True(File.Exists(ConfigManager.ConfigFile));
            Assert.Equal("Not Scheduled", shown);
        }

        [Fact]
        public void SetupAddsValidDealersSavesShowsAgainAndDeletes()
        {
            // notDealer is an empty folder, so Load throws on it and setup shows that message.
            string dealer = Dealer("1111"), notDealer = Ui.TempFolder(), dest = Ui.TempFolder();
            var setup = new FrmSetup();
            var browser = (FolderBrowserDialog)Ui.Field(setup, "folderBrowserDialog1");
            var list = Ui.Get<CheckedListBox>(setup, "lbDirectories");
            string cancelledPath = null;
            Ui.Run(() =>
            {
                setup.Show();
                browser.SelectedPath = dealer;
                Ui.Click(setup, "btnAdd");
                browser.SelectedPath = notDealer;
                Ui.Click(setup, "btnAdd");
                // Cancelled, the browser adds nothing and leaves the empty path empty.
                _CancelBrowser = true;
                browser.SelectedPath = dealer;
                Ui.Click(setup, "btnAdd");
                Ui.Click(setup, "btnMedia");
                cancelledPath = Ui.Get<TextBox>(setup, "txtMediaDrive").Text;
                _CancelBrowser = false;
                browser.SelectedPath = dest;
                Ui.Click(setup, "btnMedia");
                // Index 1 is saved as IncludeDate, as the assertions below check.
                Ui.Get<ComboBox>(setup, "cmbNamePattern").SelectedIndex = 1;
                Ui.Get<NumericUpDown>(setup, "txtPurgeDays").Value = 7;
                Ui.Click(setup, "btnSave");
            }, CloseDialogs);

            // Only the refusal appears, so adding the valid dealer, cancelling and saving showed
            // no message.
            Assert.Equal(new[] { notDealer + " does not contain a valid AIS directory." }, _Messages);
            Assert.Equal("", cancelledPath);
            string saved = File.ReadAllText(ConfigManager.ConfigFile);
            Assert.Contains("<Path>" + dealer + "</Path>", saved);
            Assert.Contains("<CreateBackup>True</CreateBackup>", saved);
            Assert.Contains("<MediaDrive>" + dest + "</MediaDrive>", saved);
            Assert.Contains("<MediaType>FileTransfer</MediaType>", saved);
            Assert.Contains("<NamePattern>IncludeDate</NamePattern>", saved);
            Assert.Contains("<PurgeDays>7</PurgeDays>", saved);

            setup = new FrmSetup();
            setup.Show();
            list = Ui.Get<CheckedListBox>(setup, "lbDirectories");
            // A new form reads the saved file and shows the one dealer, checked.
            Assert.Equal(new object[] { dealer }, list.Items.Cast<object>());
            Assert.True(list.GetItemChecked(0));
            Assert.Equal(dest, Ui.Get<TextBox>(setup, "txtMediaDrive").Text);
            Assert.Equal(1, Ui.Get<ComboBox>(setup, "cmbNamePattern").SelectedIndex);
            Assert.Equal("7", Ui.Get<NumericUpDown>(setup, "txtPurgeDays").Text);
            // Saved again without touching Purge Days, the shown number is kept.
            Ui.Click(setup, "btnSave");
            Assert.Contains("<PurgeDays>7</PurgeDays>", File.ReadAllText(ConfigManager.ConfigFile));

            setup = new FrmSetup();
            setup.Show();
            list = Ui.Get<CheckedListBox>(setup, "lbDirectories");
            list.SelectedIndex = 0;
            Ui.Click(setup, "btnDelete");
            Assert.Empty(list.Items);
            setup.Close();
        }

        [Fact]
        public void CreateBackupZipsEachDealerIntoTheDestination()
        {
            string first = Dealer("1111"), second = Dealer("2222"), dest = Ui.TempFolder();
            // Only first is saved as a dealer. second is added through the form's Add button, and
            // the check below shows it saved after first.
            Settings(dest, ConfigManager.BackupDestinationType.FileTransfer, ConfigManager.NamePatternType.IncludeDate, first);
            ConfigManager.Settings.PurgeDays = 7;
            ConfigManager.SaveToFile();
            var backup = new FrmBackup();
            var browser = (FolderBrowserDialog)Ui.Field(backup, "folderBrowserDialog1");
            var path = Ui.Get<TextBox>(backup, "txtMediaDrive");
            string cancelledPath = null;
            Ui.Run(() =>
            {
                backup.Show();
                browser.SelectedPath = second;
                Ui.Click(backup, "btnAdd");
                // Cancelled, the browser adds nothing and leaves an emptied path empty.
                _CancelBrowser = true;
                Ui.Click(backup, "btnAdd");
                path.Text = "";
                Ui.Click(backup, "btnMedia");
                cancelledPath = path.Text;
                _CancelBrowser = false;
                browser.SelectedPath = dest;
                Ui.Click(backup, "btnMedia");
                // The backup runs from here. PressOkOnResult records its result text and presses
                // OK.
                Ui.Click(backup, "btnBackup");
            }, PressOkOnResult);

            Assert.Equal(new[] { "Backup complete" }, _Messages);
            Assert.Equal("", cancelledPath);
            Assert.Equal(new[] { first, second }, ConfigManager.Settings.ZALDETIADirectoryList.Select(d => d.AdPath));
            // Purge Days, not shown for a dated file copy, keeps its saved number.
            Assert.Contains("<PurgeDays>7</PurgeDays>", File.ReadAllText(ConfigManager.ConfigFile));
            // With IncludeDate, today's date as yyyyMMdd sits between the account and _bu.zip.
            string date = DateTime.Now.ToString("yyyyMMdd");
            // skip.bin is left out, and databackup.log is added to each zip.
            Assert.Equal(new[] { "cust.dat", "cust.idx", "databackup.log", "sub/parts.dat", "udinet.ini" },
                         Entries(Path.Combine(dest, "1111_" + date + "_bu.zip")));
            Assert.True(File.Exists(Path.Combine(dest, "2222_" + date + "_bu.zip")));
            string log = File.ReadAllText("VeltaRio.Backup.Log.txt");
            Assert.Contains(" Copying file cust.dat...", log);
            Assert.Contains("Backup complete", log);
            // A successful backup writes LastBackup into the dealer's own udinet.ini.
            Assert.Contains("LastBackup=", File.ReadAllText(Path.Combine(second, "udinet.ini")));
            string events = File.ReadAllText("VeltaRio.EventLog.txt");
            // The header line from PostEventLog: the account, the source, event id 0 and a size of
            // 0MB for these tiny files.
            Assert.Contains(" 1111 Veltario.Backup.Backup.WeeklyBackup 0 0MB", events);
            Assert.Contains("Account: 2222", events);
        }

        [Fact]
        public void BackupOfADealerThatNoLongerLoadsCreatesNothing()
        {
            string dealer = Dealer("1111");
            // Without udinet.ini, the saved dealer no longer loads.
            File.Delete(Path.Combine(dealer, "udinet.ini"));
            Settings(Ui.TempFolder(), ConfigManager.BackupDestinationType.FileTransfer, ConfigManager.NamePatternType.NoDate, dealer);

            Ui.Run(() => ProcessBackup.Process(new List<string> { dealer }, 1), PressOkOnResult);

            // The trailing space is part of the message text.
            Assert.Equal(new[] { "No backup files were created. " }, _Messages);
        }

        [Fact]
        public void BackupGoesOnPastADealerWhoseZipCannotBeMade()
        {
            string first = Dealer("1111"), second = Dealer("2222"), dest = Ui.TempFolder();
            Settings(dest, ConfigManager.BackupDestinationType.FileTransfer, ConfigManager.NamePatternType.NoDate, first, second);
            // A folder in the place of 2222's zip makes its zipping fail.
            string blocked = Path.Combine(BackupFolder, "2222_bu.zip");
            Directory.CreateDirectory(blocked);
            // The blocking folder is removed even if the run fails, because BackupFolder is shared
            // by every test.
            try
            {
                Ui.Run(() => ProcessBackup.Process(new List<string> { first, second }, 1), PressOkOnResult);
            }
            finally
            {
                Directory.Delete(blocked, true);
            }

            // The run still reports success. The failure shows only in the missing zip, the absent
            // LastBackup and the error count in the event log.
            Assert.Equal(new[] { "Backup complete" }, _Messages);
            Assert.Equal(new[] { Path.Combine(dest, "1111_bu.zip") }, Directory.GetFiles(dest));
            Assert.Contains("LastBackup=", File.ReadAllText(Path.Combine(first, "udinet.ini")));
            Assert.DoesNotContain("LastBackup=", File.ReadAllText(Path.Combine(second, "udinet.ini")));
            Assert.Contains("Backup Errors: 1", File.ReadAllText("VeltaRio.EventLog.txt"));
        }

        [Fact]
        public void LockedDataFileIsCopiedRecordByRecord()
        {
            string data = Path.Combine(Ui.TempFolder(), "cust.dat"), copy = Path.Combine(Ui.TempFolder(), "cust.dat");
            // The private method is declared on DataBackup but invoked on a WeeklyBackup, which
            // works only because WeeklyBackup derives from DataBackup.
            MethodInfo salvage = typeof(DataBackup).GetMethod("CopyLockedDataFile", BindingFlags.NonPublic | BindingFlags.Instance);
            var backup = new WeeklyBackup();
            object[] args = { data, copy, new FrmBackupProgress() };
            File.WriteAllText(data, "rec1\r\nrec2\r\n");
            // Another program holds the file open and lets others only read it.
            using (new FileStream(data, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                salvage.Invoke(backup, args);
            // The records end in CRLF, and the copy keeps them exactly as written.
            Assert.Equal("rec1\r\nrec2\r\n", File.ReadAllText(copy));

            // Without a line break there is no record to copy by: the copy fails, and ends.
            File.WriteAllText(data, "rec1");
            // Run on a task with a 30-second wait, so a copier that never returns fails the test
            // instead of hanging it.
            Task run = Task.Run(() => salvage.Invoke(backup, args));
            var failed = Assert.Throws<AggregateException>(() => run.Wait(30000));
            // Two layers wrap the error: the AggregateException from Wait, and inside it the
            // TargetInvocationException from reflection.
            Assert.EndsWith("Error copying locked data file.", failed.InnerException.InnerException.Message);
            // The copy left by the first call is gone as well, so a failed salvage leaves no
            // target file.
            Assert.False(File.Exists(copy));
        }

        [Fact]
        public void BurnBackupHandsTheZipsToTheBurnerThenDeletesThem()
        {
            string dealer = Dealer("3333"), disc = Ui.TempFolder();
            // The burner's only drive is the folder named by STARBURNX_DRIVE, and SetupDrive
            // matches drive names by equality, so MediaDrive must name the same folder exactly.
            Environment.SetEnvironmentVariable("STARBURNX_DRIVE", disc);
            Settings(disc, ConfigManager.BackupDestinationType.Burn, ConfigManager.NamePatternType.NoDate, dealer);
            // The way here is an unattended backup, whose progress window closes itself.
            ConfigManager.Settings.UnattendedEnabled = true;
            try
            {
                Ui.Run(() => ProcessBackup.Process(new List<string> { dealer }, 0), PressOkOnResult);
            }
            finally
            {
                ConfigManager.Settings.UnattendedEnabled = false;
            }

            Assert.Equal("Disc has been successfully burned.", _Messages[0]);
            // The zip reaches the disc folder and is removed from BackupFolder once it has been
            // burned.
            Assert.Contains("udinet.ini", Entries(Path.Combine(disc, "3333_bu.zip")));
            Assert.False(File.Exists(Path.Combine(BackupFolder, "3333_bu.zip")));
            string log = File.ReadAllText("VeltaRio.Backup.Log.txt");
            Assert.Contains("Starting burn......", log);
            Assert.Contains("Backup files successfully burned to " + disc, log);
        }

        [Fact]
        public void UnattendedBackupRunsAtTheSetMinuteAndExitAsksFirst()
        {
            string dealer = Dealer("4444"), dest = Ui.TempFolder();
            Settings(dest, ConfigManager.BackupDestinationType.FileTransfer, ConfigManager.NamePatternType.NoDate, dealer);
            // One minute ahead, so the minute the unattended loop waits for is still in the future
            // and comes within the test.
            DateTime at = DateTime.Now.AddMinutes(1);
            string scheduled = null, next = null;
            try
            {
                RunProgram(form =>
                {
                    if (form is frmUnattended)
                    {
                        // Only "h:mm tt" is saved, so the seconds of at do not matter.
                        Ui.Get<DateTimePicker>(form, "dtpBackupTime").Value = at;
                        Ui.Get<CheckBox>(form, "chkEnabled").Checked = true;
                        Ui.Click(form, "btnSave");
                        return true;
                    }
                    if (Ui.MessageText(form) != null)
                    {
                        _Messages.Add(Ui.MessageText(form));
                        // Exiting with unattended backups on asks first, and this answers Yes.
                        form.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                        return true;
                    }
                    if (!(form is FrmMenu))
                        return false;
                    var date = Ui.Get<Label>(form, "lblUnattendedDate");
                    // The button opens frmUnattended, which the branch above fills and saves. The
                    // label then shows today's date with that time.
                    Ui.Click(form, "btnUnattended");
                    scheduled = date.Text;
                    // The label changing from the scheduled text marks that the run at that minute
                    // has happened.
                    Ui.Pump(() => date.Text != scheduled);
                    next = date.Text;
                    form.Close();
                    return true;
                });
            }
            finally
            {
                ConfigManager.Settings.UnattendedEnabled = false;
            }

            string time = at.ToString("h:mm tt").ToLower();
            // For example, with a time of 8:30 pm, scheduled reads today's short date followed by
            // "8:30 pm", and next reads tomorrow's date with the same time.
            Assert.Equal(DateTime.Today.ToShortDateString() + " " + time, scheduled);
            Assert.Equal(DateTime.Today.AddDays(1).ToShortDateString() + " " + time, next);
            Assert.True(File.Exists(Path.Combine(dest, "4444_bu.zip")));
            Assert.Equal(new[] { "An unattended backup has been scheduled. If you Exit the Backup Utility it will not run.  Do you still wish to Exit?" }, _Messages);
        }

        [Fact]
        public void StartPurgesDatedZipsOlderThanPurgeDays()
        {
            // An '_' in the folder or the account does not move the date.
            string dest = Path.Combine(Ui.TempFolder(), "backups_1");
            Directory.CreateDirectory(dest);
            // No dealers are configured, so only the startup purge acts on the destination.
            Settings(dest, ConfigManager.BackupDestinationType.FileTransfer, ConfigManager.NamePatternType.IncludeDate);
            ConfigManager.Settings.PurgeDays = 5;
            ConfigManager.SaveToFile();
            // Six days old is past PurgeDays 5 and is removed. Five days old stays, so a file
            // exactly PurgeDays old is kept.
            string old = Path.Combine(dest, "1111_" + DateTime.Today.AddDays(-6).ToString("yyyyMMdd") + "_bu.zip");
            string recent = Path.Combine(dest, "1111_" + DateTime.Today.AddDays(-5).ToString("yyyyMMdd") + "_bu.zip");
            // Its name carries a date from long ago, so it must go in spite of the extra '_' in
            // the account.
            string account = Path.Combine(dest, "11_1_20200131_bu.zip");
            // A name without a date falls back to the file's last write time.
            string undated = Path.Combine(dest, "1111_nodate_bu.zip");
            foreach (string file in new[] { old, recent, account, undated })
                File.WriteAllText(file, "");
            // Only undated's write time is set back. The other files are new, so only their names
            // can make them old.
            File.SetLastWriteTime(undated, DateTime.Today.AddDays(-30));

            // The names' dates read the same on a day-month-year machine.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-GB");
            try
            {
                RunProgram(form =>
                {
                    // The menu is declined until all three old files are gone.
                    if (!(form is FrmMenu) || File.Exists(old) || File.Exists(account) || File.Exists(undated))
                        return false;
                    form.Close();
                    return true;
                });
            }
            finally
            {
                // DefaultThreadCurrentCulture is process-wide, so it is reset even if the run
                // fails.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }

            Assert.Equal(new[] { recent }, Directory.GetFiles(dest));
        }

        [Fact]
        public void RecoverRestoresTheCheckedFilesOfABackup()
        {
            string dealer = Dealer("1111"), backups = Ui.TempFolder(), notDealer = Ui.TempFolder();
            Directory.CreateDirectory(Path.Combine(dealer, "sub", "deep"));
            File.WriteAllText(Path.Combine(dealer, "sub", "deep", "deep.dat"), "deep");
            Directory.CreateDirectory(Path.Combine(dealer, "sub2"));
            File.WriteAllText(Path.Combine(dealer, "sub2", "more.dat"), "more");
            // FastZip zips the whole dealer, subfolders included (recurse true, empty filter). The
            // dealer then loses cust.dat, cust.idx and the sub tree.
            new FastZip().CreateZip(Path.Combine(backups, "1111_bu.zip"), dealer, true, "");
            File.Delete(Path.Combine(dealer, "cust.dat"));
            File.Delete(Path.Combine(dealer, "cust.idx"));
            Directory.Delete(Path.Combine(dealer, "sub"), true);
            Settings(backups, ConfigManager.BackupDestinationType.FileTransfer, ConfigManager.NamePatternType.NoDate, dealer);
            // Left by an earlier load of another backup, in the folder Load names after the path.
            string temp = Path.Combine(Path.GetTempPath(), "bk_" + backups.Substring(backups.LastIndexOf('\\') + 1));
            // For example, a backups folder ending in \x1 gives bk_x1 under the temp path.
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "stale.dat"), "stale");
            string[] listed = null;
            int offeredForNotDealer = -1;
            char slash = Path.DirectorySeparatorChar;

            RunProgram(form =>
            {
                if (!(form is FrmRecover))
                    return CloseDialogs(form);
                var backupFile = Ui.Get<ComboBox>(form, "cmbBackupFile");
                // A typed folder that is not a dealer offers no backup files (count 0) and shows
                // Load's message.
                Ui.Get<ComboBox>(form, "cmbAdPath").Text = notDealer;
                offeredForNotDealer = backupFile.Items.Count;
                Ui.Get<ComboBox>(form, "cmbAdPath").SelectedIndex = 0;
                // The backup folder typed by hand, key by key.
                var backupPath = Ui.Get<TextBox>(form, "txtBackupPath");
                backupPath.Text = "";
                Ui.Type(backupPath, backups);
                backupFile.SelectedItem = "1111_bu.zip";
                // Loading lists every file in the zip with the system separator, but not stale.dat
                // from the earlier load.
                Ui.Click(form, "btnLoad");
                var files = Ui.Get<CheckedListBox>(form, "lbFiles");
                listed = files.Items.Cast<string>().ToArray();
                files.SetItemChecked(files.Items.IndexOf("cust.dat"), true);
                files.SetItemChecked(files.Items.IndexOf("sub" + Path.DirectorySeparatorChar + "parts.dat"), true);
                Ui.Click(form, "btnRecover");
                form.Close();
                return true;
            }, "/recover");

            Assert.Equal(0, offeredForNotDealer);
            // Sorted ordinally, so the comparison does not depend on the list's own order.
            Assert.Equal(new[] { "cust.dat", "sub" + slash + "deep" + slash + "deep.dat", "sub" + slash + "parts.dat", "sub2" + slash + "more.dat", "udinet.ini" },
                         listed.OrderBy(n => n, StringComparer.Ordinal));
            // The bad path's message comes first, then the restore's message.
            Assert.Equal(new[] { notDealer + " does not contain a valid AIS directory.", "Finished restoring files." }, _Messages);
            Assert.Equal("cust 1111", File.ReadAllText(Path.Combine(dealer, "cust.dat")));
            Assert.True(File.Exists(Path.Combine(dealer, "cust.idx")));
            Assert.Equal("parts", File.ReadAllText(Path.Combine(dealer, "sub", "parts.dat")));
        }

        [Fact]
        public void DealerInfoLoadsOnlyAFolderWithAnAccount()
        {
            var info = new DealerInfo();
            // An empty folder has no udinet.ini, so ACNO reads empty and Load throws, leaving all
            // three fields at their defaults.
            Assert.ThrowsAny<Exception>(() => info.Load(Ui.TempFolder()));
            Assert.Equal(string.Empty, info.ACNO);
            Assert.Null(info.DATAPATH);
            Assert.Null(info.ADPATH);

            string dealer = Dealer("5555");
            info.Load(dealer);
            Assert.Equal("5555", info.ACNO);
            Assert.Equal(dealer, info.DATAPATH);
            Assert.Equal(dealer, info.ADPATH);
        }
    }
}
