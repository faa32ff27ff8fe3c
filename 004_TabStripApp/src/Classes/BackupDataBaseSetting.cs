/*
 * Holds one backup configuration as an immutable value: a default path, a backup-on-exit flag and
 * a backup period, all set once by the constructor.
 */
namespace TabStripApp.Classes
{
    class BackupDataBaseSetting
    {
        string _DefaultPath;

        public string DefaultPath
        {
            get { return _DefaultPath; }
   
        }
        bool _BackupOnExit;

        public bool BackupOnExit
        {
            get { return _BackupOnExit; }
  
        }
        /// <summary>
        /// This field is stored as int, though GetBackupSetting reads it with Convert.ToInt16.
        /// </summary>
        int _BackupPeriod;

        public int BackupPeriod
        {
            get { return _BackupPeriod; }
     
        }

        public BackupDataBaseSetting(string DefaultPath,bool BackupOnExit,int BackupPeriod)
        {
           
            _DefaultPath = DefaultPath;
            _BackupOnExit = BackupOnExit;
            _BackupPeriod = BackupPeriod;

        }


    }
}
