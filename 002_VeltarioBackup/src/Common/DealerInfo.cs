using System;

namespace VeltaRio.Common
{
    /// <summary>
    /// A dealer (AIS) directory: a folder holding udinet.ini with ACNO=account under [DEALER].
    /// Until Load succeeds, ACNO is empty and DATAPATH and ADPATH are null.
    /// </summary>
    public class DealerInfo
    {
        public string ACNO = string.Empty;
        public string DATAPATH;
        public string ADPATH;

        /// <summary>
        /// Throws when udinet.ini in path has no ACNO, leaving the values as they were; otherwise
        /// both paths are the folder itself.
        /// </summary>
        public void Load(string path)
        {
            INIAccess ini = new INIAccess();
            ini.IniFile(path + "\\udinet.ini");
            string acno = ini.IniReadValue("DEALER", "ACNO");
            if (acno == string.Empty)
            {
                throw new Exception(path + " does not contain a valid AIS directory.");
            }
            ACNO = acno;
            DATAPATH = path;
            ADPATH = path;
        }
    }
}
