using System;

namespace TabStripApp
{
    /// <summary>
    /// Class OnlinePaidTax.
    /// </summary>
    public class OnlinePaidTax
    {
        /// <summary>
        /// Gets or sets the deposit id.
        /// </summary>
        /// <value>The deposit id.</value>
        public string VarizId { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public string Amount { get; set; }

        /// <summary>
        /// Gets or sets the number of the fish.
        /// </summary>
        /// <value>The number of the fish.</value>
        public string FishNumber { get; set; }

        /// <summary>
        /// Gets the pay date.
        /// </summary>
        /// <value>The pay date.</value>
        public string PayDate
        {
            // Read-only and derived on every read from PayDateTime, so set PayDateTime to change
            // the shown date. The result has no zero padding: year 1399, month 3, day 5 gives
            // "1399/3/5".
            get
            {
                // A missing payment time yields null rather than a date string.
                if (PayDateTime.HasValue)
                    return PersianDateTimeHelper.ToPersianSimpleDateString(PayDateTime.Value);
                else
                    return null;
            }
        }

        /// <summary>
        /// The stored payment time, which PayDate formats as a Persian date.
        /// </summary>
        public DateTime? PayDateTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the payer.
        /// </summary>
        /// <value>The name of the payer.</value>
        public string PayerName { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment { get; set; }
    }
}
