using ElvoLor.Model;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElvoLor.Data
{
    public class Database
    {
        public readonly SQLiteConnection db;

        public Database()
        {
            db = DependencyService.Get<ISQLite>().GetConnection();
            db.CreateTable<UsuarioRegistrado>();
        }

        public UsuarioRegistrado getPerfilUsuario()
        {
            return db.Table<UsuarioRegistrado>().FirstOrDefault(); ;
        }

        /// <summary>
        /// Dropping and recreating leaves an empty table with the current schema.
        /// </summary>
        public void DeteteTable()
        {
            db.DropTable<UsuarioRegistrado>();
            db.CreateTable<UsuarioRegistrado>();             
        }

        /// <summary>
        /// Only UsuarioRegistrado items are stored; any other type is ignored without error.
        /// </summary>
        public void Save(object item)
        {
            if (item.GetType() == typeof(UsuarioRegistrado))
            {
                var result = db.Table<UsuarioRegistrado>().FirstOrDefault();

                // Existing rows are deleted first so the table holds at most one signed-in member,
                // which getPerfilUsuario returns.
                if (result != null)
                    db.Execute("DELETE FROM UsuarioRegistrado");
                
                db.Insert(item);
            }
           
        }
    }
}
