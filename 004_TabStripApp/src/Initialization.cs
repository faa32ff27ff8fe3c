namespace TabStripApp
{
    /// <summary>
    /// The program's licence state. The licence cannot be had here, so the program starts
    /// unlicensed: expired, with no households allowed.
    /// </summary>
    public static class Initialization
    {
        /// <summary>Set when the database was created or upgraded at this start.</summary>
        public static bool UpdateToTinyBasicVersion;

        public static bool IsExpierd = true;

        /// <summary>How many households the licence allows.</summary>
        public static int FamilyCounter = 0;
    }
}
