/*
 * Burns a comma-separated list of files to disc with the StarBurnX library, reporting progress in
 * FrmBurnProgress and logging through BurnLog. Burn drives the sequence: initialize the library,
 * show the form, clear the log, set up the drive, add files, then BurnDisk, checking the form's
 * DialogResult for Cancel between steps. Added files are tracked in an in-memory TreeView and a
 * running byte total. BurnDisk validates the drive, media, content and free space, runs DoBurn on
 * a worker thread, and pumps messages until it ends. OnStopBurningProgress then reports the
 * outcome, unlocks the tray and ejects the disc. All state is static and shared.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using RocketDivision.StarBurnX;

namespace Veltario.Burner
{
    public static partial class DiskBurn
    {
        #region Constants and statics

        /// <summary>
        /// Volume label passed to the library in DoBurn.
        /// </summary>
        private const string _VolumeName = "ZALDETIA_Backup";
        /// <summary>
        /// Tag marking the tree's root node; files are added as its children.
        /// </summary>
        private const string _RootNodeKey = "$R";
        /// <summary>
        /// Bytes per logical block; ConvertLB2Kb turns this into 2 KB per block.
        /// </summary>
        private const int _Mode1LbSize = 2048;
        /// <summary>
        /// In-memory record of queued files. Nodes[0] is the root made by
        /// InitializeDiscContentTree, and BurnDisk refuses to burn when that root has no children.
        /// </summary>
        private static readonly TreeView TreeDiscContent = new TreeView();
        /// <summary>
        /// Holds boxed int indexes into _DrivesBuff; GetCurrentDrive uses only the first one.
        /// </summary>
        private static readonly ArrayList RecordableDevices = new ArrayList();
        /// <summary>
        /// Passed to every BurnLog call. Its DialogResult is the cancel signal that Burn and
        /// BurnDisk poll.
        /// </summary>
        private static FrmBurnProgress _ProgressForm;
        private static StarBurnX _StarBurnX;
        private static DataBurner _DataBurner;
        private static Drives _DrivesBuff;
        /// <summary>
        /// Running total of File.Size (bytes) over every file added; BurnDisk compares it with the
        /// free space on the disc.
        /// </summary>
        private static long _CurSessionSize;
        /// <summary>
        /// Paths from the latest AddFiles call, split on commas but not yet trimmed.
        /// </summary>
        private static string[] _FileList;
        /// <summary>
        /// Set true only after Burn has finished waiting for OK.
        /// </summary>
        public static bool Completed;

        #endregion

        /// <summary>
        /// Runs the whole job on the caller's thread and returns true only if BurnDisk returned
        /// true. Each step runs only if Cancel has not been pressed and the previous step
        /// succeeded. Whatever the outcome, it then pumps messages until DialogResult becomes OK.
        /// </summary>
        public static bool Burn(string filesToBurn, string burnerDrive)
        {
            InitializeStarBurnX();
            _ProgressForm = new FrmBurnProgress();
            _ProgressForm.Show();
            // Must come before the first DebugLog; until ClearLog has created the writer, DebugLog
            // updates only the form.
            BurnLog.ClearLog();
            BurnLog.DebugLog("Initializing burner......", true, 5, ref _ProgressForm, false, false);
            bool result;
            // The && short-circuits, so SetupDrive is not called once Cancel has been pressed.
            if ((_ProgressForm.DialogResult != DialogResult.Cancel) && SetupDrive(burnerDrive))
            {
                BurnLog.DebugLog("Copying files to disk......", true, 10, ref _ProgressForm, false, false);
                if ((_ProgressForm.DialogResult != DialogResult.Cancel) && AddFiles(filesToBurn))
                {
                    if (_ProgressForm.DialogResult != DialogResult.Cancel)
                    {
                        BurnLog.DebugLog("Starting burn......", true, 25, ref _ProgressForm, false, false);
                        result = BurnDisk();
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            _ProgressForm.Refresh();
            // Busy wait that keeps the form responsive; Burn does not return until the user
            // presses OK.
            while (_ProgressForm.DialogResult != DialogResult.OK)
            {
                Application.DoEvents();
            }
            Completed = true;
            return result;
        }

        private static STARBURN_NAME_COLLISION_SOLUTION OnNameCollision(string existingFilePath, string addingFilePath,
                                                                        ref string addingFileName)
        {
            // Every name clash is resolved by overwriting the existing entry.
            return STARBURN_NAME_COLLISION_SOLUTION.SBX_NCS_OVERWRITE;
        }

        private static long ConvertLB2Kb(long lbValue)
        {
            // Integer math: 2048/1024 is 2, so 500 blocks give 1000 KB.
            return lbValue*(_Mode1LbSize/1024);
        }

        private static void InitializeDiscContentTree()
        {
            // Creates and selects the root node. AddFiles adds under SelectedNode, so this must
            // run before it.
            TreeNode Root;
            // Add unspecified node for root item in tree view
            Root = TreeDiscContent.Nodes.Add("Disc :");
            // Add tag for easy identification of root node
            Root.Tag = _RootNodeKey;

            TreeDiscContent.SelectedNode = Root;
        }

        private static Drive GetCurrentDrive()
        {
            // No recordable device listed gives null; otherwise the drive at the first stored
            // index is returned.
            if (RecordableDevices.Count == 0)
                return null;

            return _DrivesBuff[(int) RecordableDevices[0]];
        }

        private static void InitializeStarBurnX()
        {
            //global variables of the class
            _StarBurnX = new StarBurnXClass();

            byte transport = 0, target = 0;
            bool driverSupported = _StarBurnX.CheckSPTDDriver(ref transport, ref target);

            try
            {
                _StarBurnX.InitializeEx(
                    "STARBURNX_LICENSE_KEY",
                    driverSupported ? STARBURN_TRANSPORT.SBX_TRANSPORT_ASPI : 0);
            }
            catch
            {
                Application.Exit();
            }
        }

        private static bool AddFiles(string filesToBurn)
        {
            // Adds each trimmed, comma-separated path to the disc root, so a path that itself
            // contains a comma is split apart. Entries for which AddFile returns null are skipped
            // silently, and the method always returns true. Each added file adds its Size to
            // _CurSessionSize, which this method never resets; for example, files of 300 and 700
            // bytes add 1000.
            _FileList = filesToBurn.Split(',');

            // The DataBurner itself serves as the root folder of the disc image.
            IDataFolder RootContainer = _DataBurner;

            for (int i = 0; i < _FileList.GetLength(0); i++)
            {
                IDataFile File = RootContainer.AddFile(_FileList[i].Trim());
                if (File != null)
                {
                    // Add to tree
                    TreeNode FileNode = TreeDiscContent.SelectedNode.Nodes.Add(File.Name);
                    FileNode.Tag = File.Path;
                    FileNode.ImageIndex = 2;
                    FileNode.SelectedImageIndex = 2;
                    _CurSessionSize += File.Size;
                }
            }
            TreeDiscContent.SelectedNode.Expand();

            return true;
        }

        /// <summary>
        /// Checks run in this order: drive present, drive ready, at least one file, enough free
        /// space. Any exception, including one from the library, shows the error panel and returns
        /// false. Once the burn thread ends, it returns true only if the burn was not canceled and
        /// LastErrorCode is SBX_NOERROR.
        /// </summary>
        private static bool BurnDisk()
        {
            try
            {
                Drive Drive = GetCurrentDrive();

                if (Drive == null)
                {
                    BurnLog.DebugLog("Drive is not specified or no recordable devices found!", true, ref _ProgressForm, true, false);
                    return false;
                }
                else
                {
                    _DataBurner.NextSessionAllowed = true;
                    _DataBurner.Drive = Drive;

                    DriveInfo DrTmp = Drive.DriveInfo;
                    DrTmp.Refresh();
                    // Picks the last speed in the drive's supported list; this runs before the
                    // readiness check.
                    _DataBurner.WriteSpeed = DrTmp.SupportedWriteSpeeds[DrTmp.SupportedWriteSpeeds.Count - 1].Speed;

                    if (Drive.State != STARBURN_DRIVE_STATE.SBX_DRIVE_READY)
                    {
                        BurnLog.DebugLog(
                            "Device is not ready to burn! Please make sure that tray is closed and the valid media is inserted.",
                            true, ref _ProgressForm, true, false);
                        return false;
                    }

                    // Counts the root node's children, so it relies on AddFiles having added at
                    // least one file.
                    if (TreeDiscContent.Nodes[0].Nodes.Count == 0) //error check
                    {
                        BurnLog.DebugLog("Any data for burning is not specified!", true, ref _ProgressForm, true, false);
                        return false;
                    }

                    // Check disc availability
                    DiscInfo DInfo = Drive.DiscInfo;
                    DInfo.Refresh();
                    // Free blocks are converted to KB first. For example, 1000 free blocks give
                    // 2000 KB, 2048000 bytes, which must not be less than _CurSessionSize.
                    if (ConvertLB2Kb(DInfo.TotalSize - DInfo.UsedSize) * 1024 < _CurSessionSize)
                    {
                        BurnLog.DebugLog("The disc has no free space!", true, ref _ProgressForm, true, false);
                        return false;
                    }


                    _DataBurner.Mode = STARBURN_WRITE_MODE.SBX_WM_DAO;
                    // The tray stays locked during the burn; OnStopBurningProgress unlocks it on
                    // each of its paths before ejecting.
                    _DataBurner.LockTray = true;
                    // The burn runs on its own thread. This thread keeps pumping messages so the
                    // dialog repaints and Cancel stays clickable; a Cancel press stops the burn.
                    var burnThread = new System.Threading.Thread(DoBurn);

                    burnThread.Start();

                    while (burnThread.IsAlive)
                    {
                        // DialogResult stays Cancel once pressed, so Cancel is sent on every pass
                        // until the worker thread ends.
                        if (_ProgressForm.DialogResult == DialogResult.Cancel)
                            _DataBurner.Cancel();
                        Application.DoEvents();
                    }

                    // Runs on this thread after the worker has ended, so it can update the form
                    // directly.
                    OnStopBurningProgress();
                    // A pressed Cancel makes the result false even when the library reports no
                    // error.
                    return _ProgressForm.DialogResult != DialogResult.Cancel && _DataBurner.LastErrorCode == STARBURN_RESULT_CODES.SBX_NOERROR;
                }
            }
            catch (Exception ex)
            {
                BurnLog.DebugLog("Burn could not be completed due to the following error:" + Environment.NewLine + ex.Message, true, ref _ProgressForm, true, false);
                return false;
            }
        }

        private static void DoBurn()
        {
            // Worker-thread body. Exceptions go only to the log file, through the overload that
            // touches no controls. The outcome is judged afterwards from the cancel state and
            // LastErrorCode.
            try
            {
                _DataBurner.Burn(false, _VolumeName, "StarBurnX", "StarBurnX Data Burner");
            }
            catch (Exception ex)
            {
                BurnLog.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// OnStopBurningProgress - executed when the burning process completed.
        /// </summary>
        private static void OnStopBurningProgress()
        {
            // Adds a blank line to the progress text and moves the bar to 90.
            BurnLog.DisplayMessage("", ref _ProgressForm, 90);

            // Cancel is checked before the error code, so a canceled burn reports only the cancel
            // message.
            bool fCanceled = _ProgressForm.DialogResult == DialogResult.Cancel;

            if (fCanceled)
            {
                BurnLog.DebugLog("Burning of the disc has been canceled by user.", true, ref _ProgressForm, true, false);
                _DataBurner.LockTray = false;
                GetCurrentDrive().Eject();
                return;
            }
            if (_DataBurner.LastErrorCode != STARBURN_RESULT_CODES.SBX_NOERROR)
            {
                // SBX_WRONG_STARTING_LB and SBX_CANNOT_WRITE_DISC_FINALIZED get their own
                // messages; any other code shows the library's LastError text.
                if (_DataBurner.LastErrorCode == STARBURN_RESULT_CODES.SBX_WRONG_STARTING_LB)
                {
                    BurnLog.DebugLog("The wrong starting LB address!" + Environment.NewLine +
                                     "This error means that you are trying to burn data on the same disc again or the new burning disc is not empty." +
                                     Environment.NewLine +
                                     "If you want to burn your file structure on more one disc you can do it on the empty discs only!" +
                                     Environment.NewLine +
                                     "Note also that you can not modify the disc file structure after the DataBurner has built the files tree for burning. " +
                                     "So you should create the new DataBurner instance and try to make the new disc file structure.", true, ref _ProgressForm, true, false);
                }
                else if (_DataBurner.LastErrorCode == STARBURN_RESULT_CODES.SBX_CANNOT_WRITE_DISC_FINALIZED)
                {
                    BurnLog.DebugLog("Burning operation can not be performed because disc is finalized!", true, ref _ProgressForm, true, false);
                }
                else
                {
                    BurnLog.DebugLog("Error has been occured during of the process!" +
                                     Environment.NewLine + _DataBurner.LastError, true, ref _ProgressForm, true, false);
                }

                _DataBurner.LockTray = false;
                GetCurrentDrive().Eject();

                return;
            }

            if (_DataBurner.LastErrorCode == STARBURN_RESULT_CODES.SBX_NOERROR)
            {
                // This overload's success branch sets the text and panels but not the bar, so the
                // DisplayMessage call below sets it to 100.
                BurnLog.DebugLog("Disc has been successfully burned.", true, 100, ref _ProgressForm, false, true);
            }
            else
            {
                BurnLog.DebugLog("Burning failed.", true, ref _ProgressForm, true, false);
            }

            _DataBurner.LockTray = false;
            BurnLog.DisplayMessage("", ref _ProgressForm, 100);

            GetCurrentDrive().Eject();
        }
    }
}
