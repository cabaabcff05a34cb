/*
 * Shows a dialog where the user picks the source directories, a destination (a folder path or a
 * CD/DVD drive), a backup file name pattern and the purge days, all held in
 * ConfigManager.Settings. On load it fills the controls from the saved settings, and first writes
 * a default config file if none exists. Almost every control event ends by calling SetupComplete,
 * which enables Backup only when a directory is checked and the chosen destination has a value.
 * The radio and name-pattern handlers share one rule: purge days show only in file-copy mode with
 * the dated pattern. Backup writes the settings back, then passes the checked paths to
 * ProcessBackup.Process.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;
using System.Drawing;
using Veltario.Backup.Configuration;
using Veltario.Burner;
using VeltaRio.Common;


namespace Veltario.Backup.Backup
{
    public class FrmBackup : System.Windows.Forms.Form
    {

        #region Event Handlers

        private void FrmBackupLoad(object sender, EventArgs e)
        {
            // If there is no config file, init with the default settings
            if (!File.Exists(ConfigManager.ConfigFile))
            {
                // Defaults are an empty destination in file-copy mode, saved at once so the file
                // exists for later runs; the fields shown here are then read back as usual.
                ConfigManager.Settings.MediaDrive = "";
                ConfigManager.Settings.MediaType = ConfigManager.BackupDestinationType.FileTransfer;
                ConfigManager.SaveToFile();
            }

            // Populate the cd drive list
            DriveInfo[] drives = DriveInfo.GetDrives();
            // Only optical drives go into the burn list, under names such as "D:\", which are what
            // MediaDrive stores in burn mode.
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.CDRom)
                    cmbDrive.Items.Add(drive.Name);
            }

            // Get current settings for display
            DisplaySavedSettings();
            // Runs after the saved values are shown, so the Backup button starts in a state that
            // matches them.
            SetupComplete();
        }

        private void BtnAddClick(object sender, EventArgs e)
        {
            // A cancelled dialog adds nothing.
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                return;
            // Loading DealerInfo from the folder serves only as a check: any exception rejects the
            // folder, and the loaded data is not kept.
            DealerInfo di=new DealerInfo();
            try
            {
                di.Load(folderBrowserDialog1.SelectedPath);
                // The new folder is added already checked; nothing stops the same path from being
                // added twice.
                lbDirectories.Items.Add(folderBrowserDialog1.SelectedPath, true);
            }
            catch (Exception)
            {
                MessageBox.Show(this, folderBrowserDialog1.SelectedPath + " does not contain a valid AIS directory.");
            }
            SetupComplete();
        }

        private void BtnDeleteClick(object sender, EventArgs e)
        {
            lbDirectories.Items.Remove(lbDirectories.SelectedItem);
            SetupComplete();
        }

        private void BtnBackupClick(object sender, EventArgs e)
        {
            // The form is hidden while the backup runs and closed after Process returns.
            this.Visible = false;
            // Saved before the backup, so the config file matches the settings this run uses.
            SaveCurrentSetup();
            List<string> paths = new List<string>();
            foreach (String path in lbDirectories.CheckedItems)
                paths.Add(path);
            ProcessBackup.Process(paths, 1);
            this.Close();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnMediaClick(object sender, EventArgs e)
        {
            // Starts the browser at the current path when one is typed. A cancel leaves the text
            // as it was.
            if (txtMediaDrive.Text.Trim() != String.Empty)
                folderBrowserDialog1.SelectedPath = txtMediaDrive.Text;
            // Only an OK result replaces the typed path.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                txtMediaDrive.Text = folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// Tests rbBurn rather than its own button, so both radio handlers apply the same layout
        /// for whichever mode is now selected.
        /// </summary>
        private void RbFileCopyCheckedChanged(object sender, EventArgs e)
        {
            if (rbBurn.Checked)
            {
                txtMediaDrive.Visible = false;
                btnMedia.Visible = false;
                cmbDrive.Visible = true;
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
                // Both radio buttons' CheckedChanged handlers fire on every switch, and the order
                // is not fixed. This handler clears the drive selection, while
                // RbBurnCheckedChanged restores the saved drive, so the end state depends on
                // which handler runs last.
                cmbDrive.SelectedIndex = -1;
            }
            else
            {
                // Restores the saved path in file-copy mode, as RbBurnCheckedChanged does.
                txtMediaDrive.Text = ConfigManager.Settings.MediaDrive;
                txtMediaDrive.Visible = true;
                btnMedia.Visible = true;
                cmbDrive.Visible = false;
                // You can only purge when you have selected to include the date in the file name
                if (cmbNamePattern.SelectedIndex == 1)
                {
                    lblPurgeDays.Visible = true;
                    txtPurgeDays.Visible = true;
                }
                else
                {
                    lblPurgeDays.Visible = false;
                    txtPurgeDays.Visible = false;
                }

            }

            // The destination control changed, so the Backup button state is re-evaluated.
            SetupComplete();

        }

        private void RbBurnCheckedChanged(object sender, EventArgs e)
        {
            if (rbBurn.Checked)
            {
                txtMediaDrive.Visible = false;
                btnMedia.Visible = false;
                cmbDrive.Visible = true;
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
                // FindString matches by prefix and returns -1 when nothing matches, e.g. a saved
                // folder path, which leaves no drive selected and keeps Backup disabled.
                cmbDrive.SelectedIndex = cmbDrive.FindString(ConfigManager.Settings.MediaDrive);
            }
            else
            {
                // Any unsaved typed path is replaced by the saved MediaDrive, which after burn
                // mode may be a drive name such as "E:\".
                txtMediaDrive.Text = ConfigManager.Settings.MediaDrive;
                txtMediaDrive.Visible = true;
                btnMedia.Visible = true;
                cmbDrive.Visible = false;
                // You can only purge when you have selected to include the date in the file name
                if (cmbNamePattern.SelectedIndex == 1)
                {
                    lblPurgeDays.Visible = true;
                    txtPurgeDays.Visible = true;
                }
                else
                {
                    lblPurgeDays.Visible = false;
                    txtPurgeDays.Visible = false;
                }
            }


            SetupComplete();
        }

        #endregion

        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.RadioButton rbFileCopy;
        private System.Windows.Forms.RadioButton rbBurn;
        private System.Windows.Forms.Label lblSources;
        /// <summary>
        /// One dialog serves both the Add and Browse buttons, so the SelectedPath left by one
        /// becomes the starting folder for the other.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblCopyPath;
        private System.Windows.Forms.Button btnMedia;
        private System.Windows.Forms.TextBox txtMediaDrive;
        private System.Windows.Forms.ComboBox cmbDrive;
        internal System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.CheckedListBox lbDirectories;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPurgeDays;
        /// <summary>
        /// Despite its prefix this is a NumericUpDown; no range is set in InitializeComponent, so
        /// the default range of 0 to 100 applies.
        /// </summary>
        private System.Windows.Forms.NumericUpDown txtPurgeDays;
        private System.Windows.Forms.ComboBox cmbNamePattern;
        private System.Windows.Forms.Label lblNamePattern;
        public FrmBackup()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDestination = new System.Windows.Forms.Label();
            this.rbFileCopy = new System.Windows.Forms.RadioButton();
            this.rbBurn = new System.Windows.Forms.RadioButton();
            this.lblSources = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBackup = new System.Windows.Forms.Button();
            this.lblCopyPath = new System.Windows.Forms.Label();
            this.btnMedia = new System.Windows.Forms.Button();
            this.txtMediaDrive = new System.Windows.Forms.TextBox();
            this.cmbDrive = new System.Windows.Forms.ComboBox();
            this.lbDirectories = new System.Windows.Forms.CheckedListBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblPurgeDays = new System.Windows.Forms.Label();
            this.txtPurgeDays = new System.Windows.Forms.NumericUpDown();
            this.cmbNamePattern = new System.Windows.Forms.ComboBox();
            this.lblNamePattern = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtPurgeDays)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDestination.Location = new System.Drawing.Point(9, 115);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(124, 16);
            this.lblDestination.TabIndex = 0;
            this.lblDestination.Text = "Backup Destination";
            // 
            // rbFileCopy
            // 
            this.rbFileCopy.AutoSize = true;
            this.rbFileCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbFileCopy.Location = new System.Drawing.Point(177, 113);
            this.rbFileCopy.Name = "rbFileCopy";
            this.rbFileCopy.Size = new System.Drawing.Size(83, 20);
            this.rbFileCopy.TabIndex = 3;
            this.rbFileCopy.TabStop = true;
            this.rbFileCopy.Text = "File Copy";
            this.rbFileCopy.UseVisualStyleBackColor = true;
            this.rbFileCopy.CheckedChanged += new System.EventHandler(this.RbFileCopyCheckedChanged);
            // 
            // rbBurn
            // 
            this.rbBurn.AutoSize = true;
            this.rbBurn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbBurn.Location = new System.Drawing.Point(177, 139);
            this.rbBurn.Name = "rbBurn";
            this.rbBurn.Size = new System.Drawing.Size(78, 20);
            this.rbBurn.TabIndex = 4;
            this.rbBurn.TabStop = true;
            this.rbBurn.Text = "CD/DVD";
            this.rbBurn.UseVisualStyleBackColor = true;
            this.rbBurn.CheckedChanged += new System.EventHandler(this.RbBurnCheckedChanged);
            // 
            // lblSources
            // 
            this.lblSources.AutoSize = true;
            this.lblSources.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSources.Location = new System.Drawing.Point(12, 12);
            this.lblSources.Name = "lblSources";
            this.lblSources.Size = new System.Drawing.Size(159, 16);
            this.lblSources.TabIndex = 6;
            this.lblSources.Text = "ZALDETIA Directories to backup";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(12, 221);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(410, 221);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(89, 23);
            this.btnBackup.TabIndex = 9;
            this.btnBackup.Text = "Backup";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.BtnBackupClick);
            // 
            // lblCopyPath
            // 
            this.lblCopyPath.AutoSize = true;
            this.lblCopyPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyPath.Location = new System.Drawing.Point(9, 167);
            this.lblCopyPath.Name = "lblCopyPath";
            this.lblCopyPath.Size = new System.Drawing.Size(105, 16);
            this.lblCopyPath.TabIndex = 12;
            this.lblCopyPath.Text = "Destination Path";
            // 
            // btnMedia
            // 
            this.btnMedia.Location = new System.Drawing.Point(333, 164);
            this.btnMedia.Name = "btnMedia";
            this.btnMedia.Size = new System.Drawing.Size(66, 23);
            this.btnMedia.TabIndex = 6;
            this.btnMedia.Text = "Browse";
            this.btnMedia.UseVisualStyleBackColor = true;
            this.btnMedia.Click += new System.EventHandler(this.BtnMediaClick);
            // 
            // txtMediaDrive
            // 
            this.txtMediaDrive.Location = new System.Drawing.Point(175, 165);
            this.txtMediaDrive.MaxLength = 5000;
            this.txtMediaDrive.Name = "txtMediaDrive";
            this.txtMediaDrive.Size = new System.Drawing.Size(152, 20);
            this.txtMediaDrive.TabIndex = 5;
            this.txtMediaDrive.TextChanged += new System.EventHandler(this.TxtMediaDriveTextChanged);
            // 
            // cmbDrive
            // 
            this.cmbDrive.FormattingEnabled = true;
            this.cmbDrive.Location = new System.Drawing.Point(175, 165);
            this.cmbDrive.Name = "cmbDrive";
            this.cmbDrive.Size = new System.Drawing.Size(121, 21);
            this.cmbDrive.TabIndex = 5;
            this.cmbDrive.SelectedIndexChanged += new System.EventHandler(this.CmbDriveSelectedIndexChanged);
            // 
            // lbDirectories
            // 
            this.lbDirectories.FormattingEnabled = true;
            this.lbDirectories.Location = new System.Drawing.Point(175, 9);
            this.lbDirectories.Name = "lbDirectories";
            this.lbDirectories.Size = new System.Drawing.Size(152, 94);
            this.lbDirectories.TabIndex = 0;
            this.lbDirectories.Click += new System.EventHandler(this.LBDirectoriesClick);
            this.lbDirectories.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LBDirectoriesKeyUp);
            this.lbDirectories.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LBDirectoriesMouseUp);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(333, 41);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(166, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete Selected ZALDETIA Directory";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.BtnDeleteClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(333, 12);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(166, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add ZALDETIA Directory";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClick);
            // 
            // lblPurgeDays
            // 
            this.lblPurgeDays.AutoSize = true;
            this.lblPurgeDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPurgeDays.Location = new System.Drawing.Point(363, 195);
            this.lblPurgeDays.Name = "lblPurgeDays";
            this.lblPurgeDays.Size = new System.Drawing.Size(79, 16);
            this.lblPurgeDays.TabIndex = 22;
            this.lblPurgeDays.Text = "Purge Days";
            // 
            // txtPurgeDays
            // 
            this.txtPurgeDays.Location = new System.Drawing.Point(448, 193);
            this.txtPurgeDays.Name = "txtPurgeDays";
            this.txtPurgeDays.Size = new System.Drawing.Size(46, 20);
            this.txtPurgeDays.TabIndex = 8;
            // 
            // cmbNamePattern
            // 
            this.cmbNamePattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNamePattern.FormattingEnabled = true;
            this.cmbNamePattern.Items.AddRange(new object[] {
            "<acno>_bu.zip",
            "<acno>_<yyyyMMdd>_bu.zip"});
            this.cmbNamePattern.Location = new System.Drawing.Point(175, 193);
            this.cmbNamePattern.Name = "cmbNamePattern";
            this.cmbNamePattern.Size = new System.Drawing.Size(165, 21);
            this.cmbNamePattern.TabIndex = 7;
            this.cmbNamePattern.SelectedIndexChanged += new System.EventHandler(this.CmbNamePatternSelectedIndexChanged);
            // 
            // lblNamePattern
            // 
            this.lblNamePattern.AutoSize = true;
            this.lblNamePattern.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNamePattern.Location = new System.Drawing.Point(9, 195);
            this.lblNamePattern.Name = "lblNamePattern";
            this.lblNamePattern.Size = new System.Drawing.Size(90, 16);
            this.lblNamePattern.TabIndex = 19;
            this.lblNamePattern.Text = "Name Pattern";
            // 
            // FrmBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(512, 256);
            this.ControlBox = false;
            this.Controls.Add(this.lblPurgeDays);
            this.Controls.Add(this.txtPurgeDays);
            this.Controls.Add(this.cmbNamePattern);
            this.Controls.Add(this.lblNamePattern);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lbDirectories);
            this.Controls.Add(this.cmbDrive);
            this.Controls.Add(this.btnMedia);
            this.Controls.Add(this.lblCopyPath);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblSources);
            this.Controls.Add(this.rbBurn);
            this.Controls.Add(this.rbFileCopy);
            this.Controls.Add(this.txtMediaDrive);
            this.Controls.Add(this.lblDestination);
            this.MaximumSize = new System.Drawing.Size(520, 285);
            this.MinimumSize = new System.Drawing.Size(520, 285);
            this.Name = "FrmBackup";
            this.Text = "Create Backup";
            this.Load += new System.EventHandler(this.FrmBackupLoad);
            ((System.ComponentModel.ISupportInitialize)(this.txtPurgeDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// A selected drive completes a burn destination, so readiness is checked again.
        /// </summary>
        private void CmbDriveSelectedIndexChanged(object sender, EventArgs e)
        {
            SetupComplete();
        }




        /// <summary>
        /// Only changes visibility; the pattern has no effect on whether Backup is enabled, so
        /// SetupComplete is not called.
        /// </summary>
        private void CmbNamePatternSelectedIndexChanged(object sender, EventArgs e)
        {
            if (rbFileCopy.Checked && cmbNamePattern.SelectedIndex == 1)
            {
                lblPurgeDays.Visible = true;
                txtPurgeDays.Visible = true;
            }
            else
            {
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
            }
        }



        #region Private Methods

        private void TxtMediaDriveTextChanged(object sender, EventArgs e)
        {
            SetupComplete();
        }

        /// <summary>
        /// Click, MouseUp and KeyUp all re-check readiness, so checking or unchecking a folder by
        /// mouse or keyboard updates the Backup button.
        /// </summary>
        private void LBDirectoriesClick(object sender, EventArgs e)
        {
            SetupComplete();
        }



        private void LBDirectoriesMouseUp(object sender, MouseEventArgs e)
        {
            SetupComplete();
        }

        private void LBDirectoriesKeyUp(object sender, KeyEventArgs e)
        {
            SetupComplete();
        }

        /// <summary>
        /// Setting a radio button's Checked fires both CheckedChanged handlers, which lay out the
        /// controls while cmbNamePattern has no selection yet; the layout block at the end runs
        /// again after the pattern is set. Assigning txtPurgeDays.Value throws if the saved
        /// PurgeDays falls outside the control's range.
        /// </summary>
        private void DisplaySavedSettings()
        {
            // ZALDETIA Directories
            for (int i = 0; i < ConfigManager.Settings.ZALDETIADirectoryList.Length; i++)
                lbDirectories.Items.Add(ConfigManager.Settings.ZALDETIADirectoryList[i].AdPath, ConfigManager.Settings.ZALDETIADirectoryList[i].CreateBackup);

            // MediaType
            switch (ConfigManager.Settings.MediaType)
            {
                case ConfigManager.BackupDestinationType.FileTransfer:
                    rbFileCopy.Checked = true;
                    break;
                case ConfigManager.BackupDestinationType.Burn:
                    rbBurn.Checked = true;
                    break;
                default:
                    break;
            }

            // Name Pattern
            switch (ConfigManager.Settings.NamePattern)
            {
                case ConfigManager.NamePatternType.NoDate:
                    cmbNamePattern.SelectedIndex = 0;
                    break;
                case ConfigManager.NamePatternType.IncludeDate:
                    cmbNamePattern.SelectedIndex = 1;
                    break;
                default:
                    break;
            }

            // Purgedays
            txtPurgeDays.Value = ConfigManager.Settings.PurgeDays;

            // If selected media type is burn, then display the CD drive cmbobox
            // If file copy is selected then display the textbox and browse button
            if (rbBurn.Checked)
            {
                txtMediaDrive.Visible = false;
                btnMedia.Visible = false;
                cmbDrive.Visible = true;
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
                // SelectedItem needs an exact match with a listed drive name, unlike the prefix
                // match in RbBurnCheckedChanged.
                cmbDrive.SelectedItem = ConfigManager.Settings.MediaDrive;
            }
            else
            {
                txtMediaDrive.Visible = true;
                btnMedia.Visible = true;
                cmbDrive.Visible = false;
                // You can only purge when you have selected to include the date in the file name
                if (cmbNamePattern.SelectedIndex == 1)
                {
                    lblPurgeDays.Visible = true;
                    txtPurgeDays.Visible = true;
                }
                else
                {
                    lblPurgeDays.Visible = false;
                    txtPurgeDays.Visible = false;
                }
                // Setting Text fires TxtMediaDriveTextChanged, which runs SetupComplete.
                txtMediaDrive.Text = ConfigManager.Settings.MediaDrive;
            }
        }

        /// <summary>
        /// Copies the form state into ConfigManager.Settings and writes it to the config file;
        /// BtnBackupClick calls it before starting the backup.
        /// </summary>
        private void SaveCurrentSetup()
        {
            if (rbBurn.Checked)
            {
                ConfigManager.Settings.MediaType = ConfigManager.BackupDestinationType.Burn;
                // Assumes a drive is selected in burn mode; SetupComplete requires one before
                // Backup is enabled.
                ConfigManager.Settings.MediaDrive = cmbDrive.SelectedItem.ToString();
            }

            if (rbFileCopy.Checked)
            {
                ConfigManager.Settings.MediaType = ConfigManager.BackupDestinationType.FileTransfer;
                ConfigManager.Settings.MediaDrive = txtMediaDrive.Text;
            }

            // Reads the displayed text rather than Value, so a shown 0 is stored as 90, while 30
            // is stored as 30.
            if (txtPurgeDays.Text == "0")
                ConfigManager.Settings.PurgeDays = 90;
            else
                ConfigManager.Settings.PurgeDays = (int)txtPurgeDays.Value;

            // With no selection (index -1) the saved NamePattern is left unchanged.
            switch (cmbNamePattern.SelectedIndex)
            {
                case 0:
                    ConfigManager.Settings.NamePattern = ConfigManager.NamePatternType.NoDate;
                    break;
                case 1:
                    ConfigManager.Settings.NamePattern = ConfigManager.NamePatternType.IncludeDate;
                    break;

            }

            // The saved list is rebuilt from every item in display order, unchecked ones included,
            // so an unchecked folder is still there on the next load.
            ConfigManager.Settings.ClearZALDETIADirectories();
            for (int i = 0; i < lbDirectories.Items.Count; i++)
                ConfigManager.Settings.AddDirectory(lbDirectories.Items[i].ToString(), lbDirectories.GetItemChecked(i));

            ConfigManager.SaveToFile();

        }

        /// <summary>
        /// Check settings to make sure all required settings are selected.
        /// </summary>
        private void SetupComplete()
        {
            // Example: one checked folder in file-copy mode with path "C:\bk" enables Backup; the
            // same folder in burn mode with no drive selected disables it. A path of only spaces
            // still counts as filled.
            if (lbDirectories.CheckedItems.Count > 0)
            {
                if ((rbBurn.Checked && cmbDrive.SelectedIndex > -1)
                    || (rbFileCopy.Checked && txtMediaDrive.Text != String.Empty)
                    )
                    btnBackup.Enabled = true;
                else btnBackup.Enabled = false;
            }
            else btnBackup.Enabled = false;


        }

        #endregion

    }

}
