// Stand-in for RocketDivision.StarBurnX, a commercial disc-burning device library that can't be
// had here; it holds only the members that Veltario.Burner uses. Its one drive is a folder of this
// machine named by the environment variable STARBURNX_DRIVE: the folder is the disc, the drive's
// Name is that setting as written, and burning copies the added files into the folder.
// Licence: InitializeEx is the library's registration check. No key is held, so it always refuses
// (throws). The drive members do not consult the registration.
using System;
using System.Collections.Generic;
using System.IO;

namespace RocketDivision.StarBurnX
{
    public enum STARBURN_TRANSPORT
    {
        SBX_TRANSPORT_ASPI = 1
    }

    public enum STARBURN_DRIVE_STATE
    {
        SBX_DRIVE_NOT_READY = 0,
        SBX_DRIVE_READY = 1
    }

    public enum STARBURN_WRITE_MODE
    {
        SBX_WM_DAO = 0
    }

    public enum STARBURN_NAME_COLLISION_SOLUTION
    {
        SBX_NCS_OVERWRITE = 1
    }

    public enum STARBURN_RESULT_CODES
    {
        SBX_NOERROR = 0,
        SBX_WRITE_FAILED = 1,
        SBX_WRONG_STARTING_LB = 2,
        SBX_CANNOT_WRITE_DISC_FINALIZED = 3
    }

    /// <summary>
    /// Asked when a file's name is already taken on the disc.
    /// </summary>
    public delegate STARBURN_NAME_COLLISION_SOLUTION NameCollisionEventHandler(string existingFilePath,
                                                                             string addingFilePath,
                                                                             ref string addingFileName);

    public interface StarBurnX
    {
        bool CheckSPTDDriver(ref byte transport, ref byte target);
        void InitializeEx(string licenseKey, STARBURN_TRANSPORT transport);
        Drives Drives { get; }
        DataBurner CreateDataBurner();
    }

    public class StarBurnXClass : StarBurnX
    {
        /// <summary>
        /// No SPTD driver is found on this machine.
        /// </summary>
        public bool CheckSPTDDriver(ref byte transport, ref byte target)
        {
            return false;
        }

        /// <summary>
        /// The registration check: no key is held, so it always refuses.
        /// </summary>
        public void InitializeEx(string licenseKey, STARBURN_TRANSPORT transport)
        {
            throw new UnauthorizedAccessException("StarBurnX is not registered.");
        }

        public Drives Drives
        {
            get { return new Drives(Environment.GetEnvironmentVariable("STARBURNX_DRIVE")); }
        }

        public DataBurner CreateDataBurner()
        {
            return new DataBurner();
        }
    }

    public class Drives
    {
        private readonly List<Drive> _Drives = new List<Drive>();

        internal Drives(string folder)
        {
            if (!string.IsNullOrEmpty(folder))
                _Drives.Add(new Drive(folder));
        }

        public int Count
        {
            get { return _Drives.Count; }
        }

        public Drive this[int index]
        {
            get { return _Drives[index]; }
        }
    }

    public class Drive
    {
        internal Drive(string folder)
        {
            Name = folder;
            DriveInfo = new DriveInfo();
            DiscInfo = new DiscInfo(folder);
        }

        public string Name { get; private set; }
        public DriveInfo DriveInfo { get; private set; }
        public DiscInfo DiscInfo { get; private set; }

        /// <summary>
        /// Ready while the folder exists.
        /// </summary>
        public STARBURN_DRIVE_STATE State
        {
            get { return Directory.Exists(Name) ? STARBURN_DRIVE_STATE.SBX_DRIVE_READY : STARBURN_DRIVE_STATE.SBX_DRIVE_NOT_READY; }
        }

        /// <summary>
        /// A folder has no tray, so there is nothing to eject.
        /// </summary>
        public void Eject()
        {
        }
    }

    public class DriveInfo
    {
        private readonly DriveSpeeds _Speeds = new DriveSpeeds();

        /// <summary>
        /// A folder has no speeds to read; it offers the one speed of DriveSpeeds.
        /// </summary>
        public void Refresh()
        {
        }

        public DriveSpeeds SupportedWriteSpeeds
        {
            get { return _Speeds; }
        }
    }

    public class DriveSpeeds
    {
        private readonly DriveSpeed[] _Speeds = { new DriveSpeed(1) };

        public int Count
        {
            get { return _Speeds.Length; }
        }

        public DriveSpeed this[int index]
        {
            get { return _Speeds[index]; }
        }
    }

    public class DriveSpeed
    {
        internal DriveSpeed(int speed)
        {
            Speed = speed;
        }

        public int Speed { get; private set; }
    }

    /// <summary>
    /// Sizes are counted in 2048-byte blocks: UsedSize from the files already in the folder,
    /// TotalSize adds the free space of the folder's file system.
    /// </summary>
    public class DiscInfo
    {
        private const long _BlockSize = 2048;
        private readonly string _Folder;

        internal DiscInfo(string folder)
        {
            _Folder = folder;
        }

        public long TotalSize { get; private set; }
        public long UsedSize { get; private set; }

        public void Refresh()
        {
            long used = 0;
            foreach (string file in Directory.GetFiles(_Folder, "*", SearchOption.AllDirectories))
            {
                used += (new FileInfo(file).Length + _BlockSize - 1) / _BlockSize;
            }
            UsedSize = used;
            TotalSize = used + new System.IO.DriveInfo(Path.GetFullPath(_Folder)).AvailableFreeSpace / _BlockSize;
        }
    }

    public interface IDataFile
    {
        string Name { get; }
        string Path { get; }
        /// <summary>
        /// In bytes.
        /// </summary>
        long Size { get; }
    }

    public interface IDataFolder
    {
        IDataFile AddFile(string path);
    }

    public class DataFile : IDataFile
    {
        internal DataFile(string path)
        {
            var info = new FileInfo(path);
            Name = info.Name;
            Path = info.FullName;
            Size = info.Length;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
        public long Size { get; private set; }
    }

    public class DataBurner : IDataFolder
    {
        private readonly List<DataFile> _Files = new List<DataFile>();
        private volatile bool _Canceled;

        public event NameCollisionEventHandler OnNameCollision;

        public bool NextSessionAllowed { get; set; }
        public Drive Drive { get; set; }
        public int WriteSpeed { get; set; }
        public STARBURN_WRITE_MODE Mode { get; set; }
        public bool LockTray { get; set; }
        public STARBURN_RESULT_CODES LastErrorCode { get; private set; }
        public string LastError { get; private set; }

        /// <summary>
        /// Adds a file to the disc's root; a file that does not exist is not added (null).
        /// </summary>
        public IDataFile AddFile(string path)
        {
            if (!File.Exists(path))
                return null;
            var file = new DataFile(path);
            _Files.Add(file);
            return file;
        }

        /// <summary>
        /// Stops a running burn before its next file.
        /// </summary>
        public void Cancel()
        {
            _Canceled = true;
        }

        /// <summary>
        /// Copies the added files into the drive's folder. A name already taken there is put to
        /// OnNameCollision: overwrite replaces the file, anything else skips it. The first copy
        /// that fails stops the burn with SBX_WRITE_FAILED and its message in LastError; Cancel
        /// stops it before the next file.
        /// </summary>
        public void Burn(bool testWrite, string volumeName, string publisher, string applicationName)
        {
            LastErrorCode = STARBURN_RESULT_CODES.SBX_NOERROR;
            LastError = string.Empty;
            foreach (DataFile file in _Files)
            {
                if (_Canceled)
                    return;
                string name = file.Name;
                string target = System.IO.Path.Combine(Drive.Name, name);
                try
                {
                    if (File.Exists(target))
                    {
                        if (OnNameCollision == null ||
                            OnNameCollision(target, file.Path, ref name) != STARBURN_NAME_COLLISION_SOLUTION.SBX_NCS_OVERWRITE)
                            continue;
                        target = System.IO.Path.Combine(Drive.Name, name);
                    }
                    File.Copy(file.Path, target, true);
                }
                catch (Exception ex)
                {
                    LastErrorCode = STARBURN_RESULT_CODES.SBX_WRITE_FAILED;
                    LastError = ex.Message;
                    return;
                }
            }
        }
    }
}
