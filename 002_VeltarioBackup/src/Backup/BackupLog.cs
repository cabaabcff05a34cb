using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Veltario.Backup.Properties;

namespace Veltario.Backup.Backup
{
    /// <summary>
    /// Writes timestamped lines to VeltaRio.Backup.Log.txt in the current working directory. Each
    /// write opens the file in append mode and closes it again, so several backup processes can
    /// share the log.
    /// </summary>
    internal static class BackupLog
    {
        #region Private Data Members

        private const string _LogFile = "VeltaRio.Backup.Log.txt";

        private static FileStream _LogFileStream = null;
        private static StreamWriter _LogFileStreamWriter = null;

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Truncates the log with FileMode.Create only when the share probes show no other process
        /// holds it for writing. In every path it finishes with an append stream open, wraps it in
        /// the writer, then closes the stream. The writer is later only a marker that logging is
        /// on.
        /// </summary>
        internal static void ClearLog()
        {
            try
            {
                // Try to open the log for APPEND first to see if we can get write access
                _LogFileStream = File.Open(_LogFile, FileMode.Append,
                    FileAccess.Write, FileShare.Write);

                // We now have write access to the file, so close the write only stream and
                // try again for SHARE.READ
                _LogFileStream.Close();

                // Open the log in APPEND mode using SHARE.READ. If some other process
                // is using and has access to a stream for this file, we will throw an
                // exception.
                try
                {
                    // This open fails if another handle already has read access, which means
                    // another reader or process is present.
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.Read);
                    _LogFileStream.Close();

                    // Now we have write access to the file. We will open it for WRITE and
                    // SHARE.READ allowing us to clear and rewrite all the log entries
                    _LogFileStream = File.Open(_LogFile, FileMode.Create,
                        FileAccess.Write, FileShare.ReadWrite);

                    _LogFileStream.Close();
                    // and then we re-open it in APPEND mode ber normal.
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.ReadWrite);
                }
                catch (IOException)
                {
                    // We can't get READ access so we will open the log in APPEND mode with
                    // SHARE.READWRITE
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.ReadWrite);
                }
            }
            catch (IOException)
            {
                // If an exception is thrown then the log file must be currently open
                // (in WRITE mode) by another instance of this backup process. 
                // We will check if we can open the log for READ, which means it has 
                // been opened for SHARED (READ/WRITE) by one of the other backup 
                // processes.
                try
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.Read);
                    // It's OK to open the log file for READ. We will close down the stream
                    // and try again to open the log for WRITE and SHARE.READ
                    _LogFileStream.Close();

                    _LogFileStream = File.Open(_LogFile, FileMode.Create,
                        FileAccess.Write, FileShare.ReadWrite);
                    _LogFileStream.Close();

                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.ReadWrite);
                }
                catch (IOException)
                {
                    // We can't get READ access so we will open the log in APPEND mode with
                    // SHARE.READWRITE
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.ReadWrite);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                // if we pick up some other exception display it.
            }

            if (_LogFileStream != null)
            {
                _LogFileStreamWriter = new StreamWriter(_LogFileStream);
            }

            if (_LogFileStreamWriter == null)
            {
                // Reached only if every open failed and the exception was shown. Logging then
                // cannot start.
                throw new ArgumentNullException(String.Format("{0}logFileStreamWriter", "ARG0"));
            }

            if (_LogFileStream != null)
            {
                _LogFileStream.Close();
            }
        }

        /// <summary>
        /// Probes the share modes to find an open that works. Every path ends with an append stream
        /// open, because the FileShare.Read probe is closed and then replaced by a
        /// FileShare.ReadWrite open.
        /// </summary>
        private static void OpenLogForAppend()
        {
            // We already cleared the log when the process initially
            // starts up. This method simply checks to see if there
            // are any other processes running (if so it will open 
            // the log in SHARE.READWRITE). Otherwise it will just
            // try the open the log normally (for write access only)
            try
            {
                // Try to just open the log for write access
                _LogFileStream = File.Open(_LogFile, FileMode.Append,
                    FileAccess.Write, FileShare.Write);
            }
            catch (IOException)
            {
                // If an exception is thrown then there must be another process
                // having the log open. We will see if the log can be opened
                // for SHARED (READ/WRITE) mode
                try
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.Read);
                    _LogFileStream.Close();
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.ReadWrite);
                }
                catch (IOException)
                {
                    _LogFileStream = File.Open(_LogFile, FileMode.Append,
                        FileAccess.Write, FileShare.ReadWrite);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            if (_LogFileStream != null)
            {
                // Replaces the writer on every write. The previous writer is not disposed, because
                // its stream was already closed by CloseLogFile.
                _LogFileStreamWriter = new StreamWriter(_LogFileStream);
            }

            if (_LogFileStreamWriter == null)
            {
                throw new ArgumentNullException(String.Format("{0}logFileStreamWriter", "ARG0"));
            }
        }

        private static void CloseLogFile()
        {
            _LogFileStream.Close();
        }

        /// <summary>
        /// Does nothing until ClearLog has created the writer.
        /// </summary>
        internal static void DebugLog(string logMsg)
        {
            if (_LogFileStreamWriter == null)
            {
                return;
            }

            OpenLogForAppend();

            StringBuilder logMessage =
                new StringBuilder(System.DateTime.Now.ToString());
            logMessage.Append(" ");
            logMessage.AppendLine(logMsg);
            _LogFileStreamWriter.Write(logMessage.ToString());
            _LogFileStreamWriter.Flush();
            
            CloseLogFile();
        }

        /// <summary>
        /// This overload of the DebugLog method will display an informative or error message
        /// to the screen and also write to the log file
        /// </summary>
        internal static void DebugLog(string logMsg, bool display, bool error, 
            ref FrmBackupProgress currentForm)
        {
            DebugLog(logMsg, display, error, true, false, ref currentForm);
        }


        /// <summary>
        /// Updates the form first, so messages still appear when logging was never started. With
        /// error set, the progress panel is swapped for the error panel.
        /// </summary>
        internal static void DebugLog(string logMsg, bool display, bool error, bool writeToLog,
            bool useAltText, ref FrmBackupProgress currentForm)
        {
            if (display == true)
            {
                // change the text that will be displayed
                if (useAltText)
                {
                    currentForm.lblBackupProgress2.Text = logMsg;
                }
                else
                {
                    currentForm.lblBackupProgress.Text = logMsg;
                }
                
                if (error == true)
                {
                    currentForm.txtMessage.Text = logMsg;
                    currentForm.pbImage.Image = Resources.error;
                    currentForm.panMessage.Visible = true;
                    currentForm.panProgress.Visible = false;
                }
            }

            // there is nothing to write so just exit
            if (writeToLog == true)
            {
                if (_LogFileStreamWriter == null)
                {
                    return;
                }

                OpenLogForAppend();
                
                StringBuilder logMessage = 
                    new StringBuilder(System.DateTime.Now.ToString());
                logMessage.Append(" ");
                logMessage.AppendLine(logMsg);
                _LogFileStreamWriter.Write(logMessage.ToString());
                _LogFileStreamWriter.Flush();
                
                CloseLogFile();
            }
        }

        internal static void DebugLog(string logMsg, bool display, int percentComplete,
            ref FrmBackupProgress currentForm)
        {
            DebugLog(logMsg, display, percentComplete, false, ref currentForm);
        }


        /// <summary>
        /// Values above the bar's Maximum are skipped rather than thrown on. A value equal to
        /// Maximum shows the success panel. Negative values are not filtered.
        /// </summary>
        internal static void DebugLog(string logMsg, bool display, int percentComplete, bool useAltText,
            ref FrmBackupProgress currentForm)
        {
            if (display == true)
            {
                if (percentComplete <= currentForm.pbBackupProgress.Maximum)
                {
                    currentForm.pbBackupProgress.Value = percentComplete;
                }

                if (useAltText)
                {
                    currentForm.lblBackupProgress2.Text = logMsg;
                }
                else
                {
                    currentForm.lblBackupProgress.Text = logMsg;
                }
            }

            // there is nothing to write so just exit
            if (_LogFileStreamWriter == null)
            {
                return;
            }

            OpenLogForAppend();

            StringBuilder logMessage = 
                new StringBuilder(System.DateTime.Now.ToString());
            logMessage.Append(" ");
            logMessage.AppendLine(logMsg);
            _LogFileStreamWriter.Write(logMessage.ToString());
            _LogFileStreamWriter.Flush();

            CloseLogFile();
            
            if (percentComplete == currentForm.pbBackupProgress.Maximum)
            {
                // Done, so display success image and exit
                currentForm.pbImage.Image = Resources.check;
                currentForm.txtMessage.Text = logMsg;
                currentForm.panMessage.Visible = true;
                currentForm.panProgress.Visible = false;
            }

            currentForm.Update();
            currentForm.Refresh();

            // Pumps pending messages so the progress form repaints during long work on the UI
            // thread. This also lets user input run re-entrantly.
            Application.DoEvents();
        }

        #endregion
    }
}
