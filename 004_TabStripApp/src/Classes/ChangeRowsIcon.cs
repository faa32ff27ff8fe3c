using System.Data;

namespace TabStripApp.Classes
{
    public static class ChangeRowsIcon
    {
        /// <summary>
        /// Writes one icon's bytes into the row's "CompanyStatusImage" column. The row's table must
        /// have that column, or the indexer throws.
        /// </summary>
        public static void DoIconImages(DataRow CurrentRow, DataGridViewIcons MyIcons)
        {

            switch (0)
            {
                case 1:
                    CurrentRow["CompanyStatusImage"] = MyIcons.Proof;
                    break;
                case 2:
                    CurrentRow["CompanyStatusImage"] = MyIcons.Edit;
                    break;
                case 3:
                    CurrentRow["CompanyStatusImage"] = MyIcons.Reject;
                    break;
                case 4:
                    CurrentRow["CompanyStatusImage"] = MyIcons.Sent;
                    break;
                default:
                    CurrentRow["CompanyStatusImage"] = MyIcons.Blank;
                    break;
            }
        }
    }
}
