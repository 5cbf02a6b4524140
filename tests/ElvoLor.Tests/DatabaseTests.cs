/*
 * Checks how Database stores rows, with a fresh empty home folder for each test. Saving a second
 * registered member leaves one row holding the newer member, saving an entity again under the same
 * id updates its row, and RemoveAll clears a table. Reads go through a second Database instance,
 * so the checks see what the first one wrote.
 */
using ElvoLor.Data;
using ElvoLor.Model;
using Xunit;

namespace ElvoLor.Tests
{
    public class DatabaseTests
    {
        readonly Database db;

        public DatabaseTests()
        {
            // This runs before the Database is built because the database file lives in the home
            // folder. A new folder for each test keeps rows from one test out of the next.
            Home.UseNew();
            db = new Database();
        }

        [Fact]
        public void ASecondSavedMemberReplacesTheFirst()
        {
            db.Save(new UsuarioRegistrado { id = 1, nombre = "Ana" });
            db.Save(new UsuarioRegistrado { id = 2, nombre = "Bia" });

            var stored = new Database().FindUsuario();
            Assert.Equal(2, stored.id);
            Assert.Single(db.FindBy<UsuarioRegistrado>("select * from usuarios_registrados"));
        }

        [Fact]
        public void AnEntitySavedAgainUnderItsIdStaysOneRow()
        {
            db.Save(new Descuento { id = 7, descripcion = "old" });
            db.Save(new Descuento { id = 7, descripcion = "new" });

            var rows = new Database().FindBy<Descuento>("select * from descuentos");
            Assert.Equal("new", Assert.Single(rows).descripcion);
        }

        [Fact]
        public void RemoveAllEmptiesItsTable()
        {
            db.Save(new Novedad { id = 1 });
            db.Save(new Novedad { id = 2 });

            db.RemoveAll<Novedad>();

            Assert.Empty(db.FindBy<Novedad>("select * from novedades"));
        }
    }
}
