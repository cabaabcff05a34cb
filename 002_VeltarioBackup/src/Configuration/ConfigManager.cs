using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Veltario.Backup.Configuration
{
    /// <summary>
    /// Holds one shared BackupSettings instance, loaded from Settings.xml next to the executing
    /// assembly the first time Settings is read.
    /// </summary>
    class ConfigManager
    {
        public enum BackupDestinationType
        {
            FileTransfer = 0,
            Burn = 1
        }

        public enum NamePatternType
        {
            NoDate = 0,
            IncludeDate = 1
        }

        #region Private Data Members

        private const string _SettingsFile = "Settings.xml";
        private static BackupSettings _Settings;
        internal static readonly string ConfigFile;

        #endregion

        #region Internal Static Properties

        /// <summary>
        /// Each access calls ReadConfigFile, but once a read succeeds the file is not read again.
        /// Later changes on disk are not picked up.
        /// </summary>
        internal static BackupSettings Settings
        {
            get
            {
                ReadConfigFile();
                return _Settings;
            }
        }

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Returns false without writing when Settings has never been read. The file is
        /// overwritten, not appended, and write errors are rethrown with only the inner message.
        /// </summary>
        internal static bool SaveToFile()
        {
            // if we have not read the config file there is nothing to write
            if (_Settings == null)
            {
                return false;
            }

            using (StreamWriter sw = new StreamWriter(ConfigFile, false))
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(sw);
                try
                {
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlTextWriter.Indentation = 2;
                    _Settings.WriteXml(xmlTextWriter);
                    xmlTextWriter.Flush();
                }
                catch (Exception e)
                {
                    throw new Exception
                        ("Error saving changes to Settings.xml config file : " + e.Message);
                }
                finally
                {
                    xmlTextWriter.Close();
                }
            }

            return true;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// A missing file leaves default BackupSettings in memory, and nothing is written to disk.
        /// The XmlResolver is set to null, so external entities and DTDs are not fetched while
        /// parsing.
        /// </summary>
        private static void ReadConfigFile()
        {
            // If the backup settings has been created we know the file has been loaded
            if (_Settings == null)
            {
                _Settings = new BackupSettings();

                if (File.Exists(ConfigFile))
                {
                    using (StreamReader sr = new StreamReader(ConfigFile))
                    {
                        XmlTextReader xmlTextReader = new XmlTextReader(sr);

                        try
                        {
                            xmlTextReader.XmlResolver = null;
                            xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
                            xmlTextReader.MoveToContent();
                            _Settings.ReadXml(xmlTextReader);
                        }
                        catch
                        {
                            // Nothing half read is kept, so the next access reads the file again
                            // and SaveToFile cannot overwrite it with defaults.
                            _Settings = null;
                            throw;
                        }
                        finally
                        {
                            xmlTextReader.Close();
                        }
                    }
                }
            }
        }

        #endregion

        #region Constructor

        static ConfigManager()
        {
            // GetDirectoryName can return null. In that case ConfigFile stays null and file access
            // fails later.
            ConfigFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (ConfigFile != null)
            {
                ConfigFile = Path.Combine(ConfigFile, _SettingsFile);
            }
        }

        #endregion
    }
}
