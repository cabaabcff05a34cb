/*
 * Main menu window of the backup utility, plus two background workers that it starts. On load it
 * writes default settings if no config file exists, shows when the next unattended run is due, and
 * starts the unattended loop when a backup time is set. For file-transfer destinations with dated
 * names, it also starts a one-shot purge of old backup zips. The unattended worker checks the
 * shared ConfigManager.Settings every five seconds and calls ProcessBackup.Process when the clock
 * matches the stored time. It then refreshes this form's label through Program.MenuForm, so
 * changes made in the setup or unattended dialogs reach the loop without a restart.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.ComponentModel;
using System.Globalization;

using Veltario.Backup.Backup;
using Veltario.Backup.Setup;
using Veltario.Backup.Configuration;

using log4net;
using ICSharpCode.SharpZipLib;

namespace Veltario.Backup.Main
{
    public class FrmMenu:Form
    {
        #region Members
        private IContainer components;
        private Button btnBackup;
        private Label lblTitle;
        private Button btnSetup;
        private Button btnUnattended;
        private Button btnExit;
        private Label lblUnattended;
        private Label lblUnattendedDate;
        /// <summary>
        /// One worker instance lives as long as the form. UnattendedSetup and
        /// UpdateUnattendedRestart check IsBusy before starting it, because BackgroundWorker throws
        /// InvalidOperationException if RunWorkerAsync is called while it is still running.
        /// </summary>
        private readonly UnattendedThread _Unattended = new UnattendedThread();
        #endregion

        #region Constructor/Destructor
        public FrmMenu()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Events
        /// <summary>
        /// Setup Button Click.
        /// </summary>
        void BtnSetupClick(object sender, EventArgs e)
        {
            FrmSetup SetupForm = new FrmSetup();
            SetupForm.StartPosition = FormStartPosition.CenterParent;
            // ShowDialog blocks until the setup window closes, so the form is disposed only after
            // the user has finished with it.
            SetupForm.ShowDialog(this);
            SetupForm.Dispose();
            GC.Collect();
        }
        
        /// <summary>
        /// Exit when Exit button Clicked.
        /// </summary>
        void BtnExitClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Open Backup Directories window.
        /// </summary>
        void BtnBackupClick(object sender, EventArgs e)
		{
			FrmBackup BackupForm = new FrmBackup();
			BackupForm.StartPosition = FormStartPosition.CenterParent;
			BackupForm.ShowDialog(this);
			BackupForm.Dispose();
			GC.Collect();			
		}
        
        /// <summary>
        /// Form Loaded.  Do necessary setup.
        /// </summary>
        void FrmMenuLoad(object sender, EventArgs e)
        {
            // Defaults are written before the schedule is read below, so a first run shows "Not
            // Scheduled" instead of reading settings that were never saved.
            if(!File.Exists(ConfigManager.ConfigFile))
            {
				ConfigManager.Settings.MediaDrive=string.Empty;
				ConfigManager.Settings.MediaType = ConfigManager.BackupDestinationType.FileTransfer;
				ConfigManager.Settings.Password = "CHANGE_ME";
				ConfigManager.SaveToFile();
            }
            
            DisplayNextUnattended();
            UnattendedSetup();

            // Run a purge for this machine.
            if(ConfigManager.Settings.MediaType == ConfigManager.BackupDestinationType.FileTransfer &&
                ConfigManager.Settings.NamePattern == ConfigManager.NamePatternType.IncludeDate)
            {
                // The purge runs on its own worker and the load is not held up waiting for it. It
                // only deletes files whose names carry a date, which is why it is limited to the
                // IncludeDate pattern.
                PurgeThread pThread = new PurgeThread();

                pThread.DoWork += pThread.RunPurge;
                pThread.RunWorkerAsync();
                Application.DoEvents();    						
            }
        }
        
        /// <summary>
        /// Open the Unattended window.
        /// </summary>
        void BtnUnattendedClick(object sender, EventArgs e)
        {
            frmUnattended fUnattended = new frmUnattended();
            fUnattended.StartPosition = FormStartPosition.CenterParent;
            fUnattended.ShowDialog(this);
            fUnattended.Dispose();
            GC.Collect();
            
            // Called after the dialog closes so that a backup time set just now starts the loop if
            // it is not already running. The label is then refreshed to match the new settings.
            UnattendedSetup();
            DisplayNextUnattended();
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Checks to see if There is an Unattended setting. If There is and the
        /// Thread is not Busy then it will Start a Background Thread.
        /// </summary>
        private void UnattendedSetup()
        {
            // The handlers are attached in the same guarded block that starts the worker, so they
            // are added only when a start actually happens. If a time is saved later, the
            // unattended button path reaches this block again.
            if(ConfigManager.Settings.BackupTime != string.Empty && !_Unattended.IsBusy)
            {
                _Unattended.DoWork += _Unattended.RunUnattendedBackup;
                _Unattended.RunWorkerCompleted += UpdateUnattendedRestart;
                _Unattended.RunWorkerAsync();
                Application.DoEvents();
            }
        }
        
        /// <summary>
        /// Display Date and Time for next run of Unattented backups.
        /// </summary>
        public static void DisplayNextUnattended()
        {
            if(ConfigManager.Settings.BackupTime != string.Empty && ConfigManager.Settings.UnattendedEnabled)
            {
                StringBuilder nextRun = new StringBuilder();
                int hour;
                
                // Expects BackupTime in the form "h:mm am" or "h:mm pm". For "2:30 pm", hour is 2,
                // minute is 30, and "pm" adds 12 hours, giving 14:30.
                if(!int.TryParse(ConfigManager.Settings.BackupTime.Substring(0,ConfigManager.Settings.BackupTime.IndexOf(':')),out hour))
                {
                    hour = 0;
                }
                // On a 12-hour clock, 12 means the start of the half day. So "12:15 am" becomes
                // 00:15, and "12:05 pm" becomes 0, then 12 after the pm shift, giving 12:05.
                if(hour == 12)
                {
                    hour = 0;
                }
                
                int minute;
                if(!int.TryParse(ConfigManager.Settings.BackupTime.Substring(ConfigManager.Settings.BackupTime.IndexOf(':') + 1,2),out minute))
                {
                    minute = 0;
                }
                DateTime today = DateTime.Today;
                DateTime nextDate = new DateTime(today.Year, DateTime.Today.Month, DateTime.Today.Day, hour, minute, 0);
                
                if(ConfigManager.Settings.BackupTime.Substring(ConfigManager.Settings.BackupTime.IndexOf(' ') + 1, 2) == "pm")
                {
                    nextDate = nextDate.AddHours(12);
                }
                
                // If today's run time has already passed, tomorrow's date is shown. For example,
                // at 15:00 with "2:30 pm" the label reads tomorrow's date followed by "2:30 pm".
                nextRun.Append ((DateTime.Now > nextDate) ? DateTime.Today.AddDays(1).ToShortDateString() : DateTime.Today.ToShortDateString());
                nextRun.Append(" ");
                nextRun.Append(ConfigManager.Settings.BackupTime);
                
                // Invoke is needed because the background loop also calls this method after a
                // backup. Program.MenuForm must be this form and its handle must already exist.
                Program.MenuForm.lblUnattendedDate.Invoke((MethodInvoker)delegate {Program.MenuForm.lblUnattendedDate.Text = nextRun.ToString();});
                return;
            }
            
            // Invoke for the same reason: the background loop reaches this branch when unattended
            // backups were turned off during a scheduled backup.
            Program.MenuForm.lblUnattendedDate.Invoke((MethodInvoker)delegate {Program.MenuForm.lblUnattendedDate.Text = "Not Scheduled";});
        }
        
        /// <summary>
        /// Used to Restart the Unattended loop if a backup is Run outside that thread.
        /// </summary>
        void UpdateUnattendedRestart(object sender, RunWorkerCompletedEventArgs args)
        {
            DisplayNextUnattended();
            // The existing DoWork handler is reused here, so only the start is repeated and
            // nothing is subscribed again.
            if(ConfigManager.Settings.BackupTime != string.Empty && !_Unattended.IsBusy)
            {
                _Unattended.RunWorkerAsync();
                Application.DoEvents();
            }
        }
        #endregion

        void lblTitle_Click(object sender, EventArgs e)
        {
            
        }

        void FrmMenuFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled only when an unattended schedule is enabled and the user
            // answers No. In every other case the window closes.
            if(ConfigManager.Settings.UnattendedEnabled &&
                (DialogResult.No == MessageBox.Show("An unattended backup has been scheduled. If you Exit the Backup Utility it will not run.  Do you still wish to Exit?", "Confirm Exit", MessageBoxButtons.YesNo)))
            {
                e.Cancel = true;
            }
        }

        #region Designer
        /// <summary>
        /// Setting MinimumSize and MaximumSize to the same value and turning off MaximizeBox keeps
        /// the window at a fixed size. The four buttons are stacked 55 pixels apart.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMenu));
            btnBackup = new Button();
            lblTitle = new Label();
            btnSetup = new Button();
            btnUnattended = new Button();
            btnExit = new Button();
            lblUnattended = new Label();
            lblUnattendedDate = new Label();
            SuspendLayout();

            // btnBackup
            btnBackup.BackColor = Color.FromArgb(128, 128, 255);
            btnBackup.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnBackup.Location = new Point(-1, 180);
            btnBackup.Name = "btnBackup";
            btnBackup.Size = new Size(410, 56);
            btnBackup.TabIndex = 2;
            btnBackup.Text = "Create Backup";
            btnBackup.UseVisualStyleBackColor = false;
            btnBackup.Click += BtnBackupClick;

            // lblTitle
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblTitle.ForeColor = Color.Black;
            lblTitle.Location = new Point(125, 9);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(178, 29);
            lblTitle.TabIndex = 14;
            lblTitle.Text = "Backup Utilities";
            lblTitle.Click += lblTitle_Click;

            // btnSetup
            btnSetup.BackColor = Color.FromArgb(128, 128, 255);
            btnSetup.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSetup.Location = new Point(-1, 235);
            btnSetup.Name = "btnSetup";
            btnSetup.Size = new Size(410, 56);
            btnSetup.TabIndex = 17;
            btnSetup.Text = "System Setup";
            btnSetup.UseVisualStyleBackColor = false;
            btnSetup.Click += BtnSetupClick;

            // btnUnattended
            btnUnattended.BackColor = Color.FromArgb(128, 128, 255);
            btnUnattended.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnUnattended.Location = new Point(-1, 290);
            btnUnattended.Name = "btnUnattended";
            btnUnattended.Size = new Size(410, 56);
            btnUnattended.TabIndex = 19;
            btnUnattended.Text = "Unattended";
            btnUnattended.UseVisualStyleBackColor = false;
            btnUnattended.Click += BtnUnattendedClick;

            // btnExit
            btnExit.BackColor = Color.FromArgb(128, 128, 255);
            btnExit.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnExit.Location = new Point(-1, 345);
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(410, 56);
            btnExit.TabIndex = 20;
            btnExit.Text = "Exit to Desktop";
            btnExit.UseVisualStyleBackColor = false;
            btnExit.Click += BtnExitClick;

            // lblUnattended
            lblUnattended.AutoSize = true;
            lblUnattended.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblUnattended.ForeColor = Color.Black;
            lblUnattended.Location = new Point(96, 75);
            lblUnattended.Name = "lblUnattended";
            lblUnattended.Size = new Size(219, 24);
            lblUnattended.TabIndex = 21;
            lblUnattended.Text = "Next Unattended Backup";

            // lblUnattendedDate
            lblUnattendedDate.AutoSize = true;
            lblUnattendedDate.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblUnattendedDate.ForeColor = Color.Black;
            lblUnattendedDate.Location = new Point(96, 99);
            lblUnattendedDate.MinimumSize = new Size(219, 24);
            lblUnattendedDate.Name = "lblUnattendedDate";
            lblUnattendedDate.Size = new Size(219, 24);
            lblUnattendedDate.TabIndex = 22;
            lblUnattendedDate.TextAlign = ContentAlignment.MiddleCenter;

            // FrmMenu
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Silver;
            ClientSize = new Size(407, 402);
            Controls.Add(lblUnattendedDate);
            Controls.Add(lblUnattended);
            Controls.Add(btnExit);
            Controls.Add(btnUnattended);
            Controls.Add(btnSetup);
            Controls.Add(lblTitle);
            Controls.Add(btnBackup);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new Size(415, 431);
            MinimumSize = new Size(415, 431);
            Name = "FrmMenu";
            Text = "VeltaRio Backup Utility";
            FormClosing += FrmMenuFormClosing;
            Load += FrmMenuLoad;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
    
    #region Background Threads
    /// <summary>
    /// Runs the unattended schedule as an endless polling loop. Exceptions are caught inside the
    /// loop, so one failed backup is logged and polling carries on.
    /// </summary>
    internal class UnattendedThread : BackgroundWorker
    {
        private readonly ILog _Log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		internal void RunUnattendedBackup(object sender, DoWorkEventArgs args)
        {
            string runLastDate = string.Empty;
            
            while(true)
            {
                try
                {
                    // Both strings are built with the same lowercase "h:mm tt" shape as the stored
                    // BackupTime, so a plain string comparison tests whether the current minute
                    // matches the schedule.
                    string nowDateTime = DateTime.Now.ToString("MM dd yyyy h:mm tt").ToLower();
                    string nowTime = DateTime.Now.ToString("h:mm tt").ToLower();
                    string backupTime = ConfigManager.Settings.BackupTime;
                    bool UnattendedEnabled = ConfigManager.Settings.UnattendedEnabled;

                    //  Do not run at the exact same day and time twice.
                    if(UnattendedEnabled && nowDateTime != runLastDate && nowTime == backupTime)
                    {
                        // Recording the full date and minute stops a second run in the same
                        // minute. A backup that finishes within that minute reaches the sleep
                        // branch on the next pass instead of starting again.
                        runLastDate = nowDateTime;
                        
                         List<string> BackupPaths = new List<string>();
                        // Only directory entries marked CreateBackup are passed on. If none are
                        // marked, Process receives an empty list.
                        for(int i=0;i<ConfigManager.Settings.ZALDETIADirectoryList.Length;i++)
                        {
                            if(ConfigManager.Settings.ZALDETIADirectoryList[i].CreateBackup)
                            {
                                BackupPaths.Add(ConfigManager.Settings.ZALDETIADirectoryList[i].AdPath);
                            }
                        }

                        ProcessBackup.Process(BackupPaths, 0);
                        // Refreshes the menu label to the next due date once the backup returns.
                        // If unattended backups were switched off meanwhile, the label shows "Not
                        // Scheduled" instead.
                        FrmMenu.DisplayNextUnattended();
                    }
                    else
                    {
                        // The sleep happens only when no backup runs, so the clock is checked
                        // about every five seconds and a one-minute window is never skipped.
                        Thread.Sleep(5000);
                    }
                }
                catch(Exception appError)
                {
                    _Log.Error(appError.ToString());
                }
                Application.DoEvents();
            }
        }
    }

    /// <summary>
    /// Background thread to purge backup files from the system.
    /// This will help prevent a system running out of drive space.
    /// </summary>
    internal class PurgeThread : BackgroundWorker
    {
        private readonly ILog _Log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		internal void RunPurge(object sender, DoWorkEventArgs args)
        {
            try
            {
                List<string> backupFiles = new List<string>();
                // Only files ending in "_bu.zip" in the MediaDrive folder are considered.
                // Subfolders are not searched.
                backupFiles.AddRange(Directory.GetFiles(ConfigManager.Settings.MediaDrive,"*_bu.zip"));
                backupFiles.Sort();

                foreach(string s in backupFiles)
                {
                    // Expects names in the form prefix_yyyyMMdd_bu.zip, with the last '_' before
                    // "_bu.zip" in front of the date. Example: "pc_20240131_bu.zip" gives
                    // "01-31-2024".
                    int pos = s.LastIndexOf('_', s.Length - 8);
                    StringBuilder date = new StringBuilder();
                    
                    date.Append(s.Substring(pos+5,2));
                    date.Append("-");
                    date.Append(s.Substring(pos+7,2));
                    date.Append("-");
                    date.Append(s.Substring(pos+1,4));

                    DateTime fileDate;
                    // If the name does not hold a valid date, the file's last write time is used
                    // as its date instead.
                    if(!DateTime.TryParseExact(date.ToString(), "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out fileDate))
                    {
                        fileDate = File.GetLastWriteTime(s);
                    }

                    // A file is deleted only if it is strictly older than the cutoff. With
                    // PurgeDays set to 30 on January 31, the cutoff is January 1, so a file dated
                    // December 31 is removed and one dated January 1 is kept.
                    if(fileDate < DateTime.Today.AddDays(-ConfigManager.Settings.PurgeDays))
                    {
                        File.Delete(s);
                    }
                }            	
            }
            catch(Exception appError)
            {
                _Log.Error(appError.ToString());
            }

            Application.DoEvents();
        }
    }
    #endregion
}
