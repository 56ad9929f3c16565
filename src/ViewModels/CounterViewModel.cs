/*
 * Runs a countdown shown as mm:ss, starting from two minutes, with commands to start, pause, reset
 * and set the minutes. Starting schedules a one-second Xamarin.Forms timer whose ticks decrement
 * the value on the main thread. Stopping only clears the enabled flag, so that timer ends on its
 * next tick. IsBusy and IsNotBusy are written as a pair, and only a reset returns them to the idle
 * values.
 */
using MvvmHelpers.Commands;
using System;

namespace CyraNia.ViewModels
{
    public class CounterViewModel : AppBaseViewModel
    {
        private int timerSec = 0;
        int timerMin = 2;
        private bool timerIsEnabled = false;
        // Each start gets a new number; a timer whose number is no longer the current one stops,
        // so a quick reset and start does not leave the old timer running beside the new one.
        private int timerRun = 0;

        public Command StartCounterCommand { get; }
        public Command StopCounterCommand { get; }
        public Command ResetCounterCommand { get; }
        public Command<string> SetTimerCommand { get; }

        public CounterViewModel()
        {
            StartCounterCommand = new Command(StartCounter);
            StopCounterCommand = new Command(StopCounter);
            ResetCounterCommand = new Command(ResetCounter);

            SetTimerCommand = new Command<string>(SetTimer);
        }

        public string CounterValue
        {
            // Both parts are zero-padded to two digits; for example, 2 minutes and 5 seconds shows
            // "02:05".
            get => $"{timerMin:00}:{timerSec:00}";
        }

        void StartCounter()
        {
            timerIsEnabled = true;
            IsBusy = true;
            IsNotBusy = false;
            StartTimer();
        }

        void StopCounter()
        {
            timerIsEnabled = false;
            // IsBusy stays true while paused, so the view keeps its running state until a reset.
            IsBusy = true;
            IsNotBusy = false;
        }

        void ResetCounter()
        {
            ResetAllData();
        }

        void SetTimer(string minute)
        {
            if (int.TryParse(minute, out int _minute))
            {
                // Only the minutes change and the seconds keep their value; for example, setting
                // "3" at 01:40 gives 03:40.
                timerMin = _minute;
                OnPropertyChanged(nameof(CounterValue));
            }
        }

        void ResetAllData()
        {
            timerIsEnabled = false;
            IsBusy = false;
            IsNotBusy = true;
            timerMin = 2;
            timerSec = 0;
            OnPropertyChanged(nameof(CounterValue));
        }

        void StartTimer()
        {
            int run = ++timerRun;
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Returning false ends this Device timer. That happens on the first tick after a
                // stop, after a reset, or after a newer start.
                if (!timerIsEnabled || run != timerRun)
                    return false;

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    timerSec--;
                    // Borrows a minute on underflow, so 02:00 becomes 01:59. At 00:00 the minutes
                    // reach -1, and the reset restores 02:00 and disables the timer.
                    if (timerSec < 0)
                    {
                        timerSec = 59;
                        timerMin--;

                        if (timerMin < 0)
                        {
                            ResetAllData();
                        }
                    }

                    OnPropertyChanged(nameof(CounterValue));
                });

                // Returning true keeps the timer firing every second.
                return true;
            });
        }
    }
}
