/*
 * Runs a repeating location-send loop for as long as no check-out record is found in the local
 * database. The constructor sets up the JSON manager and main page. OnStart starts timerInicio,
 * which alternates between ValidaCheckOut, which sets the shared _esCheckOut flag from Database,
 * and timer, which waits and then calls csRastreo to send the location. Database opens the SQLite
 * file lazily on its first read.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using torreTo.Droid.Comportamiento;
using torreTo.Droid.Data;
using torreTo.Droid.JSON;
using torreTo.Droid.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torreTo.Droid.Helpers;
using Android.App;
using Android.OS;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace torreTo.Droid
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Static backing field for Database, so every App instance shares one ItemDatabase.
        /// </summary>
        static ItemDatabase database;
        /// <summary>
        /// Increased on the main thread after each send whose wait was not cancelled.
        /// </summary>
        private int _counter;
        public App()
        {

            InitializeComponent();
            // Static property, so building another App replaces the shared manager.
            JsonManager = new JSONManager();


            MainPage = new MainPage();
        }
        public static JSONManager JsonManager { get; private set; }
        /// <summary>
        /// Set to 1 when GetCheckOutPorFecha returns at least one row and to 0 otherwise; the loop
        /// runs while it is 0.
        /// </summary>
        public int _esCheckOut { get; set; }

        public static ItemDatabase Database
        {
            get
            {
                if (database == null)
                {
                    try
                    {
                        // If creating the database throws, the error goes to the caller; the next
                        // access tries again because the field stays null.
                        database = new ItemDatabase(DependencyService.Get<IFileDataBaseHelper>().GetLocalFilePath("RAISQLite.db3"));
                    }
                    catch
                    {
                        throw;
                    }
                }
                return database;
            }
        }
        protected override void OnStart()
        {
            // The task is discarded, so OnStart returns at once, and an exception from
            // ValidaCheckOut ends the loop without reaching this method.
            _ = timerInicio();
        }

        // One position goes out each Constants.milisegundosSegundoPlano until a check-out is stored
        // today.
        private async Task timerInicio()
        {
            // Checking first means no wait or send happens if a check-out already exists.
            await ValidaCheckOut();
            while (_esCheckOut == 0)
            {
                await timer();
                await ValidaCheckOut();
            }
        }

        csRastreo objcsRastreo = new csRastreo();
        /// <summary>
        /// Nothing is paused here; the loop started in OnStart keeps its own course.
        /// </summary>
        protected override void OnSleep()
        {
        }
        /// <summary>
        /// A new source is made on every timer call, so cancelling it affects only the wait in
        /// progress.
        /// </summary>
        public static CancellationTokenSource CancellationToken { get; set; }
        async Task timer()
        {
            if (_esCheckOut == 0)
            {
                CancellationToken = new CancellationTokenSource();
                // Errors from the send are swallowed, so one failed send does not stop the loop.
                try
                {
                    CancellationToken.Token.ThrowIfCancellationRequested();
                    // Unwrap waits for the send itself, and its errors reach the catch below.
                    await Task.Delay(Constants.milisegundosSegundoPlano, CancellationToken.Token).ContinueWith(async task =>
                    {
                        // ContinueWith runs even when the delay was cancelled; this check then
                        // skips the send, and the loop goes on to the next check.
                        if (!CancellationToken.Token.IsCancellationRequested)
                        {
                            CancellationToken.Token.ThrowIfCancellationRequested();
                            await objcsRastreo.EnviaUbicacionSegundoPlano();

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                _counter += 1;
                            });

                        }
                    }).Unwrap();
                }

                catch (Exception)
                {
                }
            }


        }

        /// <summary>
        /// Example: two rows for the query give 1, and an empty list gives 0. Errors are passed on
        /// to timerInicio.
        /// </summary>
        async Task ValidaCheckOut()
        {
            try
            {
                List<tblUserChechOut> resultado = await Database.GetCheckOutPorFecha();

                if (resultado.Count >= 1)
                {
                    _esCheckOut = 1; //CheckOUT
                }
                else
                {
                    _esCheckOut = 0;//Checkin
                }
            }
            catch (Exception)
            {

                throw;
            }
        }


        protected override void OnResume()
        {
        }


    }
}
