using System;
using System.Linq;
using System.Text;
using VeltaRio.Common;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Schema;
using Veltario.Backup.Configuration;

namespace Veltario.Backup.Backup
{
    /// <summary>
    /// Used to create a full backup any time
    /// </summary>
    class WeeklyBackup : DataBackup
    {
        // Used to determine which files in the AIS folder to use
        const string _FilterDatInclude = "*.dat|*.idx|*.tem|*.udt|*.adt|*.ini|*.xls|*.mdb|*.log|*.txt|*.pdf|errorhist.|*.xml|*.fid|*.zip";
        /// <summary>
        /// Patterns are joined by "|" and both lists are upper-cased before use, so matching is
        /// meant to be case-insensitive.
        /// </summary>
        const string _FilterDatExclude = "APPM.*|databackup.log";

        // Contains the file name for the backup
        internal string BackupFileName = string.Empty;



        public void Execute(ref DealerInfo value, ref FrmBackupProgress progressForm)
        {
            // The account number starts the zip name, e.g. ACNO "1234" gives "1234_bu.zip", or
            // "1234_20240307_bu.zip" with the date.
            StringBuilder BackupName = new StringBuilder(value.ACNO);

            // Check if the zip should include the date
            if (ConfigManager.Settings.NamePattern == ConfigManager.NamePatternType.IncludeDate)
            {
                BackupName.Append("_");
                BackupName.Append(DateTime.Now.Year.ToString());
                // Month and day are padded to two digits, so the date part always has eight digits
                // and names sort by date.
                BackupName.Append(DateTime.Now.Month.ToString().PadLeft(2, '0'));
                BackupName.Append(DateTime.Now.Day.ToString().PadLeft(2, '0'));
            }

            BackupName.Append("_bu.zip");

            // Holds the full path under the "backup" folder beside the running assembly;
            // ProcessBackup checks this path to decide whether a zip was made.
            BackupFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                    "\\backup\\" + BackupName.ToString();
            // Set before the base Execute call so that it takes effect during that run.
            Deletezipatstart = true;
            this.Execute(ref value, _FilterDatInclude.ToUpper(), _FilterDatExclude.ToUpper(), BackupName.ToString(), ref progressForm);
        }


    }
}
