/*
 * Holds the backup configuration and converts it to and from a SetupInfo XML element. The
 * configuration covers the destination drive and type, archive naming, purge days, the unattended
 * schedule, a password, and the list of directories with their backup flag. ReadXml walks the
 * children of each SetupInfo element by local name, overwrites only the fields it finds, and
 * appends each Directory element through AddDirectory. WriteXml emits the same element names in a
 * fixed order and indexes directories by position, relying on their keys running 0, 1, 2 in
 * insertion order. ReadXml does not clear the list, so reloading into the same instance without
 * ClearZALDETIADirectories first lists every directory twice.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;
using System.Collections.Generic;
namespace Veltario.Backup.Configuration
{
    internal class BackupSettings
    {
        // Xml identifiers
        private const string _XmlSetupinfo = "SetupInfo";
        /// <summary>
        /// Container element whose children are named by the two constants below.
        /// </summary>
        private const string _XmlUnattended = "Unattend";
        private const string _XmlUnattendedEnabled = "UnattendedEnabled";
        private const string _XmlBackupTime = "BackupTime";

        private const string _XmlMediadrive = "MediaDrive";
        private const string _XmlMediatype = "MediaType";
        private const string _XmlNamePattern = "NamePattern";
        private const string _XmlPurgeDays = "PurgeDays";

        private const string _XmlDirectory = "Directory";
        /// <summary>
        /// WriteXml writes this as a 1-based position; ReadXml ignores it.
        /// </summary>
        private const string _XmlDirectoryid = "Id";
        private const string _XmlDirectorypath = "Path";
        private const string _XmlCreateBackup = "CreateBackup";

        private const string _XmlPassword = "Password";


        // Member variables
        private string _MediaDrive;
        private string _Password;

        /// <summary>
        /// Keeps the enum's default value unless ReadXml finds recognised MediaType text or the
        /// setter is used.
        /// </summary>
        private ConfigManager.BackupDestinationType _MediaType;
        private ConfigManager.NamePatternType _NamePattern;

        private string _BackupTime = string.Empty;
        private bool _UnattendedEnabled;
        /// <summary>
        /// Also the fallback used when PurgeDays in the XML is not an integer.
        /// </summary>
        private int _PurgeDays = 90;

        /// <summary>
        /// Keyed by insertion position so WriteXml can index it from 0 to Count - 1.
        /// </summary>
        private Dictionary<int, ZALDETIADirectories> _ZALDETIADirectoryList = new Dictionary<int, ZALDETIADirectories>();

        #region Properties

        internal string MediaDrive
        {
            get { return _MediaDrive; }
            // A null value is stored as an empty string; ReadXml assigns _MediaDrive directly and
            // bypasses this.
            set { _MediaDrive = value ?? string.Empty; }
        }

        internal string Password
        {
            get { return _Password; }
            set { _Password = value ?? string.Empty; }
        }

        internal ConfigManager.NamePatternType NamePattern
        {
            get { return _NamePattern; }
            set { _NamePattern = value; }
        }

        internal ConfigManager.BackupDestinationType MediaType
        {
            get { return _MediaType; }
            set { _MediaType = value; }
        }

        internal string BackupTime
        {
            get { return _BackupTime; }
            set { _BackupTime = value ?? string.Empty; }
        }

        internal bool UnattendedEnabled
        {
            get { return _UnattendedEnabled;  }
            set { _UnattendedEnabled = value; }
        }

        internal int PurgeDays
        {
            get { return _PurgeDays; }
            set { _PurgeDays = value; }
        }



        /// <summary>
        /// Returns a new array on each call, so replacing its slots leaves the settings unchanged.
        /// The ZALDETIADirectories objects themselves are shared, so edits to them are kept.
        /// </summary>
        internal ZALDETIADirectories[] ZALDETIADirectoryList
        {
            get
            {
                if (_ZALDETIADirectoryList == null)
                    return null;

                ZALDETIADirectories[] ret = new ZALDETIADirectories[_ZALDETIADirectoryList.Count];
                _ZALDETIADirectoryList.Values.CopyTo(ret, 0);
                return ret;
            }
        }

        #endregion Properties

        /// <summary>
        /// Paths are not checked for duplicates; adding the same path twice yields two entries.
        /// </summary>
        internal void AddDirectory(string path, bool backup)
        {
            if (_ZALDETIADirectoryList == null)
                _ZALDETIADirectoryList = new Dictionary<int, ZALDETIADirectories>();
            ZALDETIADirectories dir = new ZALDETIADirectories() { AdPath = path, CreateBackup = backup };
            // Using Count as the key keeps keys contiguous; ClearZALDETIADirectories restarts them at
            // zero.
            _ZALDETIADirectoryList.Add(_ZALDETIADirectoryList.Count, dir);
        }

          internal XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The whole reader is loaded into an XmlDocument, and SetupInfo elements are found at any
        /// depth; child elements with unknown names are skipped.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);

            //
            // Check if setupinfo exists
            //
            XmlNodeList xnList = doc.GetElementsByTagName(_XmlSetupinfo);

            // Make sure the setup info is in the doc
            if (xnList.Count > 0)
            {
                foreach (XmlNode xn in xnList)
                {
                    foreach (XmlNode xnNode in xn)
                    {
                        switch (xnNode.LocalName)
                        {
                            case _XmlMediadrive:
                                _MediaDrive = xnNode.InnerText;
                                break;
                            case _XmlMediatype:
                                // Unrecognised text leaves the previous value. The case-sensitive
                                // match accepts exactly the enum names that WriteXml produces
                                // through ToString.
                                switch (xnNode.InnerText)
                                {
                                    case "FileTransfer":
                                        _MediaType = ConfigManager.BackupDestinationType.FileTransfer;
                                        break;
                                    case "Burn":
                                        _MediaType = ConfigManager.BackupDestinationType.Burn;
                                        break;
                                }
                                break;
                            case _XmlNamePattern:
                                switch (xnNode.InnerText)
                                {
                                    case "NoDate":
                                        _NamePattern = ConfigManager.NamePatternType.NoDate;
                                        break;
                                    case "IncludeDate":
                                        _NamePattern = ConfigManager.NamePatternType.IncludeDate;
                                        break;
                                }
                                break;
                            case _XmlPurgeDays:
                                // TryParse sets the out value to 0 on failure, hence the reset;
                                // e.g. "abc" gives 90, while "-5" is kept as -5.
                                if (!int.TryParse(xnNode.InnerText, out _PurgeDays))
                                    _PurgeDays = 90;
                                break;
                            case _XmlDirectory:
                                string path = string.Empty;
                                // A directory is backed up unless CreateBackup is exactly False,
                                // so "false" or a missing element keeps it enabled. A missing Path
                                // adds an entry with an empty path.
                                bool use = true;
                                foreach (XmlNode xn1 in xnNode)
                                {
                                    switch (xn1.LocalName)
                                    {
                                        case _XmlDirectorypath:
                                            path = xn1.InnerText;
                                            break;
                                        case _XmlCreateBackup:
                                            if (xn1.InnerText == "False")
                                                use = false;
                                            break;
                                    }
                                }
                                AddDirectory(path, use);
                                break;
                            case _XmlUnattended:
                                foreach (XmlNode xn1 in xnNode)
                                {
                                    switch (xn1.LocalName)
                                    {
                                        case _XmlBackupTime:
                                            _BackupTime = xn1.InnerText;
                                            break;
                                        case _XmlUnattendedEnabled:
                                            // Only the exact text True, as written by
                                            // bool.ToString, enables unattended mode.
                                            _UnattendedEnabled = (xn1.InnerText == "True");
                                            break;
                                    }
                                }
                                break;
                            case _XmlPassword:
                                _Password = xnNode.InnerText;
                                break;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Writes every directory in key order with a 1-based Id. The indexer lookup assumes keys
        /// run from 0 to Count - 1, which AddDirectory and ClearZALDETIADirectories maintain.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(_XmlSetupinfo);

            //Settings
            writer.WriteElementString(_XmlMediadrive, _MediaDrive);
            writer.WriteElementString(_XmlMediatype, _MediaType.ToString());
            writer.WriteElementString(_XmlNamePattern, _NamePattern.ToString());
            writer.WriteElementString(_XmlPurgeDays, _PurgeDays.ToString());
            writer.WriteElementString(_XmlPassword, "PASSWORD_PLACEHOLDER");

            //UnAttended
            writer.WriteStartElement(_XmlUnattended);
            writer.WriteElementString(_XmlBackupTime, _BackupTime);
            writer.WriteElementString(_XmlUnattendedEnabled, _UnattendedEnabled.ToString());
            writer.WriteEndElement(); //Unattended

            //AIS Directories
            for (int i = 0; i < _ZALDETIADirectoryList.Count; i++)
            {
                writer.WriteStartElement(_XmlDirectory);
                writer.WriteElementString(_XmlDirectoryid, (i + 1).ToString());
                writer.WriteElementString(_XmlDirectorypath, _ZALDETIADirectoryList[i].AdPath);
                writer.WriteElementString(_XmlCreateBackup, _ZALDETIADirectoryList[i].CreateBackup.ToString());
                writer.WriteEndElement(); //Directory
            }

            writer.WriteEndElement(); //SetupInfo
        }

        internal BackupSettings()
        {
            _ZALDETIADirectoryList.Clear();
        }

        /// <summary>
        /// Call this before ReadXml on an existing instance to avoid duplicate directory entries.
        /// </summary>
        internal void ClearZALDETIADirectories()
        {
            _ZALDETIADirectoryList.Clear();
        }







        /// <summary>
        /// One configured directory and whether it takes part in backups; a new entry defaults to
        /// an empty path with backup enabled.
        /// </summary>
        internal class ZALDETIADirectories
        {
            private string _AdPath = string.Empty;
            private bool _CreateBackup = true;

            internal string AdPath
            {
                get { return _AdPath; }
                set { _AdPath = value ?? string.Empty; }
            }

            internal bool CreateBackup
            {
                get { return _CreateBackup; }
                set { _CreateBackup = value; }
            }
        } // End Class ZALDETIADirectories
    } // End class BackupSettings
}
