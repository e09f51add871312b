/*
 * Shows one day of a user's recorded work hours at a time and lets the user step between days.
 * OnAppearing reads the stored user, fetches that user's hour records through App.JsonManager and
 * copies each record's fields into parallel arrays indexed by day. indiceActual selects the day on
 * screen and indiceUltimo marks the last loaded one. The two buttons move indiceActual within 0 to
 * indiceUltimo and then call Muestra, which fills the labels from the arrays and computes the
 * day's total worked time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json;
using torreTo.Droid;
using torreTo.Droid.Models;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Hours : ContentPage
    {
        public string _user_id { get; set; }
        public string _UserName { get; set; }

        /// <summary>
        /// These are parallel arrays: one index holds every field of one day's record, in the order
        /// the API returned the records, with room for 16 days.
        /// </summary>
        string[] fecha = new string[16];
        string[] hora = new string[16];
        string[] horaSalida = new string[16];
        string[] memo = new string[16];

        string[] hora2TIN = new string[16];
        string[] hora2TOUT = new string[16];
        string[] memo2T = new string[16];
        string[] OT = new string[16];

        /// <summary>
        /// Index of the day on screen; OnAppearing sets it to the last loaded day before the first
        /// Muestra call.
        /// </summary>
        public int indiceActual = 15;
        /// <summary>
        /// Highest index that holds loaded data; Mas_Clicked uses it as the upper bound.
        /// </summary>
        public int indiceUltimo = 15;

        public Hours()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            // Only the first stored user is used; with no stored user nothing is fetched and the
            // labels are left as they are.
            List<torreTo.Droid.Data.tblUser> _usuario = await App.Database.GetUsuario();

            if (_usuario.Count >= 1)
            {
                string _UserId = _usuario[0].user_id;
                // This local hides the _UserName property, so the property is not set here.
                string _UserName = _usuario[0].nombre + " " + _usuario[0].lastname;
                string _Empresa = _usuario[0].empresa;
                empresa1.Text = _Empresa;
                usuario.Text = _UserName;

                List<JsonModelResponse_Horas> _horas = await App.JsonManager.API_Horas(_UserId);
                int i = 0;
                foreach (var item in _horas)
                {
                    // ToString stores each field as text, which Muestra later compares with "0"
                    // and parses as a time.
                    fecha[i] = item.fecha.ToString();
                    hora[i] = item.hora.ToString();
                    horaSalida[i] = item.horaSalida.ToString();
                    memo[i] = item.memo.ToString();
                    hora2TIN[i] = item.hora2TIN.ToString();
                    hora2TOUT[i] = item.hora2TOUT.ToString();
                    memo2T[i] = item.memo2T.ToString();
                    OT[i] = item.OT.ToString();

                    i = i + 1;
                }

                // With three records i ends at 3, so the day shown first is index 2; with no
                // records the index falls back to 0.
                indiceActual = i - 1;
                if (indiceActual < 0)
                    indiceActual = 0;
                indiceUltimo = indiceActual;

                Muestra();
            }

        }

        async void btnCancel_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Opens the Check page modally; any exception is reported in an alert instead of
                // leaving the handler.
                await Navigation.PushModalAsync(new Check());

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }

        }

        private void Menos_Clicked(object sender, EventArgs e)
        {
           // Clamps at the first day so the index never goes below 0.
           if (indiceActual <= 0)
               indiceActual = 0;
            else
                indiceActual--;

            Muestra();
        }

        private void Mas_Clicked(object sender, EventArgs e)
        {
            // The upper bound is the last day loaded, so Next Day never steps onto an empty entry.
            if (indiceActual >= indiceUltimo)
                indiceActual = indiceUltimo;
            else
                indiceActual++;

            Muestra();
        }
        
        public void Muestra()
        {
            int total = 0;
            int total2 = 0;
            int totalt = 0;
            int hora = 0;
            int min = 0;
            


            // A value of "0" means no time; it is rewritten in the array itself as "00:00", so the
            // labels and the checks below see a single form.
            if (this.hora[indiceActual] == "0") this.hora[indiceActual] = "00:00";
            if (this.horaSalida[indiceActual] == "0") this.horaSalida[indiceActual] = "00:00";
            if (this.hora2TIN[indiceActual] == "0") this.hora2TIN[indiceActual] = "00:00";
            if (this.hora2TOUT[indiceActual] == "0") this.hora2TOUT[indiceActual] = "00:00";
            if (this.OT[indiceActual] == "0") this.OT[indiceActual] = "00:00";
            



            start1.Text = this.hora[indiceActual];
            end1.Text = this.horaSalida[indiceActual];
            start2.Text = this.hora2TIN[indiceActual];
            end2.Text = this.hora2TOUT[indiceActual];
            ot.Text = this.OT[indiceActual];

            string minTexto = "";
            // The date is parsed and shown in the en-US form, giving a short day name, the day
            // number and a short month name.
            DateTime tempDate = Convert.ToDateTime(this.fecha[indiceActual]);

            Fecha.Text = tempDate.ToString("ddd d MMM", 
                                   CultureInfo.CreateSpecificCulture("en-US"));

            //Labels de las horas
            //First Shift - primer lbl hora
            if ((end1.Text == "00:00")||(end1.Text == "0"))
            {
                // With no first-shift end the day counts as zero, and the second shift is not
                // looked at.
                totalCantidad.Text = "0:0";
                return;
            }

            // Only Hour and Minute of these parsed values are used, so the date part that
            // Convert.ToDateTime fills in does not matter.
            DateTime tempHoraIn = Convert.ToDateTime(this.hora[indiceActual]);
            DateTime tempHoraOut = Convert.ToDateTime(this.horaSalida[indiceActual]);
            DateTime tempHoraOT = Convert.ToDateTime(this.OT[indiceActual]);

            // Counts the minutes from the start minute to the end minute, then the whole hours
            // between. For example, 08:15 to 10:40 gives 40-15 = 25, plus 2*60 = 145 minutes.
            total = tempHoraOut.Minute - tempHoraIn.Minute;
            total = total + ((tempHoraOut.Hour - tempHoraIn.Hour) * 60);

            // Start and end in the same hour need nothing more.
            // For example, 08:10 to 08:50 gives 50-10 = 40.

            //Verificar si es un turno completo
            if (end1.Text == "23:59")
            {
                // An end of 23:59 marks a shift with no check-out: the label shows "NS" and the OT
                // value, read as hours and minutes, is added.
                end1.Text = "NS";

                min = tempHoraOT.Minute;
                hora = tempHoraOT.Hour;

                // With an overtime of 02:30 this adds 30+120 = 150 minutes.
                total = total + min + (hora * 60);
            }

            //labels de las horas
            //segundo turno
            if ((end2.Text == "00:00")||(end2.Text == "0"))
            {
                total2 = 0;
            }
            else
            {
                var tempHora2In = Convert.ToDateTime(this.hora2TIN[indiceActual]);
                var tempHora2Out = Convert.ToDateTime(this.hora2TOUT[indiceActual]);

                total2 = tempHora2Out.Minute - tempHora2In.Minute;
                total2 = total2 + ((tempHora2Out.Hour - tempHora2In.Hour) * 60);

                //Verificar si es un turno completo
                if (end2.Text == "23:59")
                {
                    end2.Text = "NS";

                    // The same OT value is added here as well, so a day whose two shifts both end
                    // at 23:59 counts it twice.
                    min = tempHoraOT.Minute;
                    hora = tempHoraOT.Hour;

                    total2 = total2 + min + (hora * 60);
                }
            }

            totalt = total + total2;

            // Integer division splits the total: 145 minutes gives hora 2 and min 25, shown as
            // "2:25".
            hora = totalt / 60;

            min = totalt - (hora * 60);

            // A negative total, for example when the end is before the start, shows "0:0" as a day
            // with no check-out does, never the previous day's total.
            if (hora >= 0 && min >= 0)
            {
                // Minutes under 10 get a leading zero, so 125 minutes shows "2:05".
                if (min < 10)
                {
                    minTexto = "0";
                    minTexto = minTexto + Convert.ToString(min);
                    totalCantidad.Text = Convert.ToString(hora) + ":" + minTexto;
                }
                else
                {
                    totalCantidad.Text = Convert.ToString(hora) + ":" + Convert.ToString(min);
                }
            }
            else
            {
                // A total of -30 minutes gives hora 0 and min -30, because C# integer division
                // truncates toward zero, and so it lands here.
                totalCantidad.Text = "0:0";
            }

        }
    }
}
