using System;
using System.IO;
using System.Windows.Forms;
using Veltario.Burner;
using Xunit;

namespace Program.Tests
{
    public class BurnerTests
    {
        private readonly string _Work = Ui.TempFolder();

        public BurnerTests()
        {
            Environment.CurrentDirectory = _Work;
        }

        /// <summary>
        /// Burns with the stand-in drive set to driveFolder, pressing OK on the result panel.
        /// </summary>
        private static bool Burn(string files, string burnerDrive, string driveFolder, out string message)
        {
            Environment.SetEnvironmentVariable("STARBURNX_DRIVE", driveFolder);
            string shown = null;
            bool result = false;
            Ui.Run(() => result = DiskBurn.Burn(files, burnerDrive), form =>
            {
                if (form is FrmBurnProgress && !Ui.Get<Panel>(form, "panStatus").Visible)
                {
                    shown = Ui.Get<RichTextBox>(form, "txtMessage").Text;
                    Ui.Click(form, "btnClose");
                    return true;
                }
                return false;
            });
            message = shown;
            return result;
        }

        private string NewFile(string name, string text)
        {
            string path = Path.Combine(Ui.TempFolder(), name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void BurnCopiesTheFilesToTheDiscAfterTheRegistrationRefusal()
        {
            string disc = Ui.TempFolder();
            File.WriteAllText(Path.Combine(disc, "a.zip"), "old");
            // The refusal's catch calls Application.Exit, which closes the open forms.
            var other = new Form();
            CloseReason closedBy = CloseReason.None;
            other.FormClosing += (s, e) => closedBy = e.CloseReason;
            other.Show();
            string message;

            bool result = Burn(NewFile("a.zip", "new a") + ", " + NewFile("b.zip", "b"), disc, disc, out message);

            Assert.Equal(CloseReason.ApplicationExitCall, closedBy);
            Assert.True(result);
            Assert.True(DiskBurn.Completed);
            Assert.Equal("Disc has been successfully burned.", message);
            // The name collision is answered with overwrite.
            Assert.Equal("new a", File.ReadAllText(Path.Combine(disc, "a.zip")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(disc, "b.zip")));
            string log = File.ReadAllText(Path.Combine(_Work, "VeltaRio.Burner.Log.txt"));
            Assert.Contains("Initializing burner......", log);
            Assert.Contains("Starting burn......", log);
            Assert.Contains("Disc has been successfully burned.", log);
        }

        [Fact]
        public void BurnReportsAnUnknownOrNotReadyDrive()
        {
            string disc = Ui.TempFolder();
            string file = NewFile("a.zip", "a");
            string message;

            Assert.False(Burn(file, "/no/such/drive", disc, out message));
            Assert.Equal("Drive is not specified or no recordable devices found!", message);

            string missing = Path.Combine(disc, "missing");
            Assert.False(Burn(file, missing, missing, out message));
            Assert.StartsWith("Device is not ready to burn!", message);
        }
    }
}
