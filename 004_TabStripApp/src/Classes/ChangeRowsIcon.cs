using System;
using System.Data;

namespace TabStripApp.Classes
{
    public static class ChangeRowsIcon
    {
        /// <summary>
        /// Writes the icon of the row's "CompanyStatus" (1 proof, 2 edit, 3 reject, 4 sent, any other
        /// blank) into its "CompanyStatusImage" column. The row's table must have both columns, or
        /// the indexer throws.
        /// </summary>
        public static void DoIconImages(DataRow CurrentRow, DataGridViewIcons MyIcons)
        {

            switch (Convert.ToInt32(CurrentRow["CompanyStatus"]))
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
