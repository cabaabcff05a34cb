/*
 * Runs a backup pass over a list of directories while showing a progress form. Each directory
 * whose loaded dealer info has a data path, a non-empty ACNO and an existing ADPATH is zipped by
 * one shared WeeklyBackup. The resulting zip names are gathered into a comma-separated string.
 * That string goes either to a file copy onto the configured media drive or to a disc burn, chosen
 * by the configured media type and by whether the target drive reports UDF format. The static
 * progress form is shared by every method here so they all log into the same window, and
 * directories whose zips reach the media get their udinet.ini stamped with the current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VeltaRio.Common;
using System.Windows.Forms;
using System.IO;
using Veltario.Backup.Configuration;
using Veltario.Burner;


namespace Veltario.Backup.Backup
{

    internal static class ProcessBackup
    {

        /// <summary>
        /// Shared by Process and the helper methods so every log call writes to the same window;
        /// Process replaces it with a new form on each call.
        /// </summary>
        static FrmBackupProgress _ProgressForm;

        /// <summary>
        /// With CalledFromCreate left at 0, unattended mode closes the form automatically; any
        /// other value keeps it open until the user confirms with OK. Exceptions raised during the
        /// run are logged to the form, not rethrown.
        /// </summary>
        internal static void Process(List<string> directoryList, int CalledFromCreate = 0)
        {
            // Directories whose zip file exists after WeeklyBackup runs; kept in step with builder
            // so only these get their last-backup date updated.
            List<string> list = new List<string>();

            _ProgressForm = new FrmBackupProgress();
            _ProgressForm.pbBackupProgress.Value = 0;
            _ProgressForm.Show();

            try
            {
                // The progress range grows with the directory count; for 3 directories it is 3 *
                // 38 + 3 + 4 = 121.
                _ProgressForm.pbBackupProgress.Maximum = (directoryList.Count * 38) + directoryList.Count + 4;

                BackupLog.ClearLog();
                BackupLog.DebugLog("Initializing backup......", true, 1, ref _ProgressForm);
                StringBuilder builder = new StringBuilder();
                // One instance is reused for every directory, so BackupFileName holds only the
                // latest directory's zip and must be read right after Execute.
                WeeklyBackup backup = new WeeklyBackup();
                bool mediaIsUdf = false;

                foreach (string str in directoryList)
                {
                    BackupLog.DebugLog("Creating backup file for " + str, true, false, ref _ProgressForm);
                    DealerInfo value = new DealerInfo();
                    // A directory that fails to load is logged but not skipped here; the check
                    // below decides whether it is backed up.
                    try
                    {
                        value.Load(str);
                    }
                    catch (Exception)
                    {
                        BackupLog.DebugLog(str + " does not contain a valid AIS directory.", true, _ProgressForm.pbBackupProgress.Value, ref _ProgressForm);
                    }
                    
                    // All three must hold: a data path was loaded, an account number is present,
                    // and the ADPATH directory exists on disk.
                    if ((value.DATAPATH != null) && (value.ACNO != string.Empty) && (Directory.Exists(value.ADPATH)))
                    {
                        backup.Execute(ref value, ref _ProgressForm);
                        // Verify a file has been generated within the directory
                        if (File.Exists(backup.BackupFileName))
                        {
                            // Names are joined with ", "; CopyZips and DeleteZips split on the
                            // comma and trim the space back off.
                            if (builder.Length > 0)
                            {
                                builder.Append(", ");
                            }
                            builder.Append(backup.BackupFileName);
                            list.Add(str);
                        }
                        BackupLog.DebugLog("Backup file successfully created for " + str, true, _ProgressForm.pbBackupProgress.Value + 1, ref _ProgressForm);
                    }
                }
                bool successful = false;
                if (builder.Length > 0)
                {

                    // Determine which drive type we are looking at and determine if the drive supports UDF
                    try
                    {
                        // Drive enumeration or reading DriveFormat can throw, for example on a
                        // drive with no disc; the catch then falls back to the non-UDF path.
                        mediaIsUdf = false;
                        DriveInfo[] mediaDrive = DriveInfo.GetDrives();
                        foreach (DriveInfo p in mediaDrive)
                        {
                            // This is an exact string match, so a MediaDrive of E:\ matches the
                            // drive name, but E:\Backups never does and leaves mediaIsUdf false.
                            if (p.Name == ConfigManager.Settings.MediaDrive)
                            {
                                if (p.DriveFormat == "UDF")
                                    mediaIsUdf = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        mediaIsUdf = false;
                    }

                    // With FileTransfer the UDF result is not used; the zips are always moved with
                    // CopyZips.
                    switch (ConfigManager.Settings.MediaType)
                    {
                        case ConfigManager.BackupDestinationType.Burn:
                            // A UDF-formatted disc is written as ordinary files, so the zips are
                            // moved with CopyZips instead of being burned.
                            if (mediaIsUdf == true)
                            {
                                _ProgressForm.btnOk.Enabled = false;
                                BackupLog.DebugLog("Now copying created files to media......", true, _ProgressForm.pbBackupProgress.Value + 1, ref _ProgressForm);
                                // Lets the form repaint the new log line before the copy blocks
                                // the UI thread.
                                Application.DoEvents();
                                successful = CopyZips(builder.ToString());
                                if (!successful)
                                    break;

                                BackupLog.DebugLog("Backup files successfully copied to " + ConfigManager.Settings.MediaDrive, true, false, ref _ProgressForm);
                                foreach (string p in list)
                                    UpdateLastBackupDate(p);
                            }

                            else
                            {
                                // Completion is signalled separately through DiskBurn.Completed;
                                // the loop below pumps window messages until it is set, so the
                                // form stays responsive.
                                successful = DiskBurn.Burn(builder.ToString(), ConfigManager.Settings.MediaDrive);

                                while (!DiskBurn.Completed)
                                {
                                    Application.DoEvents();
                                }

                                // The local zips are removed whether or not the burn succeeded,
                                // and the burner's own log is then appended to the backup log.
                                DeleteZips(builder.ToString());
                                CopyBurnLog();
                                if (successful)
                                {
                                    BackupLog.DebugLog("Backup files successfully burned to " + ConfigManager.Settings.MediaDrive, true, false, ref _ProgressForm);
                                    foreach (string p in list)
                                        UpdateLastBackupDate(p);
                                }
                                else
                                    BackupLog.DebugLog("Backup files failed to burn to " + ConfigManager.Settings.MediaDrive, true, true, ref _ProgressForm);
                            }
                            
                            break;
                        case ConfigManager.BackupDestinationType.FileTransfer:
                                BackupLog.DebugLog("Now copying created files to media......", true, _ProgressForm.pbBackupProgress.Value + 1, ref _ProgressForm);
                                successful = CopyZips(builder.ToString());
                                if (!successful)
                                    break;

                                BackupLog.DebugLog("Backup files successfully copied to " + ConfigManager.Settings.MediaDrive, true, false, ref _ProgressForm);
                                foreach (string p in list)
                                    UpdateLastBackupDate(p);
                            
                            break;
                    }
                }
                else
                {
                    // successful stays false on this path, so the final Backup complete message is
                    // not logged.
                    BackupLog.DebugLog("No backup files were created. ", true, true, ref _ProgressForm);
                }
                
                // The bar is filled to Maximum only when the copy or burn succeeded.
                if (successful)
                    BackupLog.DebugLog("Backup complete", true, _ProgressForm.pbBackupProgress.Maximum, ref _ProgressForm);

                _ProgressForm.btnOk.Enabled = true;
                // In unattended mode, a run not started with CalledFromCreate closes itself.
                // Otherwise the method blocks, pumping messages, until the form's DialogResult
                // becomes OK.
                if ((ConfigManager.Settings.UnattendedEnabled) && (CalledFromCreate == 0))
                {
                    _ProgressForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                    _ProgressForm.Close();
                    return;
                }
                while (_ProgressForm.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                BackupLog.DebugLog(ex.Message, true, true, ref _ProgressForm);
                BackupLog.DebugLog(ex.ToString());
            }
            finally
            {
                // Also runs after the unattended early return and after a logged exception, so the
                // OK button is enabled on every exit.
                _ProgressForm.btnOk.Enabled = true;
            }
        }

        /// <summary>
        /// Moves each comma-separated zip into MediaDrive. The folder is created only when its
        /// drive letter belongs to an existing non-CD drive. Any failure is logged and returns
        /// false; the loop stops at the first failing file and leaves later ones in place.
        /// </summary>
        static bool CopyZips(string files)
        {
            // Lets CopyZips log even when it is called before Process has built a form.
            if (_ProgressForm == null)
                _ProgressForm = new FrmBackupProgress();

            try
            {
                // Verify the drive exists or that it doesn't need to be created
                // Note: Creating a path will work if the drive is a floppy drive.  
                //       The drive being created won't exist, therfore we are only going to allow 
                //       directories to be created if its the same root drive used.
                if (!Directory.Exists(ConfigManager.Settings.MediaDrive))
                {
                    bool driveexists = false;
                    DriveInfo[] sysDrives = DriveInfo.GetDrives();
                    foreach (DriveInfo d in sysDrives)
                    {
                        // Only the first two characters are compared, e.g. E: from E:\ against E:
                        // from E:\Backups. A MediaDrive shorter than two characters throws, and
                        // the catch below reports it.
                        if ((d.Name.Substring(0, 2) == ConfigManager.Settings.MediaDrive.Substring(0, 2)) && (d.DriveType != DriveType.CDRom))
                        {
                            driveexists = true;
                        }
                        else if ((d.Name.Substring(0, 2) == ConfigManager.Settings.MediaDrive.Substring(0, 2)) && (d.DriveType == DriveType.CDRom))
                        {
                            BackupLog.DebugLog("Cannot copy to a burner drive.  Please select the Burn option to use this drive instead.", true, true, ref _ProgressForm);
                            return false;
                        }
                    }

                    if (driveexists)
                        Directory.CreateDirectory(ConfigManager.Settings.MediaDrive);
                    else
                    {
                        BackupLog.DebugLog("Selected drive does not exist so file copy cannot be completed.", true, true, ref _ProgressForm);
                        return false;
                    }
                }

                foreach (string p in files.Split(','))
                {
                    // Removes the comma and the leading space left over from the ", " joins.
                    string str = p.Trim(new char[] { ',' }).Trim();
                    StringBuilder sb = new StringBuilder(ConfigManager.Settings.MediaDrive);
                    if (ConfigManager.Settings.MediaDrive[ConfigManager.Settings.MediaDrive.Length - 1] != '\\')
                        sb.Append("\\");
                    // Keeps only the file name. With MediaDrive E:\Backups and source
                    // C:\app\backup\123_bu.zip, the target is E:\Backups\123_bu.zip.
                    sb.Append(str.Substring(str.LastIndexOf('\\') + 1));

                    // Overwrites any existing copy, then deletes the source, so a successful pass
                    // leaves no local zip.
                    File.Copy(str, sb.ToString(), true);
                    File.Delete(str);
                }
            }
            catch (Exception ex)
            {
                BackupLog.DebugLog(ex.Message, true, true, ref _ProgressForm);
                BackupLog.DebugLog(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes each listed zip and ignores any file that cannot be deleted, so the remaining
        /// ones are still attempted.
        /// </summary>
        static void DeleteZips(string files)
        {
            foreach (string p in files.Split(','))
            {
                string str = p.Trim(new char[] { ',' }).Trim();
                try
                {
                    File.Delete(str);
                }
                catch (Exception)
                {
                }
            }
        }

        static void CopyBurnLog()
        {
            try
            {
                // A relative path, resolved against the process's current directory; a missing or
                // locked file is logged rather than thrown.
                using (StreamReader sr = new StreamReader("VeltaRio.Burner.Log.txt"))
                {
                    BackupLog.DebugLog(sr.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                BackupLog.DebugLog("Could not copy VeltaRio.Burner.Log.txt due to the following error:" + ex.ToString());
            }

        }

        /// <summary>
        /// Records the time in udinet.ini inside the given directory, under section BACKUP and key
        /// LastBackup; DateTime.ToString uses the current culture's format.
        /// </summary>
        static void UpdateLastBackupDate(string dataPath)
        {
            INIAccess initxt = new INIAccess();
            initxt.IniFile(dataPath + "\\udinet.ini");
            initxt.IniWriteValue("BACKUP", "LastBackup", DateTime.Now.ToString());  //For UDINET purposes
        }

    }
}
