using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VeltaRio.Common;
using Veltario.Backup.Backup;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using  log4net;

namespace Veltario.Backup.Backup
{
    /// <summary>
    /// Template for one backup run. Callers use Execute, so the order of its steps is shared by
    /// every backup type. _SrcFld and _DstFld are parallel lists: entry i of one pairs with entry i
    /// of the other.
    /// </summary>
    internal abstract class DataBackup
    {
        protected bool Deletezipatstart;
        private readonly ILog _Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly string WorkingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private string _BackupFile = WorkingPath + "\\wbu1.zip";
        private DealerInfo _DealerInfo;
        private int _ErrorCnt;
        private string _TempPath = WorkingPath + "\\temp";
        private string _DataPath = "";
        private string _AdPath = "";
        private string _LogFile = "";
        private string _BackupLog = "";
        private readonly ArrayList _SrcFld = new ArrayList();
        private readonly ArrayList _DstFld = new ArrayList();
        private FrmBackupProgress _callingForm;

        /// <summary>
        /// Order matters. SetFolders fills the folder lists that the space test and the copy both
        /// walk. The log is written before zipping so it goes into the archive. Lines appended
        /// after AddLogToZip appear only in the posted event, not in the zipped log.
        /// </summary>
        protected void Execute(ref DealerInfo value, string includes, string excludes, string zipFileName, ref FrmBackupProgress progressForm)
        {
            BackupLog.DebugLog("Gathering files....", true, false, ref progressForm);

            if (_Log.IsInfoEnabled)
            {
                _Log.Info("Running data backup on '" + value.DATAPATH.ToUpper() + "'...");
            }
            var tempPath = "";

            //initialize
            _DealerInfo = value;
            _BackupLog = "";
            _ErrorCnt = 0;
            // The TEMP environment variable must name a drive-letter path, because
            // TestSpaceRequirements takes the drive from its first two characters.
            _TempPath = GetTempPath();
            if (zipFileName.Length > 0)
            {
                // An empty zipFileName keeps the earlier _BackupFile: wbu1.zip in the working path
                // on a new instance, or the previous run's file on reuse.
                _BackupFile = WorkingPath + "\\backup\\" + zipFileName;
            }
            if (_BackupFile.Length == 0)
            {
                _BackupFile = WorkingPath + "\\wbu1.zip";
            }
            // Example: account "A&B01" gives the folder "bk_ab01" under TEMP.
            tempPath = _TempPath + "\\bk_" + value.ACNO.Replace("&", "").ToLower();
            _DataPath = value.DATAPATH;
            _AdPath = value.ADPATH;
            _LogFile = WorkingPath + "\\databackup.log";

            AppendBackupLog("Task: " + GetType().Name);
            AppendBackupLog("Account: " + _DealerInfo.ACNO);
            AppendBackupLog("Path: " + _DataPath.ToUpper());
            AppendBackupLog("Start Time: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));

            //Create the backup folder if it doesn't exist
            if (!Directory.Exists(WorkingPath + "\\backup"))
            {
                Directory.CreateDirectory(WorkingPath + "\\backup");
            }

            //Create the temp directory links to copy the .dat files
            if (Directory.Exists(tempPath))
            {
                // Clears files left by an earlier run so they are not zipped again.
                DeleteTemp(tempPath);
            }
            SetFolders(value.DATAPATH, tempPath);

            //Check for old backup and clean up if needed
            if (Deletezipatstart)
            {
                if (File.Exists(_BackupFile))
                {
                    if (_Log.IsDebugEnabled)
                    {
                        _Log.Debug("Delete '" + _BackupFile + "'");
                    }
                    File.Delete(_BackupFile);
                }
            }

            //Test and throw error if not enough space
            //Note: Cannot use CheckForFreeSpace() since it returns
            //the total of all available drive space not only the space
            //on the current drive. Cannot use a directory override so have
            //to check space on working directory until a better idea comes along.
            TestSpaceRequirements(tempPath, includes, excludes);
            CopyData(tempPath, includes, excludes, ref progressForm);
            AppendBackupLog("Copy Complete: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));

            //output _BackupLog and zip it
            File.WriteAllText(_LogFile, _BackupLog);
            // The log is copied into the root of the temp tree so FastZip picks it up with the
            // data files.
            AddLogToZip(_LogFile, tempPath, ref progressForm);

            CompressFiles(tempPath, _BackupFile, ref progressForm);
            AppendBackupLog("Compress Complete: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));

            AppendBackupLog("Backup Complete: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            AppendBackupLog("Backup Errors: " + _ErrorCnt);

            //Clean up log file and temporary files
            File.Delete(_LogFile);
                //must delete this separately since DeleteTemp() doesn't know anything about this file
            DeleteTemp(tempPath);

            //Post 
            var fi = new FileInfo(_BackupFile);
            // Integer division rounds down, so 5,500,000 bytes reports "5MB" and anything under 1
            // MB reports "0MB". If CreateZip failed and left no file, the size reported is "0MB".
            LogCommon.PostEventLog(value.ACNO, GetType().FullName, 0, _BackupLog, Convert.ToInt32((fi.Exists ? fi.Length : 0)/1024/1024) + "MB");

            if (_ErrorCnt > 0)
            {
                if (_Log.IsErrorEnabled)
                {
                    _Log.Error("Complete with Errors - " + _ErrorCnt + " errors.");
                }
            }
            else
            {
                if (_Log.IsInfoEnabled)
                {
                    _Log.Info("Complete");
                }
            }

            }

        private void CreateZip(string fileName, string dataPath, ref FrmBackupProgress progressForm)
        {
            try
            {
                // fastZipProcessHandler reaches the form through _callingForm, so the field must
                // be set before zipping starts.
                _callingForm = progressForm;
                var fastZipEvents = new FastZipEvents();
                fastZipEvents.Progress += fastZipProcessHandler;
                var fastZip = new FastZip(fastZipEvents);
                BackupLog.DebugLog("Zipping files....", true, false, ref progressForm);
                BackupLog.DebugLog("Please be patient....", true, 0, true, ref progressForm);
                Application.DoEvents();
                // true recurses into subfolders, so the whole mirrored tree goes into one archive.
                fastZip.CreateZip(fileName, dataPath, true, "");
                fastZipEvents.Progress -= fastZipProcessHandler;
                _callingForm = null;
            }
            catch (Exception e)
            {
                //Continue without the zip; the error is counted like any other
                _ErrorCnt++;
                AppendBackupLog("Error: " + fileName.ToUpper() + " - " + e.Message);
                BackupLog.DebugLog("Counld not create zip for " + dataPath + " because of the following error." + Environment.NewLine + e);
            }

        }

        private void fastZipProcessHandler(object sender, EventArgs e)
        {
            // The value climbs to Maximum and then wraps to 0. With Maximum 100 it runs 99, 100,
            // 0, 1.
            _callingForm.pbBackupProgress.Value = _callingForm.pbBackupProgress.Value < _callingForm.pbBackupProgress.Maximum
                                                      ? _callingForm.pbBackupProgress.Value + 1
                                                      : 0;
            Application.DoEvents();
        }
        /// <summary>
        /// Gets the directory where the data files may be copied in order to perform the backup
        /// </summary>
        /// <returns></returns>
        private static string GetTempPath()
        {
            return Environment.GetEnvironmentVariable("TEMP");
        }

        private void AppendBackupLog(string text)
        {
            if(_Log.IsInfoEnabled)
                _Log.Info(text);

            // Trailing CRLFs are stripped so each entry ends with exactly one. For example,
            // "x\r\n\r\n" is stored as "x\r\n".
            while(text.EndsWith("\r\n"))
            {
                text = text.Substring(0, text.Length -2);
            }

            _BackupLog = _BackupLog + text + "\r\n";
        }

        private void AddLogToZip(string logFile, string zipFile, ref FrmBackupProgress progressForm)
        {
            string zf = null;
            if (!Directory.Exists(zipFile))
            {
                Directory.CreateDirectory(zipFile);
            }
            // Keeps the leading backslash, so "C:\app\databackup.log" becomes the zipFile folder +
            // "\databackup.log". logFile must contain a backslash or Substring throws.
            zf = zipFile + logFile.Substring(logFile.LastIndexOf('\\'));
            if (File.Exists(zf))
            {
                File.Delete(zf);
            }

            try
            {
                File.Copy(logFile, zf);
            }
            catch (IOException exception)
            {
                _ErrorCnt++;
                if (_Log.IsErrorEnabled)
                {
                    _Log.Error(exception.Message, exception);
                }
                AppendBackupLog("Error: " + zipFile.ToUpper() + " - " + exception.Message);
                CopyLockedDataFile(logFile, zf, ref progressForm);
            }
            catch (Exception e)
            {
                _ErrorCnt++;
                if (_Log.IsErrorEnabled)
                {
                    _Log.Error(e.Message, e);
                }
                AppendBackupLog("Error: " + zipFile.ToUpper() + " - " + e.Message);
            }

        }

        /// <summary>
        /// Maintains the ArrayList of Source and Destination folders
        /// </summary>
        /// <param name="sourcePath">Directory containing the source files</param>
        /// <param name="destinationPath">Directory where source files will be copied for backup</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void SetFolders(string sourcePath, string destinationPath)
        {
            _SrcFld.Clear();
            _DstFld.Clear();
            // A missing source folder is created empty here, so the run goes on with no files
            // instead of failing.
            AddFolder(DiskFolder(sourcePath), DiskFolder(destinationPath));
        }

        /// <summary>
        /// Recursive proc to add source and destination directories to ArrayLists
        /// </summary>
        /// <param name="sourcePath">Directory containing source files</param>
        /// <param name="destinationPath">Directory where files are to be copied</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void AddFolder(string sourcePath, string destinationPath)
        {
            // Pre-order walk: a parent is added before its children, and each destination folder
            // is created as it is added.
            var sourceDir = new DirectoryInfo(sourcePath);
            var subDirectories = sourceDir.GetDirectories();

            _SrcFld.Add(sourcePath);
            _DstFld.Add(destinationPath);

            foreach (DirectoryInfo d in subDirectories)
            {
                AddFolder(d.FullName, DiskFolder(destinationPath + "\\" + d.Name));
            }
        }
        /// <summary>
        /// Create the folder on the disk if it doesn't already exist
        /// </summary>
        /// <param name="path">Folder to be created</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private string DiskFolder(string path)
        {
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        /// <summary>
        /// check to be sure that there is enough room on the disk to do the backup
        /// </summary>
        /// <param name="destinationPath"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void TestSpaceRequirements(string destinationPath, string includes, string excludes)
        {
            if (_Log.IsDebugEnabled)
            {
                _Log.Debug("Calculating space requirements...");
            }
            int i;
            double req = 0;

            for (i = 0; i <= _SrcFld.Count - 1; i++)
            {
                string dir = _SrcFld[i].ToString();
                if (Directory.Exists(dir))
                {
                    // Each '|'-separated part is a Directory.GetFiles search pattern. A file that
                    // matches two patterns is counted once per pattern.
                    var includeArray = includes.Split('|');
                    var fileList = new List<string>();
                    foreach(var include in includeArray)
                    {
                        fileList.AddRange(Directory.GetFiles(dir, include));
                    }
                    fileList.Sort();
                    var excludeArray = excludes.Split('|');
                    var fileListRemove = new List<string>(fileList);
                    foreach (var exclude in excludeArray)
                    {
                        foreach(var f in fileListRemove)
                        {
                            if(f.Contains(exclude.Replace("*", "")))
                            {
                                fileList.Remove(f);
                            }
                        }
                    }

                    foreach (var file in fileList)
                    {
                        var fi = new FileInfo(file);
                        req = req + fi.Length;
                    }

                }
            }
            //increase required space by 30% for calculation variances
            req = req * 1.3;
            if (_Log.IsDebugEnabled)
            {
                _Log.Debug("Space Requirements: " + req);
            }

            //check for space on destination drive
            var destinationDriveInfo = new DriveInfo(destinationPath.Substring(0, 2));
            if (req > destinationDriveInfo.AvailableFreeSpace)
            {
                //cast as megabytes for output
                req = req / 1024 / 1024;
                long cap = destinationDriveInfo.AvailableFreeSpace / 1024 / 1024;
                if (_Log.IsErrorEnabled)
                {
                    _Log.Error("Insufficient free space. " + req + "MB/" + cap + "MB");
                }
                // Thrown before anything is copied. The empty folder tree made by SetFolders stays
                // on disk.
                throw new Exception("Insufficient free space. " + req + "MB/" + cap + "MB");
            }

        }

        /// <summary>
        /// Procedure that recursively copies the data files to the temp folder for backup
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private void CopyData(string destinationPath, string includes, string excludes, ref FrmBackupProgress progressForm)
        {
            if (_Log.IsInfoEnabled)
            {
                _Log.Info("Copying DAT files to temp '" + destinationPath.ToUpper() + "'...");
            }
            int i;

            for (i = 0; i <= _SrcFld.Count - 1; i++)
            {
                // The bar moves one step per folder and stops at Maximum.
                if (progressForm.pbBackupProgress.Value + 1 <= progressForm.pbBackupProgress.Maximum)
                {
                    progressForm.pbBackupProgress.Value = progressForm.pbBackupProgress.Value + 1;
                }
                if (Directory.Exists(_SrcFld[i].ToString()))
                {
                    string[] fl = Directory.GetFiles(_SrcFld[i].ToString());
                    CopyDataFiles(fl, _DstFld[i].ToString(), includes, excludes, ref progressForm);
                }
            }
        }
        /// <summary>
        /// Copy the files in a directory to a destination directory
        /// </summary>
        /// <param name="fl">Source array of files</param>
        /// <param name="destinationPath">Directory to where files will be copied for backup</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void CopyDataFiles(IEnumerable<string> fl, string destinationPath, string includes, string excludes, ref FrmBackupProgress progressForm)
        {
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            foreach (string fs in fl)
            {
                string df = destinationPath + fs.Substring(fs.LastIndexOf(Path.DirectorySeparatorChar));
                string fileName = fs.Substring(fs.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                try
                {
                    var extLoc = fileName.LastIndexOf(".");
                    // A file is copied when the includes text contains its upper-cased extension
                    // (".DAT" for "cust.dat") or its upper-cased base name. A name starting with a
                    // dot must appear whole. Names with no dot are never copied. Matching is by
                    // substring, so the includes text must hold upper-case entries to match.
                    if ((extLoc > 0 && (includes.Contains(fileName.Substring(extLoc).ToUpper()) 
                        || includes.Contains(fileName.Substring(0, extLoc).ToUpper()))) || 
                        (extLoc == 0 && includes.Contains(fileName))
                        )
                    {
                        //is dat or mdb file
                        Application.DoEvents();
                        //copy the file, overwrite any exsiting
                        if (File.Exists(df))
                        {
                            // File.Copy without overwrite throws IOException when the target
                            // exists. That would be sent down the locked-file path, so the old
                            // copy is removed first.
                            File.Delete(df);
                        }
                        try
                        {
                            BackupLog.DebugLog("Copying file " + fileName + "...", true, false, true, true, ref progressForm);
                            File.Copy(fs, df);
                        }
                        catch (IOException exception)
                        {
                            _ErrorCnt++;
                            if (_Log.IsErrorEnabled)
                            {
                                _Log.Error(exception.Message, exception);
                            }
                            AppendBackupLog("Error: " + fs.ToUpper() + " - " + exception.Message);
                            // IOException, for example a sharing violation, triggers salvage. An
                            // exception from CopyLockedDataFile goes to the outer catch below,
                            // which reports it and moves to the next file.
                            CopyLockedDataFile(fs, df, ref progressForm);
                        }
                        catch (Exception e)
                        {
                            _ErrorCnt++;
                            if (_Log.IsErrorEnabled)
                            {
                                _Log.Error(e.Message, e);
                            }
                            AppendBackupLog("Error: " + fs.ToUpper() + " - " + e.Message);
                            BackupLog.DebugLog("Caution..cannot copy " + fileName, true, false, ref progressForm);
                        }
                    }
                }
                catch (Exception e)
                {
                    //Error copying file - let the user know
                    _Log.Error("cannot copy " + fileName + " due to the following error:" + Environment.NewLine + e);
                    BackupLog.DebugLog("Caution..cannot copy " + fileName, true, false, ref progressForm);
                    // Blocks until the user dismisses the box. The loop then carries on with the
                    // next file.
                    MessageBox.Show(fileName);
                }
            }
        }
        /// <summary>
        /// Copies a file from one directory to another. If the file is locked, it rereads the file and writes a new file with
        /// all lines before the end of file.
        /// </summary>
        /// <param name="sf">Source file path</param>
        /// <param name="df">Destination file path</param>
        /// <remarks>
        /// To copy a P&B locked file, we get the source file, read it line by line keeping the starting position. We continue copying lines up until 
        /// we reach EOF or an error which is an exception for the first time, that gives us the position of the locked record (coping the last 
        /// whole record+CRLF prior to the error). We then write the line read up to this point to the new file) If the file length has changed 
        /// then the error is not really a lock but a end of file marker (P&B end of file is not clean) meaning if there is an error now then the 
        /// error is not due to a read lock, the user will not see it so we delete the destination file and throw an exception.
        /// If not then we have a locked record which is not the last record in the file. For the rest of the read we ignore all errors until we 
        /// find the last record in the locked file. Each new record gets a space to indicate a new record, we are adding bytes so not to clobber 
        /// the last character in the file (CRLF). All trailing spaces are trimmed off the end of file and the destination file is closed for 
        /// copy completion. The length of the previously locked file is then examined again to ensure that our copy has completed. If not then 
        /// we delete the destination file and throw an exception to the user (not sure if this can ever happen since we know position in line, we 
        /// must step out a character at a time. If it makes it we do not throw an exception (the locked file has been read and copied).
        /// </remarks>
        /// <returns></returns>
        private void CopyLockedDataFile(string sf, string df, ref FrmBackupProgress progressForm)
        {
            FileStream sourceFile; //source file

            //get the source file
            try
            {
                // FileShare.ReadWrite lets the open succeed while another process still has the
                // file open for writing. If even this open fails, the method returns quietly, so
                // the error the caller already counted is kept.
                sourceFile = new FileStream(sf, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 8);
            }
            catch (Exception e)
            {
                if (_Log.IsErrorEnabled)
                {
                    _Log.Error(e.Message, e);
                }
                BackupLog.DebugLog("Caution..cannot copy " + Path.GetFileName(sf), true, false, ref progressForm);
                return;
            }
            // FileMode.Create truncates any file already at df, so the salvaged copy never appends
            // to old data. Both files are closed however the copy ends.
            using (sourceFile)
            using (var destinationFile = new FileStream(df, FileMode.Create))
            {
                var sarray = new byte[8];
                int pos1, br;
                int dpos = 0;

                //get the first record of the file to determine the number of bytes in a record assuming all are the same
                //this may not be true, but it is close
                int lrpos;
                // Scans the start of the file in 8-byte chunks until a chunk holds
                // Environment.NewLine. That gives the length of one record, which is then used for
                // every record.
                while (true)
                {
                    pos1 = (int)sourceFile.Position;
                    try
                    {
                        //try to read the line
                        br = sourceFile.Read(sarray, 0, sarray.Length);
                    }
                    catch
                    {
                        //this shouldn't happen if we are reading the first record of the file
                        //if it does happen then step back and read again
                        sourceFile.Seek(pos1 - 1, SeekOrigin.Begin);
                        // Steps back one byte before the failed read position and tries again.
                        continue;
                    }
                    //check the string to see if it is the last version of the record
                    var temp = System.Text.Encoding.ASCII.GetString(sarray, 0, br);
                    // End of file without a line break: there is no record length, so nothing is
                    // copied below and the copy fails unless the file is empty.
                    if (br == 0)
                    {
                        lrpos = 0;
                        break;
                    }

                    //check for vb/non-vb newline
                    if (temp.IndexOf(Environment.NewLine) > -1)
                    {
                        //this is the last record
                        lrpos = pos1 + temp.IndexOf(Environment.NewLine) + Environment.NewLine.Length;
                        break; 
                    }
                    //increment the number of lines we have read
                    dpos++;
                }

                // From here on, each read takes one record of lrpos bytes.
                sarray = new byte[lrpos]; //instantiate a line size aaray to eliminate reading byte by byte
                //move reader to beginning of file, still want to read in the first record
                pos1 = 0;
                sourceFile.Seek(0, SeekOrigin.Begin);
                //we are reading in the first record, go until we read the last known good record
                while (lrpos > 0 && sourceFile.Position < sourceFile.Length)
                {
                    pos1 = pos1 + 1;
                    try
                    {
                        //read in up to a lace array (no going past locked record)
                        dpos = (int)sourceFile.Position;
                        // A read that does not end in a line feed (byte 10) ends the loop. The
                        // Position/Length test after the loop then decides whether the copy is whole.
                        br = sourceFile.Read(sarray, 0, lrpos);

                        //if at the end of complete file (the one for which a lock exists)
                        if (sarray[br -1] != 10)
                        {
                            //we have reached the end of the file, the exception was not
                            //for a lock but for the incomplete end of file marker
                            //we had to read the entire file, break and let the next if
                            //check if this is the case. On read, we will delete the
                            //destination file and tell the user a file read exception
                            break;

                        }
                        destinationFile.Write(sarray, 0, br);
                    }
                    catch (Exception)
                    {
                        //this is a locked record, 
                        sourceFile.Seek(dpos + 1, SeekOrigin.Begin); //move beyond the carriage return, the last read was successful

                        //second and confirming read - we know the location of the last character
                        br = sourceFile.Read(sarray, 0, lrpos - 1); //overwrite the buffer with new data
                        //don't overwrite CRLF with partial record data
                        destinationFile.WriteByte(32); //for the right justification, add a space
                        destinationFile.Write(sarray, 0, br); //write the partial file
                    }
                }

                //close the destination file
                destinationFile.Close();
                // Upper case only affects the file name shown in messages.
                sf = sf.ToUpper();
                //if we didn't get all of the file, delete the destination file we created
                if (sourceFile.Position < sourceFile.Length)
                {
                    sourceFile.Close();
                    File.Delete(df);
                    BackupLog.DebugLog("Caution..cannot copy " + Path.GetFileName(sf), true, false, ref progressForm);
                    throw new Exception("Error: " + Path.GetFileName(sf) + " - Error copying locked data file.");
                }
                //all is well, if we made it to here, close the input file and return so 
                //we can get the next file
                sourceFile.Close();
                // Both callers increment _ErrorCnt before calling here. A successful salvage cancels
                // that increment, so only unrecovered files count as errors.
                _ErrorCnt--;
                AppendBackupLog("Info: " + Path.GetFileName(sf) + " - Open file copy successful.");
            }
        }
        /// <summary>
        /// Compress the files in a directory to a file
        /// </summary>
        /// <param name="sourcePath">Path to compress</param>
        /// <param name="zipFile">File to become the compressed version of the files</param>
        /// <remarks></remarks>
        private void CompressFiles(string sourcePath, string zipFile, ref FrmBackupProgress progressForm)
        {
            if (_Log.IsInfoEnabled)
            {
                _Log.Info("CompressFiles '" + sourcePath + "' --> '" + zipFile.ToUpper() + "'...");
            }
            //If the zipfile exists delete that file
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }


            CreateZip(zipFile, sourcePath, ref progressForm);
        }
        /// <summary>
        /// Recursively delete the temporary folder (as completely as possible)
        /// </summary>
        /// <param name="tempPath">Path to delete</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void DeleteTemp(string tempPath)
        {
            if (_Log.IsInfoEnabled)
            {
                _Log.Info("DeleteTemp '" + tempPath.ToUpper() + "'...");
            }
            if (!Directory.Exists(tempPath))
            {
                return;
            }
            // Directory.Delete with recursion fails on read-only files, so all attributes are
            // reset first.
            SetFileAttributes(tempPath, true, FileAttributes.Normal);
            Directory.Delete(tempPath, true);
        }

        /// <summary>
        /// Sets the file attributes of all files in a directory to the specified attribute value.
        /// </summary>
        /// <param name="path">Path to reset file attributes</param>
        /// <param name="recursive">Indicating if the procedure recurses into the subdirectories</param>
        /// <param name="fileAttributes">New file attributes to be set (.Normal will clear attributes)</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void SetFileAttributes(string path, bool recursive, FileAttributes fileAttributes)
        {
            if (_Log.IsDebugEnabled)
            {
                _Log.Debug("SetFileAttributes: '" + path.ToUpper() + "'...");
            }
            foreach (string fl in Directory.GetFiles(path))
            {
                File.SetAttributes(fl, fileAttributes);
            }

            if (recursive)
            {
                string[] directories = Directory.GetDirectories(path);
                foreach (string subDirectory in directories)
                {
                    SetFileAttributes(subDirectory, recursive, fileAttributes);
                }
            }

        }
    }
}
