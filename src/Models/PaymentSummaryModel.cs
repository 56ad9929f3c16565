/*
 * Payment overview: treatment price, discount, total paid, remaining balance and a per-period
 * reconciliation list, which starts null.
 */
using System.Collections.Generic;

namespace CyraNia.Models
{
    public class PaymentSummaryModel
    {
        public decimal TreatmentPrice { get; set; }
        public decimal TreatmentDiscount { get; set; }
        public decimal TotalPayment { get; set; }
        public decimal TreatmentPaymentBalance { get; set; }
        public List<ReconciliationModel> Reconciliation { get; set; }
    }
}
