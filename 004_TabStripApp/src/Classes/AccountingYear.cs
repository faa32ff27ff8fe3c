using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Represents AccountingYear and its state fields.
    /// </summary>
    public class AccountingYear
    {
        /// <summary>
        /// Set only by the constructor, with no setters. A state change in the database shows up
        /// only in a freshly read instance.
        /// </summary>
        string _year, _description;
        bool _isActive, _isClosed;

        /// <summary>
        /// Year of accounting. Syntax: '97 or '92 or '13 or ...
        /// </summary>
        public string Year { get { return _year; } }

        /// <summary>
        /// Description about the year of accounting. Optional!
        /// </summary>
        public string Description { get { return _description; } }

        /// <summary>
        /// True, Whether the year of accounting is the active year, thus it is used when any tax 
        /// assigns to the customer under edit customer form.
        /// </summary>
        public bool IsActive { get { return _isActive; } }

        /// <summary>
        /// True, Whether the year of accounting is closed, thus it's taxes will not change any more.
        /// </summary>
        public bool IsClosed { get { return _isClosed; } }

        /// <summary>
        /// The values are stored as given. The year string is not checked against the documented
        /// format here.
        /// </summary>
        public AccountingYear(string year, string description, bool isActive, bool isClosed)
        {
            _year = year;
            _description = description;
            _isActive = isActive;
            _isClosed = isClosed;
        }
    }
}
