/*
 * One period's balance, keyed by year and month, with a period label.
 */
namespace CyraNia.Models
{
    public class ReconciliationModel
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public decimal Balance { get; set; }
        public string PaymentPeriod { get; set; }
    }
}
