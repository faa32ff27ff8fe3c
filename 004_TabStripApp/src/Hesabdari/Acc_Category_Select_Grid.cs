namespace TabStripApp.Hesabdari
{
    /// <summary>
    /// The category picker that Acc_Cat opens: the chart form in its picker role.
    /// </summary>
    public class Acc_Category_Select_Grid : Acc_Category_Grid
    {
        public Acc_Category_Select_Grid(int mode, bool flag) : base(mode, flag)
        {
        }
    }
}
