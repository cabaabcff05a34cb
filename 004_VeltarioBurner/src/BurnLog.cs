/*
 * Writes timestamped lines to a text log and, in two overloads, mirrors the same text into the
 * FrmBurnProgress controls. ClearLog empties the file and leaves _LogFileStreamWriter non-null,
 * which is the switch every DebugLog checks: before ClearLog has run, DebugLog writes nothing to
 * the file. Each write reopens the file in append mode through OpenLogForAppend, writes through a
 * fresh StreamWriter, flushes, and then closes the stream, so no handle stays open between calls.
 * The form overloads send error and success text to the message panel and ordinary text to the
 * running progress box. DisplayMessage changes only the form.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Veltario.Burner
{
    internal static class BurnLog
    {
        #region Privates & Constants
        /// <summary>
        /// Relative name, so each File.Open resolves it against the process's current working
        /// directory.
        /// </summary>
        private const string _LogFile = "VeltaRio.Burner.Log.txt";
        /// <summary>
        /// Replaced on every open; ClearLog and CloseLogFile close it after use.
        /// </summary>
        private static FileStream _LogFileStream;
        /// <summary>
        /// Non-null means file logging is on, and every DebugLog overload returns before touching
        /// the file while this is null. OpenLogForAppend replaces it on each write.
        /// </summary>
        private static StreamWriter _LogFileStreamWriter;
        #endregion

        #region Static Methods
        /// <summary>
        /// ClearLog for the fresh start
        /// </summary>
        internal static void ClearLog()
        {
            //Opening the file in ReadWrite share mode overwrite the file 
            try
            {
                // An IOException from this probe skips the nested block and goes to the outer
                // catch, which tries the same truncate sequence without the probe. An IOException
                // inside the nested block is handled by the nested catch instead.
                _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.Write);
                _LogFileStream.Close();
                try
                {

                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.Read);
                    _LogFileStream.Close();
                    // FileMode.Create truncates an existing file to zero length, and this is the
                    // step that actually clears the log. The stream is closed so that the append
                    // open below starts from the empty file.
                    _LogFileStream = File.Open(_LogFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    _LogFileStream.Close();
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
                catch (IOException)
                {
                    // When truncating fails, the log is only opened for appending, so old entries
                    // stay in the file.
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }

            }
            catch (IOException)
            {
                try
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.Read);
                    _LogFileStream.Close();
                    _LogFileStream = File.Open(_LogFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    _LogFileStream.Close();
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
                catch (IOException)
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
            }
            catch (Exception e)
            {
                // Errors other than IOException are only shown. If no stream is assigned and no
                // writer exists, the check below then throws ArgumentNullException.
                MessageBox.Show(e.ToString());
            }
            if (_LogFileStream != null)
            {
                // The writer is kept here mainly as the enabled flag for DebugLog. The stream
                // under it is closed next, and each DebugLog builds a new writer on a reopened
                // stream.
                _LogFileStreamWriter = new StreamWriter(_LogFileStream);
            }
            if (_LogFileStreamWriter == null)
            {
                throw new ArgumentNullException(string.Format("{0}logFileStreamWriter", "ARG0"));
            }
            if (_LogFileStream != null)
            {
                _LogFileStream.Close();
            }
        }

        /// <summary>
        /// Opens the log for appending and stores a new StreamWriter over it in the shared field.
        /// When an open throws IOException, it retries with other FileShare modes, ending with
        /// ReadWrite. Callers flush and then close with CloseLogFile.
        /// </summary>
        private static void OpenLogForAppend()
        {
            try
            {
                _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.Write);
            }
            catch (IOException)
            {
                try
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.Read);
                    _LogFileStream.Close();
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
                catch (IOException)
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            if (_LogFileStream != null)
            {
                _LogFileStreamWriter = new StreamWriter(_LogFileStream);
            }
            if (_LogFileStreamWriter == null)
            {
                throw new ArgumentNullException(string.Format("{0}logFileStreamWriter", "ARG0"));
            }
        }

        private static void CloseLogFile()
        {
            // Closes only the stream, so the writer must be flushed first or its buffered text
            // never reaches the file.
            _LogFileStream.Close();
        }

        /// <summary>
        /// Method debugLog
        /// </summary>
        /// <param name="logMsg">string</param>
        internal static void DebugLog(string logMsg)
        {
            // This overload touches no controls, which is why DoBurn can call it from the worker
            // thread. Each line is the current local time in the culture's default format, a
            // space, the message and Environment.NewLine.
            if (_LogFileStreamWriter == null)
            {
                return;
            }
            OpenLogForAppend();
            StringBuilder debugMsg = new StringBuilder(DateTime.Now.ToString());
            debugMsg.Append(" ");
            debugMsg.AppendLine(logMsg);
            _LogFileStreamWriter.Write(debugMsg.ToString());
            // Flush comes before CloseLogFile because closing the FileStream underneath does not
            // write out the writer's buffer.
            _LogFileStreamWriter.Flush();
            CloseLogFile();
        }

        /// <summary>
        /// Method debugLog
        /// </summary>
        /// <param name="logMsg">string</param>
        /// <param name="display">bool</param>
        internal static void DebugLog(string logMsg, bool display, ref FrmBurnProgress f, bool error, bool success)
        {
            // Updates the form first, then logs to the file like the single-argument overload.
            // Passing display as false skips the form entirely, and error takes precedence over
            // success when both are true. Error and success put the text and an icon on the
            // message panel, which replaces the status panel. Controls are set directly, so call
            // this on the thread that created the form.
            if (display)
            {
                if (error)
                {
                    f.txtMessage.Text = logMsg;
                    f.pictureBox1.Image = Properties.Resources.error;
                    f.panMessage.Visible = true;
                    f.panStatus.Visible = false;
                }
                else if (success)
                {
                    f.txtMessage.Text = logMsg;
                    f.pictureBox1.Image = Properties.Resources.check;
                    f.panMessage.Visible = true;
                    f.panStatus.Visible = false;

                }
                else
                {
                    var buff = new StringBuilder();
                    // Both branches yield the same text: the old text, then the message, then a
                    // newline. For example, a box holding an Init line plus Copy gives Init and
                    // Copy on two lines, each ending in a newline.
                    if (f.txtBurnProgress.Text.Length > 0)
                    {
                        buff.Append(f.txtBurnProgress.Text);
                        buff.AppendLine(logMsg);
                    }
                    else
                    {
                        buff.AppendLine(logMsg);
                    }
                    f.txtBurnProgress.Text = buff.ToString();
                }
            }
            if (_LogFileStreamWriter == null)
            {
                return;
            }
            OpenLogForAppend();
            StringBuilder debugMsg = new StringBuilder(DateTime.Now.ToString());
            debugMsg.Append(" ");
            debugMsg.AppendLine(logMsg);
            _LogFileStreamWriter.Write(debugMsg.ToString());
            _LogFileStreamWriter.Flush();
            CloseLogFile();
        }

        /// <summary>
        /// Method debugLog
        /// </summary>
        /// <param name="logMsg">string</param>
        /// <param name="display">bool</param>
        internal static void DebugLog(string logMsg, bool display, int percentComplete, ref FrmBurnProgress f, bool error, bool success)
        {
            // Same as the overload above, except that no icon is set. In the ordinary branch it
            // also sets pbBurnProgress to percentComplete, and ProgressBar.Value throws
            // ArgumentOutOfRangeException outside Minimum..Maximum (0 to 100 unless changed).
            if (display)
            {
                if (error)
                {
                    f.txtMessage.Text = logMsg;
                    f.panMessage.Visible = true;
                    f.panStatus.Visible = false;
                }
                else if (success)
                {
                    f.txtMessage.Text = logMsg;
                    f.panMessage.Visible = true;
                    f.panStatus.Visible = false;

                }
                else
                {
                    StringBuilder buff = new StringBuilder();
                    if (f.txtBurnProgress.Text.Length > 0)
                    {
                        buff.Append(f.txtBurnProgress.Text);
                        buff.AppendLine(logMsg);
                    }
                    else
                    {
                        buff.AppendLine(logMsg);
                    }
                    f.txtBurnProgress.Text = buff.ToString();
                    f.pbBurnProgress.Value = percentComplete;
                }
            }
            if (_LogFileStreamWriter == null)
            {
                return;
            }
            OpenLogForAppend();
            StringBuilder debugMsg = new StringBuilder(DateTime.Now.ToString());
            debugMsg.Append(" ");
            debugMsg.AppendLine(logMsg);
            _LogFileStreamWriter.Write(debugMsg.ToString());
            _LogFileStreamWriter.Flush();
            CloseLogFile();
        }

        internal static void DisplayMessage(string logMsg, ref FrmBurnProgress f)
        {
            // Form-only, with nothing written to the file. The newline goes before the message, so
            // an empty message adds a blank line; DebugLog instead ends each line with a newline.
            f.txtBurnProgress.Text = f.txtBurnProgress.Text + Environment.NewLine + logMsg;
        }

        internal static void DisplayMessage(string logMsg, ref FrmBurnProgress f, int percentComplete)
        {
            f.txtBurnProgress.Text = f.txtBurnProgress.Text + Environment.NewLine + logMsg;
            // OnStopBurningProgress calls this with an empty message just to move the bar.
            f.pbBurnProgress.Value = percentComplete;
        }
        #endregion
    }
}
