using System;
using RocketDivision.StarBurnX;
using System.Windows.Forms;

namespace Veltario.Burner
{
	partial class FrmBurnProgress
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.panStatus = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtBurnProgress = new System.Windows.Forms.RichTextBox();
            this.pbBurnProgress = new System.Windows.Forms.ProgressBar();
            this.panMessage = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtMessage = new System.Windows.Forms.RichTextBox();
            this.panStatus.SuspendLayout();
            this.panMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panStatus
            // 
            this.panStatus.Controls.Add(this.btnCancel);
            this.panStatus.Controls.Add(this.txtBurnProgress);
            this.panStatus.Controls.Add(this.pbBurnProgress);
            this.panStatus.Location = new System.Drawing.Point(1, 1);
            this.panStatus.Name = "panStatus";
            this.panStatus.Size = new System.Drawing.Size(495, 177);
            this.panStatus.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(216, 143);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // txtBurnProgress
            // 
            this.txtBurnProgress.BackColor = System.Drawing.SystemColors.Control;
            this.txtBurnProgress.Location = new System.Drawing.Point(10, 41);
            this.txtBurnProgress.Name = "txtBurnProgress";
            this.txtBurnProgress.ReadOnly = true;
            this.txtBurnProgress.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtBurnProgress.Size = new System.Drawing.Size(474, 96);
            this.txtBurnProgress.TabIndex = 3;
            this.txtBurnProgress.Text = "";
            // 
            // pbBurnProgress
            // 
            this.pbBurnProgress.Location = new System.Drawing.Point(10, 11);
            this.pbBurnProgress.Name = "pbBurnProgress";
            this.pbBurnProgress.Size = new System.Drawing.Size(474, 23);
            this.pbBurnProgress.TabIndex = 2;
            // 
            // panMessage
            // 
            this.panMessage.Controls.Add(this.btnClose);
            this.panMessage.Controls.Add(this.pictureBox1);
            this.panMessage.Controls.Add(this.txtMessage);
            this.panMessage.Location = new System.Drawing.Point(2, 1);
            this.panMessage.Name = "panMessage";
            this.panMessage.Size = new System.Drawing.Size(495, 177);
            this.panMessage.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(215, 143);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "OK";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(11, 41);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(66, 58);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // txtMessage
            // 
            this.txtMessage.BackColor = System.Drawing.SystemColors.Control;
            this.txtMessage.Location = new System.Drawing.Point(83, 11);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(401, 126);
            this.txtMessage.TabIndex = 3;
            this.txtMessage.Text = "";
            // 
            // FrmBurnProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(499, 179);
            this.ControlBox = false;
            this.Controls.Add(this.panMessage);
            this.Controls.Add(this.panStatus);
            this.Name = "FrmBurnProgress";
            this.Text = "Burn Progress";
            this.Load += new System.EventHandler(this.FrmBurnProgressLoad);
            this.Shown += new System.EventHandler(this.FrmBurnProgressShown);
            this.panStatus.ResumeLayout(false);
            this.panMessage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
		}
        internal System.Windows.Forms.RichTextBox txtBurnProgress;
        internal System.Windows.Forms.ProgressBar pbBurnProgress;
        internal System.Windows.Forms.RichTextBox txtMessage;
        internal System.Windows.Forms.Panel panStatus;
        internal System.Windows.Forms.Panel panMessage;
        internal System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.Button btnClose;
        internal System.Windows.Forms.Button btnCancel;
    }
}
