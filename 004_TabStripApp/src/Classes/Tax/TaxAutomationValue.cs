namespace TabStripApp.Classes.Tax
{
    /// <summary>
    /// One automation value (previous and current number) of a subscriber for one tax, keyed by
    /// the participation number as text. Immutable after construction.
    /// </summary>
    internal class TaxAutomationValue
    {
        string _ParticipationNum;
        string _TaxDefinitionCode;
        string _Name;
        int _PreNum;
        int _NowNum;

        public string ParticipationNum { get => _ParticipationNum; }
        public string TaxDefinitionCode { get => _TaxDefinitionCode; }
        public string Name { get => _Name; }
        public int PreNum { get => _PreNum; }
        public int NowNum { get => _NowNum; }

        public TaxAutomationValue(string ParticipationNum, string TaxDefinitionCode, string Name, int PreNum, int NowNum)
        {
            this._ParticipationNum = ParticipationNum;
            this._TaxDefinitionCode = TaxDefinitionCode;
            this._Name = Name;
            this._PreNum = PreNum;
            this._NowNum = NowNum;
        }
    }
}
