/*
 * Runs the disc burner's Burn entry point under Ui.Run, whose timer hands each open form to a
 * handler; the handler reads the progress form's result message once its status panel hides, then
 * presses Close. Each test points the STARBURNX_DRIVE environment variable at a temp folder before
 * Burn runs. It then checks the returned flag, the message shown and the folder's contents, and in
 * one case the log file. The constructor moves the current directory into a fresh folder, and the
 * first test reads the log from that folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RocketDivision.StarBurnX;
using Veltario.Burner;
using Xunit;

namespace Program.Tests
{
    public class BurnerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own working folder.
        /// </summary>
        private readonly string _Work = Ui.TempFolder();

        public BurnerTests()
        {
            // The first test expects the log file in this folder, so it must be current before any
            // Burn call.
            Environment.CurrentDirectory = _Work;
        }

        /// <summary>
        /// Burns with the stand-in drive set to driveFolder, pressing OK on the result panel.
        /// </summary>
        private static bool Burn(string files, string burnerDrive, string driveFolder, out string message)
        {
            // The variable is process-wide, so each call overwrites what an earlier test set.
            Environment.SetEnvironmentVariable("STARBURNX_DRIVE", driveFolder);
            string shown = null;
            bool result = false;
            Ui.Run(() => result = DiskBurn.Burn(files, burnerDrive), form =>
            {
                // The hidden status panel marks the end of the burn, when the result text is in
                // place. Any other form, or the progress form still running, returns false so the
                // timer offers it again.
                if (form is FrmBurnProgress && !Ui.Get<Panel>(form, "panStatus").Visible)
                {
                    shown = Ui.Get<RichTextBox>(form, "txtMessage").Text;
                    // Closing lets Burn return. Returning true keeps the timer from offering this
                    // form again while it stays visible.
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
            // Each file gets its own temp folder, so names such as a.zip can repeat across calls
            // without clashing.
            string path = Path.Combine(Ui.TempFolder(), name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void BurnCopiesTheFilesToTheDiscAfterTheRegistrationRefusal()
        {
            string disc = Ui.TempFolder();
            // An existing a.zip makes the burn meet a name collision.
            File.WriteAllText(Path.Combine(disc, "a.zip"), "old");
            // The refusal's catch calls Application.Exit, which closes the open forms.
            var other = new Form();
            CloseReason closedBy = CloseReason.None;
            other.FormClosing += (s, e) => closedBy = e.CloseReason;
            // Shown so it is among the open forms closed by the exit call, which records
            // ApplicationExitCall in closedBy.
            other.Show();
            // More bytes than the disc has free kilobytes, far fewer than its free bytes.
            string big = NewFile("big.zip", "");
            using (var file = File.OpenWrite(big))
                file.SetLength(new System.IO.DriveInfo(disc).AvailableFreeSpace / 1024 + 1);
            string message;

            // Burn takes the paths as one string joined by a comma and a space.
            bool result = Burn(NewFile("a.zip", "new a") + ", " + NewFile("b.zip", "b") + ", " + big, disc, disc, out message);

            // Application.Exit ran during the burn, yet the burn still completes below.
            Assert.Equal(CloseReason.ApplicationExitCall, closedBy);
            Assert.True(result);
            Assert.True(DiskBurn.Completed);
            Assert.Equal("Disc has been successfully burned.", message);
            // The name collision is answered with overwrite.
            Assert.Equal("new a", File.ReadAllText(Path.Combine(disc, "a.zip")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(disc, "b.zip")));
            Assert.True(File.Exists(Path.Combine(disc, "big.zip")));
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

            // A burner path that does not exist gets the no-device message.
            Assert.False(Burn(file, "/no/such/drive", disc, out message));
            Assert.Equal("Drive is not specified or no recordable devices found!", message);

            string missing = Path.Combine(disc, "missing");
            // A drive folder that was never created gets the not-ready message, with more text
            // allowed after it.
            Assert.False(Burn(file, missing, missing, out message));
            Assert.StartsWith("Device is not ready to burn!", message);
        }

        [Fact]
        public void BurnReportsAFailedOrCanceledBurnAsNotDone()
        {
            string disc = Ui.TempFolder();
            string message;
            // The disc's a.zip, held open by another, cannot be written.
            using (File.Open(Path.Combine(disc, "a.zip"), FileMode.Create, FileAccess.Write, FileShare.None))
                Assert.False(Burn(NewFile("a.zip", "a"), disc, disc, out message));
            Assert.StartsWith("Error has been occured during of the process!", message);

            // The burn waits on its first file, a pipe, until the test opens it after Cancel.
            disc = Ui.TempFolder();
            string pipe = Path.Combine(Ui.TempFolder(), "pipe.zip");
            // Opening a FIFO for reading blocks until a writer opens it, which holds the burn on
            // its first file.
            System.Diagnostics.Process.Start("mkfifo", pipe).WaitForExit();
            Environment.SetEnvironmentVariable("STARBURNX_DRIVE", disc);
            int step = 0;
            bool result = true;
            Ui.Run(() => result = DiskBurn.Burn(pipe + ", " + NewFile("b.zip", "b"), disc), form =>
            {
                if (!(form is FrmBurnProgress))
                    return false;
                if (Ui.Get<Panel>(form, "panStatus").Visible)
                {
                    // First offering: step goes 0 to 1 and Cancel is pressed. Second: step becomes
                    // 2 and the pipe is opened for writing, releasing the blocked read. Later
                    // offerings do nothing, and all return false so the form is offered again.
                    if (step++ == 0)
                        Ui.Click(form, "btnCancel");
                    else if (step == 2)
                        new FileStream(pipe, FileMode.Open, FileAccess.Write).Close();
                    return false;
                }
                // Assigns the message local declared above, which the assertions read.
                message = Ui.Get<RichTextBox>(form, "txtMessage").Text;
                Ui.Click(form, "btnClose");
                return true;
            });

            Assert.False(result);
            Assert.Equal("Burning of the disc has been canceled by user.", message);
            // The cancel took effect before the second file was copied.
            Assert.False(File.Exists(Path.Combine(disc, "b.zip")));
            // Reads the private static burner through reflection to see that the tray lock was
            // released.
            Assert.False(((DataBurner)Ui.Field(typeof(DiskBurn), "_DataBurner")).LockTray);
        }
    }
}
