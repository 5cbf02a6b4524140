/*
 * Declares the SQLite-mapped entities kept on the device: the registered user, a points total with
 * its update time, news items and discounts. Each one is bound to a table by its Table attribute
 * and inherits from a shared base entity type.
 */
using System;
using Xamarin.QREventos.Model;
using Xamarin.Forms;
using SQLite;

namespace ElvoLor.Model
{
    [Table("usuarios_registrados")]
    public class UsuarioRegistrado : IdEntity
    {
        public string nombre { get; set; }
        public string apellido { get; set; }
        public string mail { get; set; }
        public string password { get; set; }
        /// <summary>
        /// The birth date is held as a string rather than a DateTime, so no date conversion happens
        /// when it is stored or read.
        /// </summary>
        public string fechaNacimiento { get; set; }

        public UsuarioRegistrado()
        {
        }
    }

    [Table("puntos_fecha")]
    public class PuntosSinRed : IdEntity
    {
        public Int32 Puntos { get; set; }
        public string FechaActualizacion { get; set; }
        public PuntosSinRed()
        {
        }
    }

    [Table("novedades")]
    public class Novedad : IdLabelEntity
    {
        public String subtitulo { get; set; }
        public String strFecha { get; set; }
        public String link { get; set; }
        public String iconoBase64 { get; set; }
        /// <summary>
        /// Ignore keeps the Xamarin.Forms image out of the table. Only iconoBase64 is stored, so
        /// Image is empty after loading unless it is set again.
        /// </summary>
        [Ignore]
        public ImageSource Image { get; set; }
        public Novedad()
        {
        }
    }

    [Table("descuentos")]
    public class Descuento : IdLabelEntity
    {
        public String subtitulo { get; set; }
        public String descuento { get; set; }
        public String strFecha { get; set; }
        public String codigoDescuento { get; set; }
        public Descuento()
        {
        }
    }

}
