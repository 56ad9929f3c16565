/*
 * Loads the patient's payment summary once and exposes the totals and the monthly reconciliation
 * rows for binding. The constructor starts the fetch. On success the fields are filled and every
 * derived property is announced, because the filtered lists and flags are recomputed on each read
 * from _reconciliations and the current date. Rows from the current month onward form the
 * schedule, and earlier rows with a positive balance form the delayed list.
 */
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyraNia.ViewModels.Account
{
    public class PaymentViewModel : AccountBaseViewModel
    {
        public Command ReconciliationItemTappedCommand;
        private decimal _treatmentPrice;
        private decimal _totalPayment;
        private decimal _treatmentPaymentBalance;
        private List<ReconciliationModel> _reconciliations;

        public PaymentViewModel()
        {
            TrackEvent("Profile", "PaymentSummary", "Ödeme detayı sayfası açıldı");
            _reconciliations = new List<ReconciliationModel>();
            InitDataFromServer();
        }

        private async void InitDataFromServer()
        {
            IsBusy = true;
            var param = new { PatientID = App.User.PatientID };
            ResponseModel response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetPaymentSummary", param, true);
            if (response.Result)
            {
                var summary = JsonConvert.DeserializeObject<PaymentSummaryModel>(response.Data.ToString());
                // The displayed price is net of the discount. For example, 10000 minus 1500 gives
                // 8500.
                _treatmentPrice = summary.TreatmentPrice - summary.TreatmentDiscount;
                _totalPayment = summary.TotalPayment;
                _treatmentPaymentBalance = summary.TreatmentPaymentBalance;
                _reconciliations = summary.Reconciliation;
                OnPropertyChanged(nameof(TreatmentPrice));
                OnPropertyChanged(nameof(TotalPayment));
                OnPropertyChanged(nameof(TreatmentPaymentBalance));
                OnPropertyChanged(nameof(Reconciliations));
                OnPropertyChanged(nameof(DelayedReconciliations));
                OnPropertyChanged(nameof(DelayedReconciliationPrice));
                OnPropertyChanged(nameof(ShowReconciliationDetail));
                OnPropertyChanged(nameof(ShowDelayedReconciliationDetail));

            }
            IsBusy = false;
        }

        #region Properties

        public decimal TreatmentPrice => _treatmentPrice;

        public decimal TotalPayment => _totalPayment;

        public decimal TreatmentPaymentBalance => _treatmentPaymentBalance;

        public List<ReconciliationModel> Reconciliations
        {
            get
            {
                DateTime currentDate = DateTime.Now;
                // Keeps rows from the current month onward. With the current month at 5, it keeps
                // this year's rows for month 5 and later plus every row from later years.
                return _reconciliations.Where(w => w.Year > currentDate.Year || (w.Year == currentDate.Year && w.Month >= currentDate.Month)).ToList();
            }
           
         }

        public List<ReconciliationModel> DelayedReconciliations 
        { 
            get
            {
                DateTime currentDate = DateTime.Now;
                // Only past months with a Balance above zero are kept. Fully paid past rows
                // therefore appear in neither this list nor Reconciliations.
                return _reconciliations.Where(w => w.Balance > 0 && (w.Year < currentDate.Year || (w.Year == currentDate.Year && w.Month < currentDate.Month))).ToList();
            }
        }

        public string DelayedReconciliationPrice => $"GECİKEN BAKİYE: {DelayedReconciliations.Select(s => s.Balance).Sum()}";
        /// <summary>
        /// True when the delayed balances add up to more than zero; for example, rows of 200 and
        /// 300 give 500. The price text above uses the same sum.
        /// </summary>
        public bool ShowDelayedReconciliationDetail => DelayedReconciliations.Select(s => s.Balance).Sum() > 0;
        public bool ShowReconciliationDetail => _reconciliations.Count > 0;



        #endregion
    }
}
