/*
 * Backup progress dialog with two panels at the same position: a progress panel holding the bar
 * and two labels, and a message panel with an image, read-only text, OK and View Log buttons.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Veltario.Backup.Backup
{
    public class FrmBackupProgress : Form
    {
        private System.ComponentModel.IContainer components;
        internal ProgressBar pbBackupProgress;
        internal Button btnViewLog;
        internal Button btnOk;
        internal RichTextBox txtMessage;
        internal Panel panProgress;
        internal Panel panMessage;
        internal PictureBox pbImage;
        internal Label lblBackupProgress2;
        internal Label lblBackupProgress;

        public FrmBackupProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both panels sit at point (1, 1) and overlap, so only one should be visible; the form
        /// opens showing progress.
        /// </summary>
        private void FrmBackupProgressLoad(object sender, EventArgs e)
        {
            Application.DoEvents();
            panMessage.Visible = false;
            panProgress.Visible = true;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnViewLogClick(object sender, EventArgs e)
        {
            // The shell opens this relative file name with its associated program, resolving it
            // against the current working directory.
            Process.Start("VeltaRio.Backup.Log.txt");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panProgress = new Panel();
            this.panMessage = new Panel();
            this.pbImage = new PictureBox();
            this.btnViewLog = new Button();
            this.btnOk = new Button();
            this.txtMessage = new RichTextBox();
            this.lblBackupProgress2 = new Label();
            this.lblBackupProgress = new Label();
            this.pbBackupProgress = new ProgressBar();
            this.panProgress.SuspendLayout();
            this.panMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // panProgress
            // 
            this.panProgress.Controls.Add(this.lblBackupProgress2);
            this.panProgress.Controls.Add(this.lblBackupProgress);
            this.panProgress.Controls.Add(this.pbBackupProgress);
            this.panProgress.Location = new Point(1, 1);
            this.panProgress.Name = "panProgress";
            this.panProgress.Size = new Size(550, 119);
            this.panProgress.TabIndex = 6;
            // 
            // panMessage
            // 
            this.panMessage.Anchor = AnchorStyles.Left;
            this.panMessage.BackColor = Color.Silver;
            this.panMessage.Controls.Add(this.btnOk);
            this.panMessage.Controls.Add(this.btnViewLog);
            this.panMessage.Controls.Add(this.txtMessage);
            this.panMessage.Controls.Add(this.pbImage);
            this.panMessage.Location = new Point(1, 1);
            this.panMessage.Name = "panMessage";
            this.panMessage.Size = new Size(542, 120);
            this.panMessage.TabIndex = 7;
            // 
            // pbImage
            // 
            this.pbImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pbImage.Location = new Point(7, 8);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new Size(69, 74);
            this.pbImage.SizeMode = PictureBoxSizeMode.Zoom;
            this.pbImage.TabIndex = 9;
            this.pbImage.TabStop = false;
            // 
            // btnViewLog
            // 
            this.btnViewLog.Location = new Point(6, 90);
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.Size = new Size(75, 23);
            this.btnViewLog.TabIndex = 8;
            this.btnViewLog.Text = "View Log";
            this.btnViewLog.UseVisualStyleBackColor = true;
            this.btnViewLog.Click += new EventHandler(this.BtnViewLogClick);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(460, 90);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.BtnOkClick);
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = AnchorStyles.None;
            this.txtMessage.Location = new Point(82, 7);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.txtMessage.Size = new Size(452, 75);
            this.txtMessage.TabIndex = 6;
            this.txtMessage.Text = "";
            // 
            // lblBackupProgress2
            // 
            this.lblBackupProgress2.AutoEllipsis = true;
            this.lblBackupProgress2.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblBackupProgress2.Location = new Point(7, 94);
            this.lblBackupProgress2.Name = "lblBackupProgress2";
            this.lblBackupProgress2.Size = new Size(531, 20);
            this.lblBackupProgress2.TabIndex = 8;
            // 
            // lblBackupProgress
            // 
            this.lblBackupProgress.AutoEllipsis = true;
            this.lblBackupProgress.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblBackupProgress.Location = new Point(7, 72);
            this.lblBackupProgress.Name = "lblBackupProgress";
            this.lblBackupProgress.Size = new Size(531, 20);
            this.lblBackupProgress.TabIndex = 8;
            // 
            // pbBackupProgress
            // 
            this.pbBackupProgress.Location = new Point(10, 12);
            this.pbBackupProgress.Name = "pbBackupProgress";
            this.pbBackupProgress.Size = new Size(528, 23);
            this.pbBackupProgress.TabIndex = 5;
            // 
            // FrmBackupProgress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlDark;
            this.ClientSize = new Size(544, 121);
            this.ControlBox = false;
            this.Controls.Add(this.panMessage);
            this.Controls.Add(this.panProgress);
            this.MaximumSize = new Size(560, 210);
            this.MinimumSize = new Size(560, 110);
            this.Name = "FrmBackupProgress";
            this.Text = "Backup Progress";
            this.Load += new EventHandler(this.FrmBackupProgressLoad);
            this.panProgress.ResumeLayout(false);
            this.panMessage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
