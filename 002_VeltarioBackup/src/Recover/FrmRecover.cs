/*
 * Lets a user pick a data directory and a folder of zipped backups, extract one backup into a
 * folder under TEMP, and copy chosen .dat and .ini files, plus any matching .idx files, back into
 * the data directory. Changing the data path or the backup folder refills the backup list through
 * PopulateBackupList, which keeps only zips whose path contains the ACNO loaded for that
 * directory. BtnLoadClick extracts the chosen zip, fills the checklist and sets _TempPath, which
 * BtnRecoverClick reads as its copy source, so Load has to run before Restore. CanLoad and
 * CanRestore run again after each input change to enable the Load and Restore buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Veltario.Backup.Configuration;
using ICSharpCode.SharpZipLib.Zip;

namespace Veltario.Backup.Recover {
    public class FrmRecover : Form {
        private readonly string _TempDir =          Environment.GetEnvironmentVariable("TEMP");
        /// <summary>
        /// Folder the current backup was extracted to; set only by BtnLoadClick and empty until
        /// then.
        /// </summary>
        private string _TempPath;

        private IContainer components;
        private Button btnBrowse;
        private Label lblBackupPath;
        private TextBox txtBackupPath;
        private CheckedListBox lbFiles;
        private Label label1;
        private Button btnRecover;
        private Button btnCancel;
        private ComboBox cmbAdPath;
        private Label lblDataPath;
        private Button btnLoad;
        private ComboBox cmbBackupFile;
        private Label label2;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button btnCheck;
        
        public FrmRecover() {
            InitializeComponent();
        }

        /// <summary>
        /// Data paths are added before the backup folder text is set, because setting that text
        /// raises TxtBackupPathTextChanged and refills the backup list.
        /// </summary>
        private void FrmRecoverLoad(object sender, EventArgs e) {
            SetupDataPaths();
            txtBackupPath.Text = ConfigManager.Settings.MediaDrive;
            CanLoad();
            CanRestore();
            ShowBtnCheck();
        }

        private void BtnCancelClick(object sender, EventArgs e) {
            Close();
        }

        private void BtnBrowseClick(object sender, EventArgs e) {
            if (txtBackupPath.Text.Trim() != string.Empty)
                folderBrowserDialog1.SelectedPath = txtBackupPath.Text;

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                txtBackupPath.Text = folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// The data path is the selected combo item, or the typed text if nothing is selected.
        /// Entries are relative to _TempPath. For "sub\a.dat" the split gives ["sub","a.dat"], so
        /// dataPath\sub is created if it is missing. Then _TempPath\sub\a.dat is copied over
        /// dataPath\sub\a.dat. A failure on one file shows a message and the loop moves on to the
        /// next file.
        /// </summary>
        private void BtnRecoverClick(object sender, EventArgs e) {
            string dataPath;

            if (cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) {
                dataPath = cmbAdPath.SelectedItem.ToString();
            } else {
                dataPath = cmbAdPath.Text;
            }

            foreach (string file in lbFiles.CheckedItems) {
                try {
                    string[] parts = file.Split(new char[]{Path.DirectorySeparatorChar});
                    if (parts.Length > 1) {
                        StringBuilder sb = new StringBuilder(dataPath);
                        for (int x = 0; x < parts.Length - 1; x++) {
                            sb.Append("\\");
                            sb.Append(parts[x]);

                            if (!Directory.Exists(sb.ToString())) {
                                Directory.CreateDirectory(sb.ToString());
                            }
                        }
                    }

                    File.Copy(_TempPath + "\\" + file, dataPath + "\\" + file, true);


                    // The name is lowercased before ".dat" is swapped, so "A.DAT" looks for
                    // "a.idx". The copy still works on a case-insensitive file system.
                    string idxFile = file.ToLower().Replace(".dat", ".idx");
                    if (File.Exists(_TempPath + "\\" + idxFile))
                        File.Copy(_TempPath + "\\" + idxFile, dataPath + "\\" + idxFile, true);

                } catch (Exception ex) {
                    MessageBox.Show(file + " could not be copied due to the following error:" + Environment.NewLine + ex);
                }
            }

            MessageBox.Show("Finished restoring files.");
            ResetCheckedItems();
        }

        /// <summary>
        /// Example: for a backup folder of "D:\Backups", the extraction folder is
        /// %TEMP%\bk_backups. Its name comes from the folder's last segment, not from the zip file
        /// name, so each backup loaded from one folder reuses the same temp folder.
        /// </summary>
        private void BtnLoadClick(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            lbFiles.Items.Clear();
            try {
                FastZip fz = new FastZip();
                _TempPath = _TempDir + "\\bk_" + txtBackupPath.Text.Trim().Substring(txtBackupPath.Text.Trim().LastIndexOf('\\') + 1).ToLower();
                _TempPath = _TempPath.Replace(".zip", "");
                try {
                    if (Directory.Exists(_TempPath)) {
                        // Removes an earlier load's files with the folder. Any failure is
                        // ignored, so extraction then writes into the existing folder.
                        Directory.Delete(_TempPath, true);
                    }
                } catch (Exception){}
                fz.ExtractZip(txtBackupPath.Text.Trim() + "\\" + cmbBackupFile.SelectedItem, _TempPath, null);

                IEnumerable<string> files = GetFiles(_TempPath);
                foreach (string file in files) {
                    // Top-level files are listed by bare name; GetSubDirFiles then adds files in
                    // subfolders as paths relative to the temp root, which BtnRecoverClick splits
                    // on the directory separator.
                    lbFiles.Items.Add(file.Trim().Substring(file.LastIndexOf(Path.DirectorySeparatorChar) + 1));
                }
                GetSubDirFiles(_TempPath, _TempPath);

            } catch (Exception ex) {
                MessageBox.Show("Error loading backup:" + Environment.NewLine + ex);
            }
            Cursor.Current = Cursors.Default;
            ShowBtnCheck();
        }

        /// <summary>
        /// Lists .dat and then .ini files at the top level of tempPath as full paths, sorted
        /// together as one list.
        /// </summary>
        private IEnumerable<string> GetFiles(string tempPath) {
            const string filters = "*.dat|*.ini";
            string[] parts = filters.Split(new[] {'|'});
            var files = new List<string>();
            foreach (var filter in parts) {
                files.AddRange(Directory.GetFiles(tempPath, filter));
            }
            files.Sort();

            return files;
        }

        /// <summary>
        /// Recursion comes before a folder's own files are listed, so deeper folders show first.
        /// Stripping root plus the separator turns C:\T\bk_x\sub\a.dat into "sub\a.dat". Only the
        /// .dat and .ini filters apply here.
        /// </summary>
        private void GetSubDirFiles(string path, string root) {
            var dirs = Directory.GetDirectories(path);

            foreach (string dir in dirs) {
                var subs = Directory.GetDirectories(dir);
                if (subs.Length > 0) {
                    GetSubDirFiles(dir, root);
                }

                const string filters = "*.dat|*.ini";
                string[] parts = filters.Split(new[] {'|'});
                var files = new List<string>();
                foreach (var filter in parts) {
                    files.AddRange(Directory.GetFiles(dir, filter));
                }
                files.Sort();

                foreach (var file in files) {
                    var src = file.Replace(root + Path.DirectorySeparatorChar, "");
                    lbFiles.Items.Add(src);
                }

            }
        }

        /// <summary>
        /// The button's caption is the state. "Check All" checks every item and flips the caption,
        /// and any other caption unchecks every item.
        /// </summary>
        private void BtnCheckClick(object sender, EventArgs e) {
            if (btnCheck.Text == "Check All") {
                for (int x = 0; x < lbFiles.Items.Count; x++) {
                    lbFiles.SetItemChecked(x, true);
                }
                btnCheck.Text = "Uncheck All";
            } else {
                for (int x = 0; x < lbFiles.Items.Count; x++) {
                    lbFiles.SetItemChecked(x, false);
                }
                btnCheck.Text = "Check All";
            }
        }

        private void TxtBackupPathTextChanged(object sender, EventArgs e) {
            CanLoad();
            CanRestore();
            PopulateBackupList();
        }

        private void CmbAdPathSelectedIndexChanged(object sender, EventArgs e) {
            CanLoad();
            CanRestore();
            PopulateBackupList();
        }

        private void CmbAdPathTextChanged(object sender, EventArgs e) {
            CanLoad();
            CanRestore();
            PopulateBackupList();
        }

        private void CmbAdPathLeave(object sender, EventArgs e) {
            VerifyPath();
        }

        /// <summary>
        /// A new backup choice empties the checklist, so files from an earlier load cannot be
        /// restored under the new selection until Load is pressed again.
        /// </summary>
        private void CmbBackupFileSelectedIndexChanged(object sender, EventArgs e) {
            lbFiles.Items.Clear();
            CanLoad();
            ShowBtnCheck();
        }

        /// <summary>
        /// ItemCheck fires before the checked state changes, so CheckedItems still holds the old
        /// count here. The MouseUp and KeyUp handlers call CanRestore again once the new state is
        /// in place.
        /// </summary>
        private void LBFilesItemCheck(object sender, ItemCheckEventArgs e) {
            CanRestore();
        }

        private void LBFilesMouseUp(object sender, MouseEventArgs e) {
            CanRestore();
        }

        private void LBFilesKeyUp(object sender, KeyEventArgs e) {
            CanRestore();
        }

        /// <summary>
        /// When the config file is missing, it is first saved with an empty media drive and the
        /// FileTransfer type. Each AdPath in ZALDETIADirectoryList then becomes a choice in the
        /// data-path combo.
        /// </summary>
        private void SetupDataPaths() {
            if (!File.Exists(ConfigManager.ConfigFile)) {
                ConfigManager.Settings.MediaDrive = "";
                ConfigManager.Settings.MediaType = ConfigManager.BackupDestinationType.FileTransfer;
                ConfigManager.SaveToFile();
            }

            for (int x = 0; x < ConfigManager.Settings.ZALDETIADirectoryList.Length; x++) {
                cmbAdPath.Items.Add(ConfigManager.Settings.ZALDETIADirectoryList[x].AdPath);
            }
        }

        /// <summary>
        /// Load needs a backup folder, a non-blank backup file and a data path, either selected or
        /// typed.
        /// </summary>
        private void CanLoad() {
            if (
                    txtBackupPath.Text.Trim() != string.Empty && cmbBackupFile.SelectedItem != null &&
                    cmbBackupFile.SelectedItem.ToString().Trim() != string.Empty &&
                    ((cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) || cmbAdPath.Text != string.Empty)
                ) {
                btnLoad.Enabled = true;
            } else {
                btnLoad.Enabled = false;
            }
        }

        /// <summary>
        /// Restore needs the same inputs as Load plus at least one checked file.
        /// </summary>
        private void CanRestore() {
            if (txtBackupPath.Text.Trim() != string.Empty 
                && lbFiles.CheckedItems.Count > 0
                && cmbBackupFile.SelectedItem != null
                && cmbBackupFile.SelectedItem.ToString().Trim() != string.Empty
                && ((cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) || cmbAdPath.Text != string.Empty)) {
                btnRecover.Enabled = true;
            } else {
                btnRecover.Enabled = false;
            }
        }

        /// <summary>
        /// The button is hidden when the list is empty. Its caption is "Uncheck All" only when the
        /// selected count equals the item count.
        /// </summary>
        private void ShowBtnCheck() {
            if (lbFiles.Items.Count > 0) {
                btnCheck.Visible = true;
                if (lbFiles.Items.Count == lbFiles.SelectedItems.Count) {
                    btnCheck.Text = "Uncheck All";
                } else {
                    btnCheck.Text = "Check All";
                }
            } else {
                btnCheck.Visible = false;
            }
        }

        /// <summary>
        /// The selection is cleared before the items. When an item was selected, this raises
        /// CmbBackupFileSelectedIndexChanged, which empties the file list.
        /// </summary>
        private void PopulateBackupList() {
            cmbBackupFile.SelectedIndex = -1;
            cmbBackupFile.Items.Clear();

            if (((cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) || cmbAdPath.Text != string.Empty) && txtBackupPath.Text != string.Empty && Directory.Exists(txtBackupPath.Text)) {
                const string filters = "*_bu.zip";
                // The filter string holds one pattern, so this loop finds only the *_bu.zip files
                // in the folder itself and not in its subfolders.
                string[] parts = filters.Split(new[] { '|' });
                var files = new List<string>();
                foreach (var filter in parts) {
                    files.AddRange(Directory.GetFiles(txtBackupPath.Text, filter));
                }
                files.Sort();

                string ad = string.Empty;
                if (cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) {
                    ad = cmbAdPath.SelectedItem.ToString();
                } else if (cmbAdPath.Text != string.Empty) {
                    ad = cmbAdPath.Text;
                }

                var di = new VeltaRio.Common.DealerInfo();
                // If the dealer info fails to load, a message is shown and no backup is listed.
                try {
                    di.Load(ad);
                } catch (Exception) {
                    MessageBox.Show(this, ad + " does not contain a valid AIS directory.");
                    return;
                }

                foreach (string file in files) {
                    // The match is made against the whole path, so ACNO text in the folder part
                    // also matches. Only the file name is added to the combo.
                    if (file.Contains(di.ACNO)) {
                        cmbBackupFile.Items.Add(file.Substring(file.LastIndexOf(Path.DirectorySeparatorChar) + 1));
                    }
                }
            }
        }

        /// <summary>
        /// Runs after each restore, so the same files are not sent again by accident. Restore stays
        /// disabled until a file is checked again.
        /// </summary>
        private void ResetCheckedItems() {
            for (int x = 0; x < lbFiles.Items.Count; x++) {
                lbFiles.SetItemChecked(x, false);
            }
        }

        private void VerifyPath() {
            if (cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) {
                Directory.Exists(cmbAdPath.SelectedItem.ToString());
            } else if (cmbAdPath.SelectedItem != null && cmbAdPath.SelectedItem.ToString() != string.Empty) {
                Directory.Exists(cmbAdPath.Text);
            }
        }

        /// <summary>
        /// Frees designer components only on an explicit dispose, then lets Form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size, silver dialog with no control box, so Cancel is its close button.
        /// Each control's handler is wired here, and Load is hooked to FrmRecoverLoad.
        /// </summary>
        private void InitializeComponent() {
            btnBrowse = new Button();
            lblBackupPath = new Label();
            txtBackupPath = new TextBox();
            lbFiles = new CheckedListBox();
            label1 = new Label();
            btnRecover = new Button();
            btnCancel = new Button();
            cmbAdPath = new ComboBox();
            lblDataPath = new Label();
            btnLoad = new Button();
            cmbBackupFile = new ComboBox();
            label2 = new Label();
            folderBrowserDialog1 = new FolderBrowserDialog();
            btnCheck = new Button();
            SuspendLayout();

            btnBrowse.Location = new Point(404, 38);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(60, 23);
            btnBrowse.TabIndex = 2;
            btnBrowse.Text = "Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += BtnBrowseClick;

            lblBackupPath.AutoSize = true;
            lblBackupPath.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblBackupPath.Location = new Point(9, 41);
            lblBackupPath.Name = "lblBackupPath";
            lblBackupPath.Size = new Size(112, 16);
            lblBackupPath.TabIndex = 15;
            lblBackupPath.Text = "Backup File Path:";

            txtBackupPath.Location = new Point(127, 40);
            txtBackupPath.MaxLength = 5000;
            txtBackupPath.Name = "txtBackupPath";
            txtBackupPath.Size = new Size(271, 20);
            txtBackupPath.TabIndex = 1;
            txtBackupPath.TextChanged += TxtBackupPathTextChanged;

            lbFiles.FormattingEnabled = true;
            lbFiles.Location = new Point(127, 93);
            lbFiles.Name = "lbFiles";
            lbFiles.Size = new Size(271, 169);
            lbFiles.TabIndex = 3;
            lbFiles.ItemCheck += LBFilesItemCheck;
            lbFiles.KeyUp += LBFilesKeyUp;
            lbFiles.MouseUp += LBFilesMouseUp;

            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(9, 92);
            label1.Name = "label1";
            label1.Size = new Size(101, 16);
            label1.TabIndex = 17;
            label1.Text = "Files in backup:";

            btnRecover.Location = new Point(358, 270);
            btnRecover.Name = "btnRecover";
            btnRecover.Size = new Size(106, 23);
            btnRecover.TabIndex = 4;
            btnRecover.Text = "Restore Selected";
            btnRecover.UseVisualStyleBackColor = true;
            btnRecover.Click += BtnRecoverClick;

            btnCancel.Location = new Point(12, 270);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(66, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += BtnCancelClick;

            cmbAdPath.FormattingEnabled = true;
            cmbAdPath.Location = new Point(127, 13);
            cmbAdPath.Name = "cmbAdPath";
            cmbAdPath.Size = new Size(271, 21);
            cmbAdPath.TabIndex = 0;
            cmbAdPath.SelectedIndexChanged += CmbAdPathSelectedIndexChanged;
            cmbAdPath.TextChanged += CmbAdPathTextChanged;
            cmbAdPath.Leave += CmbAdPathLeave;

            lblDataPath.AutoSize = true;
            lblDataPath.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblDataPath.Location = new Point(9, 13);
            lblDataPath.Name = "lblDataPath";
            lblDataPath.Size = new Size(70, 16);
            lblDataPath.TabIndex = 18;
            lblDataPath.Text = "Data Path:";

            btnLoad.Location = new Point(404, 67);
            btnLoad.Name = "btnLoad";
            btnLoad.Size = new Size(60, 23);
            btnLoad.TabIndex = 19;
            btnLoad.Text = "Load";
            btnLoad.UseVisualStyleBackColor = true;
            btnLoad.Click += BtnLoadClick;

            cmbBackupFile.FormattingEnabled = true;
            cmbBackupFile.Location = new Point(127, 66);
            cmbBackupFile.Name = "cmbBackupFile";
            cmbBackupFile.Size = new Size(271, 21);
            cmbBackupFile.TabIndex = 20;
            cmbBackupFile.SelectedIndexChanged += CmbBackupFileSelectedIndexChanged;

            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(9, 66);
            label2.Name = "label2";
            label2.Size = new Size(82, 16);
            label2.TabIndex = 21;
            label2.Text = "Backup File:";

            btnCheck.Location = new Point(404, 96);
            btnCheck.Name = "btnCheck";
            btnCheck.Size = new Size(60, 36);
            btnCheck.TabIndex = 22;
            btnCheck.Text = "Uncheck All";
            btnCheck.UseVisualStyleBackColor = true;
            btnCheck.Click += BtnCheckClick;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Silver;
            ClientSize = new Size(476, 301);
            ControlBox = false;
            Controls.Add(btnCheck);
            Controls.Add(cmbBackupFile);
            Controls.Add(label2);
            Controls.Add(btnLoad);
            Controls.Add(cmbAdPath);
            Controls.Add(lblDataPath);
            Controls.Add(btnCancel);
            Controls.Add(btnRecover);
            Controls.Add(label1);
            Controls.Add(lbFiles);
            Controls.Add(btnBrowse);
            Controls.Add(lblBackupPath);
            Controls.Add(txtBackupPath);
            MaximumSize = new Size(492, 339);
            MinimumSize = new Size(483, 339);
            Name = "FrmRecover";
            Text = "Restore a File";
            Load += FrmRecoverLoad;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
