using System.Runtime.InteropServices;
using System.Text;

namespace VeltaRio.Common
{
    /// <summary>
    /// Reads and writes one INI file through the Windows profile API of kernel32. IniFile names
    /// the file first; a missing key reads as an empty string.
    /// </summary>
    public class INIAccess
    {
        private string _Path;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern bool WritePrivateProfileString(string section, string key, string value, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string Default,
                                                          StringBuilder retVal, int size, string filePath);

        public void IniFile(string iniPath)
        {
            _Path = iniPath;
        }

        public void IniWriteValue(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, _Path);
        }

        public string IniReadValue(string section, string key)
        {
            var retVal = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", retVal, 255, _Path);
            return retVal.ToString();
        }
    }
}
