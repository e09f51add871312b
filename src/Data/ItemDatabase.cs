/*
 * Keeps the app's local SQLite store. The constructor opens the file and makes sure the user,
 * disclaimer, movement, check-out and track tables exist. After that, each method runs one
 * parameterized statement on the shared async connection and hands back its task. Most writes use
 * raw INSERT, UPDATE or DELETE text; SaveItemAsync and DeleteItemAsync use the mapped API instead.
 * Day lookups compare fecha with dd/MM/yyyy text built by GetFechaActual or passed in by the
 * caller, so writers and readers must use that same form.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;

namespace torreTo.Droid.Data
{
    /// <summary>
    /// Local copy of the signed-in user's profile; id is local only, while user_id is the key the
    /// other tables and the update statement use.
    /// </summary>
    public class tblUser
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string user_id { get; set; }
        public string nombre { get; set; }
        public string lastname { get; set; }
        public string direccion { get; set; }
        public string empresa { get; set; }
        public string rol { get; set; }
        public string foto { get; set; }
    }

    public class tblUserEdificio
    {
        [PrimaryKey, AutoIncrement]
        public int edificio { get; set; }
        public string direccion { get; set; }
    }

    public class tblUserDisclaimer
    {
        [AutoIncrement, PrimaryKey]
        public int idDisclaimer { get; set; }
        public string user_id { get; set; }
    }

    /// <summary>
    /// One clock movement; activo is set to 1 by RegistraMovimiento, and lookups match on user_id
    /// plus the fecha text.
    /// </summary>
    public class tblMovimiento
    {
        [AutoIncrement, PrimaryKey]
        public int idMov { get; set; }
        public string user_id { get; set; }
        public DateTime fecha { get; set; }
        public string hora { get; set; }
        public string bandera { get; set; }
        public string altitud { get; set; }
        public string latitud { get; set; }
        public int activo { get; set; }
    }

    public class tblUserChechOut
    {
        [PrimaryKey, AutoIncrement]
        public int idCheckOut { get; set; }
        public string user_id { get; set; }
        public DateTime fecha { get; set; }
    }

    /// <summary>
    /// One background location sample, written by RegistraSegundoPlano and read back per day by
    /// GetTrackPorFecha.
    /// </summary>
    public class tblTrack
    {
        [AutoIncrement, PrimaryKey]
        public int idTrack { get; set; }
        public string user_id { get; set; }
        public string user_name { get; set; }
        public DateTime fecha { get; set; }
        public string hora { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
    }

    public class ItemDatabase
    {
        /// <summary>
        /// Single connection shared by every method; all statements on this instance go through it.
        /// </summary>
        readonly SQLiteAsyncConnection database;

        public ItemDatabase(string dbPath)
        {
            // The second argument is sqlite-net's storeDateTimeAsTicks, which affects DateTime
            // values written through the mapped API, not the text dates passed to the raw
            // statements below.
            database = new SQLiteAsyncConnection(dbPath, true);
            // Each Wait blocks until its table exists; CreateTableAsync leaves an existing table
            // and its rows in place, so opening the same file again keeps earlier data.
            database.CreateTableAsync<tblUser>().Wait();
            database.CreateTableAsync<tblUserDisclaimer>().Wait();
            database.CreateTableAsync<tblMovimiento>().Wait();
            database.CreateTableAsync<tblUserChechOut>().Wait();
            database.CreateTableAsync<tblTrack>().Wait();
        }

        /// <summary>
        /// Returns at most one row, for today's fecha text; the bare columns come from the row
        /// holding the greatest user_id, compared as text, which is how SQLite fills bare columns
        /// beside a single MAX.
        /// </summary>
        public Task<List<tblTrack>> GetTrackPorFecha()
        {
            String sFecha = GetFechaActual();
            string regis = "SELECT MAX(user_id) as user_id, user_name, fecha, hora, latitud, longitud FROM [tblTrack]";
            regis = regis + " WHERE fecha = ?";
            // Grouped by the one date asked for, so a day with no track gives no row at all.
            regis = regis + " GROUP BY fecha";
            return database.QueryAsync<tblTrack>(regis, sFecha);
        }

        /// <summary>
        /// Adds one track row; fecha must already be dd/MM/yyyy text for GetTrackPorFecha to find
        /// it. The returned list holds no rows, so awaiting it only confirms that the insert ran.
        /// </summary>
        public Task<List<tblTrack>> RegistraSegundoPlano(string user_id, string user_name, string fecha, string hora, string latitud, string longitud)
        {
            try
            {
                string regis = "INSERT INTO [tblTrack] (user_id, user_name, fecha, hora, latitud, longitud) VALUES " +
                    "(?, ?, ?, ?, ?, ?)";
                return database.QueryAsync<tblTrack>(regis, user_id, user_name, fecha, hora, latitud, longitud);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Task<List<tblUserDisclaimer>> GetDisclaimer()
        {
            // Only user_id is selected, so idDisclaimer stays 0 in every returned item; a
            // non-empty list means some user has accepted.
            return database.QueryAsync<tblUserDisclaimer>("SELECT user_id FROM [tblUserDisclaimer];");
        }

        /// <summary>
        /// Each call adds a new row, so accepting twice leaves duplicate user_id rows.
        /// </summary>
        public Task<List<tblUserDisclaimer>> RegistraDisclaimerAceptado(string user_id)
        {
            try
            {
                string regis = "INSERT INTO [tblUserDisclaimer] (user_id) VALUES " +
                    "(?)";
                return database.QueryAsync<tblUserDisclaimer>(regis, user_id);
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// Returns every stored user row; with RegistraUsuario alone nothing stops more than one
        /// from building up.
        /// </summary>
        public Task<List<tblUser>> GetUsuario()
        {
            return database.QueryAsync<tblUser>("SELECT id, user_id, nombre, lastname, direccion, empresa, rol,foto FROM [tblUser];");
        }

        public Task<List<tblUser>> RegistraUsuario(string user_id, string nombre, string lastname, string direccion, string empresa, string rol, string foto)
        {
            try
            {
                string regis = "INSERT INTO [tblUser] (user_id, nombre, lastname, direccion, empresa, rol, foto) VALUES " +
                                "(?, ?, ?, ?, ?, ?, ?)";
                return database.QueryAsync<tblUser>(regis, user_id, nombre, lastname, direccion, empresa, rol, foto);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears all user rows at once, not one user's.
        /// </summary>
        public Task<List<tblUser>> EliminaUsuario()
        {
            string regis = "DELETE FROM [tblUser]";

            return database.QueryAsync<tblUser>(regis);

        }

        /// <summary>
        /// Placeholders are bound in order, so the six new values come first and user_id last for
        /// the WHERE. user_id itself is never changed, and an unknown user_id changes no row and
        /// raises no error.
        /// </summary>
        public Task<List<tblUser>> ActualizaUsuario(string user_id, string nombre, string lastname, string direccion, string empresa, string rol, string foto)
        {
            try
            {
                string regis = "UPDATE [tblUser] " +
                                " SET nombre = ? , lastname = ? , direccion = ? , empresa = ? , rol = ? , foto = ?" +
                                " WHERE user_id = ?";

                return database.QueryAsync<tblUser>(regis, nombre, lastname, direccion, empresa, rol, foto, user_id);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Task<List<tblMovimiento>> EliminaMovimiento()
        {
            String regis = "DELETE FROM [tblMovimiento]";

            return database.QueryAsync<tblMovimiento>(regis);

        }

        /// <summary>
        /// activo is fixed at 1 in the SQL text, so there are six bound values for seven columns.
        /// The caller's fecha must be dd/MM/yyyy for the day lookups to match it.
        /// </summary>
        public Task<List<tblMovimiento>> RegistraMovimiento(string user_id, string fecha, string hora, string bandera, string altitud, string latitud)
        {
            try
            {
                string regis = "INSERT INTO [tblMovimiento] (user_id, fecha, hora, bandera, altitud, latitud, activo) VALUES " +
                                "(?, ?, ?, ?, ?, ?, " +
                                "1)";
                return database.QueryAsync<tblMovimiento>(regis, user_id, fecha, hora, bandera, altitud, latitud);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stamps the row with today's GetFechaActual text, so GetCheckOutPorFecha finds it for the
        /// rest of that local day; each call adds another row.
        /// </summary>
        public Task<List<tblUserChechOut>> RegistraCheckOut(string user_id)
        {
            try
            {
                String sFecha = GetFechaActual();
                string regis = "INSERT INTO [tblUserChechOut] (user_id, fecha) VALUES " +
                               "(?, ?)";
                return database.QueryAsync<tblUserChechOut>(regis, user_id, sFecha);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lists every check-out row whose fecha equals today's text, for all users, duplicates
        /// included.
        /// </summary>
        public Task<List<tblUserChechOut>> GetCheckOutPorFecha()
        {

            try
            {
                string fecha = GetFechaActual();

                string regis = "SELECT user_id, fecha FROM [tblUserChechOut]";
                regis = regis + " WHERE fecha = ?";
                return database.QueryAsync<tblUserChechOut>(regis, fecha);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Task<List<tblMovimiento>> GetMovimientoPorFechaAyerUsuario(string user_id)
        {
            try
            {
                // AddDays(-1) carries across month and year ends, so on the first of a month this
                // gives the last day of the previous month.
                DateTime ayer = DateTime.Today.AddDays(-1);
                // "/" as written, as GetFechaActual and the stored punches have it, whatever the
                // phone's date separator.
                string fechaAyer = ayer.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                string regis = "SELECT user_id, fecha, bandera FROM [tblMovimiento]";
                regis = regis + " WHERE user_id = ?";
                regis = regis + " AND fecha = ?";
                return database.QueryAsync<tblMovimiento>(regis, user_id, fechaAyer);
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Builds today's key the same way as GetFechaActual and returns that user's movements for
        /// it, each with its bandera.
        /// </summary>
        public Task<List<tblMovimiento>> GetMovimientoPorFechaUsuario(string user_id)
        {
            try
            {
                string hoy = "";

                hoy = System.DateTime.Now.Day.ToString().Length < 2 ? "0" + System.DateTime.Now.Day.ToString() : System.DateTime.Now.Day.ToString();
                hoy += "/";
                hoy += System.DateTime.Now.Month.ToString().Length < 2 ? "0" + System.DateTime.Now.Month.ToString() : System.DateTime.Now.Month.ToString();
                hoy += "/";
                hoy += System.DateTime.Now.Year.ToString();

                string regis = "SELECT user_id, fecha, bandera FROM [tblMovimiento]";
                regis = regis + " WHERE user_id = ?";
                regis = regis + " AND fecha = ?";
                return database.QueryAsync<tblMovimiento>(regis, user_id, hoy);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Today's local date as dd/MM/yyyy with zero-padded day and month; for example, day 5 of
        /// month 9 gives 05/09/ followed by the four-digit year. Every date written or matched
        /// through this helper depends on that exact form.
        /// </summary>
        private static string GetFechaActual()
        {
            string hoy = "";

            hoy = System.DateTime.Now.Day.ToString().Length < 2 ? "0" + System.DateTime.Now.Day.ToString() : System.DateTime.Now.Day.ToString();
            hoy += "/";
            hoy += System.DateTime.Now.Month.ToString().Length < 2 ? "0" + System.DateTime.Now.Month.ToString() : System.DateTime.Now.Month.ToString();
            hoy += "/";
            hoy += System.DateTime.Now.Year.ToString();

            return hoy;
        }

        /// <summary>
        /// An id of 0 means the row was never stored, so it is inserted and sqlite-net fills in the
        /// new AutoIncrement id. Any other id updates the row with that key. The result is the
        /// number of rows affected.
        /// </summary>
        public Task<int> SaveItemAsync(tblUser item)
        {
            if (item.id != 0)
            {
                return database.UpdateAsync(item);
            }
            else
            {
                return database.InsertAsync(item);
            }
        }

        /// <summary>
        /// Deletes by the item's primary key id, so an item whose id is 0 matches no row.
        /// </summary>
        public Task<int> DeleteItemAsync(tblUser item)
        {
            return database.DeleteAsync(item);
        }
    }
}
