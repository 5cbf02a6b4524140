/*
 * Opens the SQLite connection and keeps a single stored user profile in the UsuarioRegistrado
 * table. The constructor makes sure the table exists, getPerfilUsuario reads the stored row, Save
 * replaces it, and DeleteTable empties it by dropping and recreating the table.
 */
using ElvoLor.Model;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElvoLor.Data
{
    public partial class Database
    {
        public readonly SQLiteConnection db;

        public Database()
        {
            db = GetConnection();
            // Runs on every construction, so getPerfilUsuario and Save can assume the table is
            // there.
            db.CreateTable<UsuarioRegistrado>();
        }

        public UsuarioRegistrado getPerfilUsuario()
        {
            // Returns null when no user is stored, for example right after DeleteTable.
            return db.Table<UsuarioRegistrado>().FirstOrDefault();
        }

        public void DeleteTable()
        {
            db.DropTable<UsuarioRegistrado>();
            // Recreating the table right after the drop keeps later reads and inserts from hitting
            // a missing table.
            db.CreateTable<UsuarioRegistrado>();             
        }

        /// <summary>
        /// UsuarioRegistrado keeps one row; any other entity is saved under its id by DatabaseManager.
        /// </summary>
        public override void Save(object item)
        {
            if (item.GetType() == typeof(UsuarioRegistrado))
            {
                var result = db.Table<UsuarioRegistrado>().FirstOrDefault();

                if (result != null)
                    db.Execute("DELETE FROM usuarios_registrados");
                
                db.Insert(item);
            }
            else
                base.Save(item);
        }
    }
}
