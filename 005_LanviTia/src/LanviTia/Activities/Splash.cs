using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using System.Threading;
using Warehouse.Business;
using Warehouse.Data;

namespace LanviTia.Activities
{
    /// <summary>
    /// Fullscreen launcher screen that waits for application initialization and then opens the
    /// database selection result.
    /// </summary>
    [Activity(MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true)]
    class Splash : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Runs off the UI thread on every resume. If the initialization lock is free and
            // initialization has not finished, it starts again.
            DataHelper.FireAndForget(() =>
            {
                if (Monitor.TryEnter(ApplicationDomain.InitializationLock))
                {
                    Monitor.Exit(ApplicationDomain.InitializationLock);

                    if (!ApplicationDomain.Initialized.WaitOne(1))
                        ApplicationDomain.ReInitialize();
                }

                // Waits 5 s and retries initialization after each timeout. Each successful
                // ReInitialize call adds a second to the wait, giving 5 s, 6 s, 7 s, and so on.
                // The loop has no upper bound.
                int timeoutFactor = 5;
                while (!ApplicationDomain.Initialized.WaitOne(timeoutFactor * 1000))
                {
                    if (ApplicationDomain.ReInitialize())
                        timeoutFactor++;
                }

                var intent = DBConnect.AutoSelect(this, -1);

                RunOnUiThread(() =>
                {
                    // The translator is bound to the UI thread before the chosen activity starts
                    // there.
                    Translator.InitThread(Thread.CurrentThread);
                    this.StartActivity(intent);
                });
            });

            DataHelper.FireAndForget(() =>
            {
                // The update check is held back until a current activity has been set.
                ApplicationDomain.CurrentActivitySet.WaitOne();

                UpdatesHelper.CheckForUpdates();
            });
        }
    }
}
