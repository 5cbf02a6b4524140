using SQLite;

namespace Xamarin.QREventos.Model
{
    public class IdEntity
    {
        // Given by the server; rows kept only on the phone set it themselves.
        [PrimaryKey]
        public int id { get; set; }
    }

    public class IdLabelEntity : IdEntity
    {
        public string descripcion { get; set; }
    }
}
