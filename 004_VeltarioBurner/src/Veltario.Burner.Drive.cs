using System;
using RocketDivision.StarBurnX;

namespace Veltario.Burner
{
    public static partial class DiskBurn
    {
        /// <summary>
        /// Registers the index of the drive named burnerDrive in RecordableDevices; with no such
        /// drive it stays empty and BurnDisk reports it. Then creates the DataBurner, answering name
        /// collisions with OnNameCollision, and a fresh disc tree for AddFiles. On failure the error
        /// panel is shown first, since Burn's wait loop only ends on its OK.
        /// </summary>
        private static bool SetupDrive(string burnerDrive)
        {
            try
            {
                _DrivesBuff = _StarBurnX.Drives;
                RecordableDevices.Clear();
                for (int i = 0; i < _DrivesBuff.Count; i++)
                {
                    if (_DrivesBuff[i].Name == burnerDrive)
                    {
                        RecordableDevices.Add(i);
                        break;
                    }
                }

                _DataBurner = _StarBurnX.CreateDataBurner();
                _DataBurner.OnNameCollision += OnNameCollision;

                // A second burn in the same run starts from an empty disc layout.
                _CurSessionSize = 0;
                TreeDiscContent.Nodes.Clear();
                InitializeDiscContentTree();
            }
            catch (Exception ex)
            {
                BurnLog.DebugLog("Drive could not be set up due to the following error:" + Environment.NewLine + ex.Message, true, ref _ProgressForm, true, false);
                return false;
            }
            return true;
        }
    }
}
