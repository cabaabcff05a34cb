namespace Veltario.Backup.Setup
{
    public partial class FrmSetup 
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.RadioButton rbFileCopy;
        private System.Windows.Forms.RadioButton rbBurn;
        private System.Windows.Forms.Label lblSources;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblCopyPath;
        private System.Windows.Forms.Button btnMedia;
        private System.Windows.Forms.TextBox txtMediaDrive;
        private System.Windows.Forms.ComboBox cmbDrive;
        internal System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox cmbNamePattern;
        private System.Windows.Forms.Label lblNamePattern;
        private System.Windows.Forms.NumericUpDown txtPurgeDays;
        private System.Windows.Forms.Label lblPurgeDays;
        private System.Windows.Forms.CheckedListBox lbDirectories;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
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
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblCopyPath = new System.Windows.Forms.Label();
            this.btnMedia = new System.Windows.Forms.Button();
            this.txtMediaDrive = new System.Windows.Forms.TextBox();
            this.cmbDrive = new System.Windows.Forms.ComboBox();
            this.cmbNamePattern = new System.Windows.Forms.ComboBox();
            this.lblNamePattern = new System.Windows.Forms.Label();
            this.txtPurgeDays = new System.Windows.Forms.NumericUpDown();
            this.lblPurgeDays = new System.Windows.Forms.Label();
            this.lbDirectories = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtPurgeDays)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblDestination.Location = new System.Drawing.Point(9, 115);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(124, 16);
            this.lblDestination.TabIndex = 0;
            this.lblDestination.Text = "Backup Destination";
            // 
            // rbFileCopy
            // 
            this.rbFileCopy.AutoSize = true;
            this.rbFileCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.rbBurn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.lblSources.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSources.Location = new System.Drawing.Point(12, 12);
            this.lblSources.Name = "lblSources";
            this.lblSources.Size = new System.Drawing.Size(159, 16);
            this.lblSources.TabIndex = 6;
            this.lblSources.Text = "ZALDETIA Directories to backup";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(333, 9);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(166, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add ZALDETIA Directory";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(333, 38);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(166, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete Selected ZALDETIA Directory";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.BtnDeleteClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(12, 219);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(410, 219);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(89, 23);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
            // 
            // lblCopyPath
            // 
            this.lblCopyPath.AutoSize = true;
            this.lblCopyPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            // cmbNamePattern
            // 
            this.cmbNamePattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNamePattern.FormattingEnabled = true;
            this.cmbNamePattern.Items.AddRange(new object[] {
            "<acno>_bu.zip",
            "<acno>_<yyyyMMdd>_bu.zip"});
            this.cmbNamePattern.Location = new System.Drawing.Point(175, 192);
            this.cmbNamePattern.Name = "cmbNamePattern";
            this.cmbNamePattern.Size = new System.Drawing.Size(165, 21);
            this.cmbNamePattern.TabIndex = 7;
            this.cmbNamePattern.SelectedIndexChanged += new System.EventHandler(this.CmbNamePatternSelectedIndexChanged);
            // 
            // lblNamePattern
            // 
            this.lblNamePattern.AutoSize = true;
            this.lblNamePattern.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblNamePattern.Location = new System.Drawing.Point(9, 194);
            this.lblNamePattern.Name = "lblNamePattern";
            this.lblNamePattern.Size = new System.Drawing.Size(90, 16);
            this.lblNamePattern.TabIndex = 15;
            this.lblNamePattern.Text = "Name Pattern";
            // 
            // txtPurgeDays
            // 
            this.txtPurgeDays.Location = new System.Drawing.Point(448, 192);
            this.txtPurgeDays.Name = "txtPurgeDays";
            this.txtPurgeDays.Size = new System.Drawing.Size(46, 20);
            this.txtPurgeDays.TabIndex = 8;
            // 
            // lblPurgeDays
            // 
            this.lblPurgeDays.AutoSize = true;
            this.lblPurgeDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblPurgeDays.Location = new System.Drawing.Point(363, 194);
            this.lblPurgeDays.Name = "lblPurgeDays";
            this.lblPurgeDays.Size = new System.Drawing.Size(79, 16);
            this.lblPurgeDays.TabIndex = 18;
            this.lblPurgeDays.Text = "Purge Days";
            // 
            // lbDirectories
            // 
            this.lbDirectories.FormattingEnabled = true;
            this.lbDirectories.Location = new System.Drawing.Point(177, 9);
            this.lbDirectories.Name = "lbDirectories";
            this.lbDirectories.Size = new System.Drawing.Size(152, 94);
            this.lbDirectories.TabIndex = 0;
            // 
            // FrmSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(506, 248);
            this.ControlBox = false;
            this.Controls.Add(this.lbDirectories);
            this.Controls.Add(this.lblPurgeDays);
            this.Controls.Add(this.txtPurgeDays);
            this.Controls.Add(this.cmbNamePattern);
            this.Controls.Add(this.lblNamePattern);
            this.Controls.Add(this.cmbDrive);
            this.Controls.Add(this.btnMedia);
            this.Controls.Add(this.lblCopyPath);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblSources);
            this.Controls.Add(this.rbBurn);
            this.Controls.Add(this.rbFileCopy);
            this.Controls.Add(this.txtMediaDrive);
            this.Controls.Add(this.lblDestination);
            this.MaximumSize = new System.Drawing.Size(522, 286);
            this.MinimumSize = new System.Drawing.Size(522, 286);
            this.Name = "FrmSetup";
            this.Text = "System Setup";
            this.Load += new System.EventHandler(this.FrmSetupLoad);
            ((System.ComponentModel.ISupportInitialize)(this.txtPurgeDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
