/*
 * Edits the backup settings held by ConfigManager. On load it fills the controls from the saved
 * settings, and Save copies the controls back into the same settings object and writes them to
 * Settings.xml. This form changes that object only when it writes defaults and when it saves, so
 * Cancel simply closes. Each edit that can affect completeness calls SetupComplete, which keeps
 * Save disabled until at least one directory and a destination are chosen. Both destination radio
 * buttons apply one layout rule: CD/DVD shows the drive list, file copy shows the path box, and
 * purge days appear only for file copy with the dated name pattern.
 */
using System;
using System.Windows.Forms;
using Veltario.Backup.Configuration;
using VeltaRio.Common;
using System.IO;

namespace Veltario.Backup.Setup
{
    public partial class FrmSetup : Form
    {
        public FrmSetup()
        {
            InitializeComponent();
        }

        private void FrmSetupLoad(object sender, EventArgs e)
        {
            // Set up defaults if missing config file
            if (!File.Exists(ConfigManager.ConfigFile))
            {
                // With no file, Settings yields fresh defaults, and writing them at once means
                // Settings.xml exists even if the user then cancels.
                ConfigManager.Settings.MediaDrive = "";
                ConfigManager.Settings.MediaType =
                    ConfigManager.BackupDestinationType.FileTransfer;
                ConfigManager.SaveToFile();
            }

            // Only optical drives are offered for burning, and the drive name, such as "D:\", is
            // what gets saved as MediaDrive.
            DriveInfo[] di = DriveInfo.GetDrives();

            foreach (DriveInfo item in di)
            {
                if (item.DriveType == DriveType.CDRom)
                {
                    cmbDrive.Items.Add(item.Name);
                }
            }

            // Controls are filled before SetupComplete runs, so Save starts enabled when the saved
            // settings are already complete.
            DisplaySavedSettings();

            SetupComplete();
        }

        private void BtnAddClick(object sender, EventArgs e)
        {
            // A cancelled browse adds nothing.
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Load acts as the check on the chosen folder, and any exception it throws leaves the
            // list unchanged.
            DealerInfo info = new DealerInfo();
            
            try
            {
                info.Load(folderBrowserDialog1.SelectedPath);
                
                // New entries start checked; a path that is already listed is not looked for, so
                // adding it again lists it twice.
                lbDirectories.Items.Add(folderBrowserDialog1.SelectedPath, true);
            }
            catch (Exception)
            {
                MessageBox.Show(folderBrowserDialog1.SelectedPath + 
                    " does not contain a valid AIS directory.");
            }

            SetupComplete();
        }

        private void BtnDeleteClick(object sender, EventArgs e)
        {
            lbDirectories.Items.Remove(lbDirectories.SelectedItem);
            SetupComplete();
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            // Save to Settings here
            SaveCurrentSetup();
            // Close is not reached if saving throws, so the form stays open on a failed write.
            Close();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Starts the browser at the current path when one has been entered. The chosen folder is
        /// written back only on OK, so a cancel leaves the path as it was.
        /// </summary>
        private void BtnMediaClick(object sender, EventArgs e)
        {
            if (txtMediaDrive.Text.Trim() != string.Empty)
            {
                folderBrowserDialog1.SelectedPath = txtMediaDrive.Text;
            }

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtMediaDrive.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void RbFileCopyCheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers run this same body and branch on rbBurn.Checked, so the layout
            // comes out the same whichever CheckedChanged event fires last.
            if(rbBurn.Checked)
            {
                txtMediaDrive.Visible = false;
                btnMedia.Visible = false;
                cmbDrive.Visible = true;
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
                // Clearing the drive selection keeps Save disabled until a drive is picked.
                cmbDrive.SelectedIndex = -1;
            }
            else
            {
                // Switching to file copy empties the path, so it has to be typed or browsed again.
                txtMediaDrive.Text = string.Empty;
                txtMediaDrive.Visible = true;
                btnMedia.Visible = true;
                cmbDrive.Visible = false;
                // Index 1 is the dated name pattern, the only one that shows purge days.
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

        private void RbBurnCheckedChanged(object sender, EventArgs e)
        {
            // Same layout rule as RbFileCopyCheckedChanged.
            if(rbBurn.Checked)
            {
                txtMediaDrive.Visible = false;
                btnMedia.Visible = false;
                cmbDrive.Visible = true;
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
                cmbDrive.SelectedIndex = -1;
            }
            else
            {
                txtMediaDrive.Text = string.Empty;
                txtMediaDrive.Visible = true;
                btnMedia.Visible = true;
                cmbDrive.Visible = false;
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

        private void CmbDriveSelectedIndexChanged(object sender, EventArgs e)
        {
            SetupComplete();
        }

        private void CmbNamePatternSelectedIndexChanged(object sender, EventArgs e)
        {
            // The pattern does not affect Save, so SetupComplete is not called here.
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

        private void TxtMediaDriveTextChanged(object sender, EventArgs e)
        {
            SetupComplete();
        }

        /// <summary>
        /// Re-evaluates whether Save can be enabled after the list is used.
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

        private void DisplaySavedSettings()
        {
            // Each saved directory is restored with its CreateBackup flag as the checkbox state.
            for (int i=0; i<ConfigManager.Settings.ZALDETIADirectoryList.Length; i++)
            {
                lbDirectories.Items.Add(ConfigManager.Settings.ZALDETIADirectoryList[i].AdPath, 
                    ConfigManager.Settings.ZALDETIADirectoryList[i].CreateBackup);
            }

            // Setting Checked fires the radio handlers, which clear the path box and the drive
            // selection, so the saved drive and path are applied after this.
            switch (ConfigManager.Settings.MediaType)
            {
                case ConfigManager.BackupDestinationType.FileTransfer:
                    rbFileCopy.Checked = true;
                    break;
                case ConfigManager.BackupDestinationType.Burn:
                    rbBurn.Checked = true;
                    break;
            }

            switch (ConfigManager.Settings.NamePattern)
            {
                case ConfigManager.NamePatternType.NoDate:
                    cmbNamePattern.SelectedIndex = 0;
                    break;
                case ConfigManager.NamePatternType.IncludeDate:
                    cmbNamePattern.SelectedIndex = 1;
                    break;
            }

            // The designer leaves the NumericUpDown at its default range of 0 to 100, so a stored
            // PurgeDays outside that range makes this assignment throw.
            txtPurgeDays.Value = ConfigManager.Settings.PurgeDays;

            if (rbBurn.Checked)
            {
                txtMediaDrive.Visible = false;
                btnMedia.Visible = false;
                cmbDrive.Visible = true;
                lblPurgeDays.Visible = false;
                txtPurgeDays.Visible = false;
                // If no listed CD drive matches the saved one, nothing is selected and Save stays
                // disabled.
                cmbDrive.SelectedItem = ConfigManager.Settings.MediaDrive;
            }
            else
            {
                txtMediaDrive.Visible = true;
                btnMedia.Visible = true;
                cmbDrive.Visible = false;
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
                txtMediaDrive.Text = ConfigManager.Settings.MediaDrive;
            }
        }

        private void SaveCurrentSetup()
        {
            if (rbBurn.Checked)
            {
                ConfigManager.Settings.MediaType =
                    ConfigManager.BackupDestinationType.Burn;
                // SelectedItem is not null here because SetupComplete enables Save only when the
                // drive index is above -1.
                ConfigManager.Settings.MediaDrive = cmbDrive.SelectedItem.ToString();
            }

            if (rbFileCopy.Checked)
            {
                ConfigManager.Settings.MediaType =
                    ConfigManager.BackupDestinationType.FileTransfer;
                ConfigManager.Settings.MediaDrive = txtMediaDrive.Text;
            }

            // Zero is stored as 90: leaving the box at 0 saves PurgeDays = 90, and the next load
            // shows 90.
            if (txtPurgeDays.Text == "0")
            {
                ConfigManager.Settings.PurgeDays = 90;
            }
            else
            {
                ConfigManager.Settings.PurgeDays = (int)txtPurgeDays.Value;
            }

            switch (cmbNamePattern.SelectedIndex)
            {
                case 0:
                    ConfigManager.Settings.NamePattern = 
                        ConfigManager.NamePatternType.NoDate;
                    break;
                case 1:
                    ConfigManager.Settings.NamePattern = 
                        ConfigManager.NamePatternType.IncludeDate;
                    break;
            }

            // The directory list is rebuilt from the list box in display order, with each checkbox
            // state as that entry's flag.
            ConfigManager.Settings.ClearZALDETIADirectories();
            for (int i = 0; i < lbDirectories.Items.Count; i++)
            {
                ConfigManager.Settings.AddDirectory(lbDirectories.Items[i].ToString(), 
                    lbDirectories.GetItemChecked(i));
            }

            ConfigManager.SaveToFile();
        }

        private void SetupComplete()
        {
            if (lbDirectories.Items.Count > 0)
            {
                // Example: two directories with CD/DVD and no drive chosen gives false, so Save is
                // disabled; choosing a drive enables it.
                if ((rbBurn.Checked && cmbDrive.SelectedIndex > -1) ||
                    (rbFileCopy.Checked && txtMediaDrive.Text != string.Empty))
                {
                    btnSave.Enabled = true;
                    return;
                }
            }
            btnSave.Enabled = false;
        }
    }
}
