/*
 * A small dialog that reads the unattended backup settings from ConfigManager.Settings when it
 * opens and, on Save, writes the chosen daily time and the on/off flag back, saves them to file
 * and closes. Cancel closes without writing anything. The time is kept as text, so opening parses
 * it back into the picker, and saving formats it again from the picker's value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Veltario.Backup.Configuration;

namespace Veltario.Backup.Main
{
    /// <summary>
    /// Sets the daily unattended backup time and turns unattended backups on or off.
    /// </summary>
    public class frmUnattended : Form
    {
        #region Members
        private IContainer components;
        private Label lblTime;
        private DateTimePicker dtpBackupTime;
        private CheckBox chkEnabled;
        private Button btnSave;
        private Button btnCancel;
        #endregion

        #region Constructor/Destructor
        public frmUnattended()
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
        /// Shows the saved time, if any, and whether unattended backups are on.
        /// </summary>
        void FrmUnattendedLoad(object sender, EventArgs e)
        {
            DateTime backupTime;
            // A stored time that does not parse, such as the empty value of a first start, leaves
            // the picker at its default, the current date and time.
            if(DateTime.TryParse(ConfigManager.Settings.BackupTime, out backupTime))
            {
                dtpBackupTime.Value = backupTime;
            }
            chkEnabled.Checked = ConfigManager.Settings.UnattendedEnabled;
        }

        /// <summary>
        /// Stores the time as "h:mm tt" in lower case (e.g. "8:30 pm"), the form that the
        /// unattended loop compares with the clock.
        /// </summary>
        void BtnSaveClick(object sender, EventArgs e)
        {
            // Only hour, minute and AM/PM reach the settings, so the date part of the picker's
            // Value is dropped here.
            ConfigManager.Settings.BackupTime = dtpBackupTime.Value.ToString("h:mm tt").ToLower();
            ConfigManager.Settings.UnattendedEnabled = chkEnabled.Checked;
            // Written to file before Close, so the unattended loop and the next start read the new
            // values.
            ConfigManager.SaveToFile();
            Close();
        }

        void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Designer
        /// <summary>
        /// The picker uses a custom "h:mm tt" format with up-down arrows, so only the time can be
        /// edited. The Load handler is attached last, so it runs when the form is shown.
        /// </summary>
        private void InitializeComponent()
        {
            lblTime = new Label();
            dtpBackupTime = new DateTimePicker();
            chkEnabled = new CheckBox();
            btnSave = new Button();
            btnCancel = new Button();
            SuspendLayout();

            // lblTime
            lblTime.AutoSize = true;
            lblTime.Location = new Point(12, 18);
            lblTime.Name = "lblTime";
            lblTime.Size = new Size(105, 13);
            lblTime.TabIndex = 0;
            lblTime.Text = "Daily Backup Time";

            // dtpBackupTime
            dtpBackupTime.CustomFormat = "h:mm tt";
            dtpBackupTime.Format = DateTimePickerFormat.Custom;
            dtpBackupTime.Location = new Point(130, 14);
            dtpBackupTime.Name = "dtpBackupTime";
            dtpBackupTime.ShowUpDown = true;
            dtpBackupTime.Size = new Size(100, 20);
            dtpBackupTime.TabIndex = 1;

            // chkEnabled
            chkEnabled.AutoSize = true;
            chkEnabled.Location = new Point(15, 48);
            chkEnabled.Name = "chkEnabled";
            chkEnabled.Size = new Size(180, 17);
            chkEnabled.TabIndex = 2;
            chkEnabled.Text = "Enable Unattended Backups";
            chkEnabled.UseVisualStyleBackColor = true;

            // btnSave
            btnSave.Location = new Point(74, 80);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.TabIndex = 3;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += BtnSaveClick;

            // btnCancel
            btnCancel.Location = new Point(155, 80);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += BtnCancelClick;

            // frmUnattended
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Silver;
            ClientSize = new Size(244, 115);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(chkEnabled);
            Controls.Add(dtpBackupTime);
            Controls.Add(lblTime);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmUnattended";
            Text = "Unattended Backup";
            Load += FrmUnattendedLoad;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
