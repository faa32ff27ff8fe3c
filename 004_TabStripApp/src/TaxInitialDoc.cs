namespace TabStripApp
{
    /// <summary>
    /// One yearly opening (or closing) tax balance of a subscriber for one tax type. Read-only;
    /// TaxInitialDocManagment builds it from the rows it reads and sends its values.
    /// </summary>
    class TaxInitialDoc
    {
        private string _Year;
        private int _ParticipationNum;
        private string _TaxDefinitionCode;
        private long _Bedehkar;
        private long _Bestankar;

        public string Year { get { return _Year; } }
        public int ParticipationNum { get { return _ParticipationNum; } }
        public string TaxDefinitionCode { get { return _TaxDefinitionCode; } }
        public long Bedehkar { get { return _Bedehkar; } }
        public long Bestankar { get { return _Bestankar; } }

        public TaxInitialDoc(string Year, int ParticipationNum, string TaxDefinitionCode, long Bedehkar, long Bestankar)
        {
            _Year = Year;
            _ParticipationNum = ParticipationNum;
            _TaxDefinitionCode = TaxDefinitionCode;
            _Bedehkar = Bedehkar;
            _Bestankar = Bestankar;
        }
    }
}
