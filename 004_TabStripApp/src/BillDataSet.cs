using System.Data;

namespace TabStripApp
{
    /// <summary>
    /// Data set of the bill print lists (GetBillESSForPrint, GetAllPeriodBillsESS) and of the
    /// meter readings (GetTaxAutomationValuesESS); Fill adds each table by name.
    /// </summary>
    public class BillDataSet : DataSet
    {
    }
}
