/*
 * Reads string values from an INI file through the Win32 GetPrivateProfileString call, using the
 * executing assembly's name as both the default file name and the default section.
 */
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TallaZa
{
    public class IniFile
    {
        private readonly string _Path;
        private readonly string _Exe = Assembly.GetExecutingAssembly().GetName().Name;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        static extern int GetPrivateProfileString(
            string section,
            string key,
            string Default,
            StringBuilder retVal,
            int size,
            string filePath);

        public IniFile(string iniPath = null)
        {
            // A relative name resolves against the current working directory, e.g. an assembly
            // named App reads App.ini there.
            _Path = new FileInfo(iniPath ?? _Exe + ".ini").FullName;
        }

        public string Read(string key, string section = null)
        {
            var retVal = new StringBuilder(255);
            // A missing key yields an empty string, and values past 254 characters are cut, since
            // the 255 buffer includes the terminator.
            GetPrivateProfileString(section ?? _Exe, key, "", retVal, 255, _Path);
            return retVal.ToString();
        }
    }
}
