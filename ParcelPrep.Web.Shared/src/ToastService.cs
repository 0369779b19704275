/*
 * Raises OnShow with a message, a level and a fixed position, then raises OnHide ten seconds after
 * the most recent show. All show calls share one timer that is created on first use, and each new
 * show restarts its interval.
 */
using System;
using System.Timers;

namespace ParcelPrep.Web.Shared
{
    public class ToastService : IDisposable
    {
        public event Action<string, ToastLevel, ToastHorizontal, ToastVerticle> OnShow;
        public event Action OnHide;

        private Timer Countdown;

        private ToastHorizontal _defaultHorizontal = ToastHorizontal.Right;
        /// <summary>
        /// Never assigned, so it holds the enum's default value.
        /// </summary>
        private ToastVerticle _defaultVerticle;

        public void ShowToast(string message, ToastLevel level = ToastLevel.Info)
        {
            OnShow?.Invoke(message, level, _defaultHorizontal, _defaultVerticle);
            StartCountdown();
        }
        public void ShowError(string message)
        {
            OnShow?.Invoke(message, ToastLevel.Error, _defaultHorizontal, _defaultVerticle);
            StartCountdown();
        }
        public void ShowSuccess(string message)
        {
            OnShow?.Invoke(message, ToastLevel.Success, _defaultHorizontal, _defaultVerticle);
            StartCountdown();
        }

        private void StartCountdown()
        {
            SetCountdown();

            // Stopping and starting again restarts the full 10000 ms interval. A second toast
            // shown 8 seconds after the first therefore stays up another 10 seconds instead of
            // hiding 2 seconds later.
            if (Countdown.Enabled)
            {
                Countdown.Stop();
                Countdown.Start();
            }
            else
            {
                Countdown.Start();
            }
        }

        private void SetCountdown()
        {
            if (Countdown == null)
            {
                Countdown = new Timer(10000);
                Countdown.Elapsed += HideToast;
                // With AutoReset false the timer fires once per start. Elapsed is raised on a
                // thread-pool thread, so OnHide handlers run off the caller's thread.
                Countdown.AutoReset = false;
            }
        }

        private void HideToast(object source, ElapsedEventArgs args)
        {
            OnHide?.Invoke();
        }

        public void Dispose()
        {
            Countdown?.Dispose();
        }
    }
}
