/*
 * Progress dialog with two stacked panels. The status panel (bar, running text, Cancel) is shown
 * on load; BurnLog swaps in the message panel (icon, text, OK) for errors and success. Cancel is
 * enabled only once the form has been shown. Cancel only sets DialogResult, which the burn loops
 * poll, while OK sets it and closes the form.
 */
using System;
using System.Windows.Forms;

namespace Veltario.Burner
{
    public partial class FrmBurnProgress : Form
    {
        #region Constructors

        public FrmBurnProgress()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers

        private void FrmBurnProgressLoad(object sender, EventArgs e)
        {
            Application.DoEvents();
            btnCancel.Enabled = false;
            panStatus.Visible = true;
            panMessage.Visible = false;
        }

        private void FrmBurnProgressShown(object sender, EventArgs e)
        {
            btnCancel.Enabled = true;
        }

        
        private void BtnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }


        #endregion
    }
}
