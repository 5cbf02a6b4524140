/*
 * Sets the local database file name, creates the four entity tables, and reads back the registered
 * user stored on the device.
 */
using ElvoLor.Model;
using Xamarin.QREventos.SQL;

namespace ElvoLor.Data
{
    public partial class Database : DatabaseManager
    {
        public override string GetDatabaseName()
        {
            return "fitness.db";
        }

        public override void CreateDB()
        {
            // Each CreateTable call maps one model class to the table named in its Table
            // attribute.
            GetConnection().CreateTable<PuntosSinRed>();
            GetConnection().CreateTable<UsuarioRegistrado>();
            GetConnection().CreateTable<Descuento>();
            GetConnection().CreateTable<Novedad>();

        }

        public UsuarioRegistrado FindUsuario()
        {
            var lst = GetConnection().CreateCommand("select * from usuarios_registrados").ExecuteQuery<UsuarioRegistrado>();
            // Only the first row is returned. If there are no rows the result is null, so callers
            // must handle a user who has not been stored yet.
            if (lst.Count > 0)
            {
                return lst[0];
            }
            return null;
        }
    }
}
