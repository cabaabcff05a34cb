/*
 * Places a form in the middle of the primary screen and turns on key preview so the form sees key
 * presses before its controls do.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Veltario.Backup
{
    class FormManager
    {
        internal static void CenterForm(Form currentForm)
        {
            int ScreenHeight, ScreenWidth;
            Rectangle ScreenBounds = Screen.PrimaryScreen.Bounds;
            ScreenHeight = ScreenBounds.Height;
            ScreenWidth = Screen.PrimaryScreen.Bounds.Width;
            // Example: screen width 1920 and form width 522 give Left = (1920 - 522) / 2 = 699.
            currentForm.Left = (ScreenWidth - currentForm.Width) / 2;
            currentForm.Top = (ScreenHeight - currentForm.Height) / 2;
            currentForm.KeyPreview = true;
        }
    }
}
