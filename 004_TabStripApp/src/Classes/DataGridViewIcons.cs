/*
 * Loads five icon images into byte arrays once, at construction, and exposes them through
 * read-only properties. ChangeRowsIcon.DoIconImages picks one according to a row's CompanyStatus
 * and stores it in that row's CompanyStatusImage column.
 */
using System.Linq;

namespace TabStripApp.Classes
{
    public class DataGridViewIcons
    {
        /// <summary>
        /// The getters return these arrays themselves, not copies, so a caller that writes into one
        /// changes it for every later reader.
        /// </summary>
        private byte[] mBlank;

        private byte[] mEdit;

        private byte[] mSent;

        private byte[] mProof;

        private byte[] mReject;

        public byte[] Blank
        {
            get { return this.mBlank; }
        }
        public byte[] Edit
        {
            get { return this.mEdit; }
        }
        public byte[] Sent
        {
            get { return this.mSent; }
        }
        public byte[] Proof
        {
            get { return this.mProof; }
        }
        public byte[] Reject
        {
            get { return this.mReject; }
        }


        public DataGridViewIcons()
        {
            // Each icon comes from its own ResourceIconReader, named for its status, read into a
            // separate array, so the five arrays are distinct objects.
            this.mBlank = new ResourceIconReader("Blank.ico").ToArray();
            this.mEdit = new ResourceIconReader("Edit.ico").ToArray();
            this.mSent = new ResourceIconReader("Sent.ico").ToArray();
            this.mProof = new ResourceIconReader("Proof.ico").ToArray();
            this.mReject = new ResourceIconReader("Reject.ico").ToArray();
        }

    }
}
