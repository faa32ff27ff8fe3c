/// <summary>
/// Holds one tax bill's details as settable properties. Every property is a string, including
/// amount, count, date and identifier fields, so any parsing or formatting is left to the code that
/// fills or reads it.
/// </summary>
public class TaxInfo
{
    public string CustomerName { get; set; }
    public string CustomerFamily { get; set; }
    public string TaxAmount { get; set; }
    public string AccountId { get; set; }
    public string PayUrl { get; set; }
    public string TaxTitle { get; set; }
    public string ExpirationDate { get; set; }
    public string Gender { get; set; }
    public string VillageName { get; set; }
    public string VarizId { get; set; }
    public string AccountNumber { get; set; }
    public string BankName { get; set; }
    public string TaxBill_ID { get; set; }
    public string Bedehcount { get; set; }
    public string Karkerd { get; set; }
}
