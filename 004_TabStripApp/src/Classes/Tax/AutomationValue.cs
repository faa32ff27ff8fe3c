namespace TabStripApp.Classes.Tax
{
    /// <summary>
    /// One automation value (previous and current number) of a subscriber for one tax, keyed by
    /// the integer participation number. Immutable after construction.
    /// </summary>
    internal class AutomationValue
    {
        int _ParticipationNum;
        string _TaxDefinitionCode;
        string _Name;
        int _PreNum;
        int _NowNum;

        public int ParticipationNum { get => _ParticipationNum; }
        public string TaxDefinitionCode { get => _TaxDefinitionCode; }
        public string Name { get => _Name; }
        public int PreNum { get => _PreNum; }
        public int NowNum { get => _NowNum; }

        public AutomationValue(int ParticipationNum, string TaxDefinitionCode, string Name, int PreNum, int NowNum)
        {
            this._ParticipationNum = ParticipationNum;
            this._TaxDefinitionCode = TaxDefinitionCode;
            this._Name = Name;
            this._PreNum = PreNum;
            this._NowNum = NowNum;
        }
    }
}
