using System.Data;

namespace TabStripApp
{
    /// <summary>
    /// Data set the grid lists of subscribers, bills, payments and extra bill items are filled
    /// into; each Fill adds a table named after the procedure that filled it.
    /// </summary>
    public class DataSet1 : DataSet
    {
    }
}
