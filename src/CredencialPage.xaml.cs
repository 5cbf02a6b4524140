/*
 * Displays the registered user's membership card with their name, member number and a QR code of
 * their id. Points live in a local single-row table that is seeded on first construction and
 * refreshed from the remote service each time the page appears. The labels are filled only from
 * that local row, so the last stored total still shows when the remote call fails.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElvoLor.Model;
using ElvoLor.Services;
using Xamarin.QREventos.Services;

using ElvoLor.Data;
using Acr.UserDialogs;

namespace ElvoLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CredencialPage : ContentPage
    {
        private Database db;
        public UsuarioRegistrado UsuarioRegistrado { get; set; }

        public CredencialPage()
        {
            db = new Database();

            InitializeComponent();

            // Seeding this row lets Sincronizar and UpdateShowFecha, which read it without a null
            // check, find a row to update and display.
            PuntosSinRed puntos = db.FindEntityBy<PuntosSinRed>($"select * from puntos_fecha");

            if (puntos == null)
            {
                puntos = new PuntosSinRed();
                puntos.id = 1;
                puntos.Puntos = 0;
                puntos.FechaActualizacion = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
                db.Save(puntos);
            }

            UsuarioRegistrado = db.FindUsuario ();

            txtNombre.Text = UsuarioRegistrado.nombre + " " + UsuarioRegistrado.apellido;

            txtMiembro.Text = "MEMBRO: " + UsuarioRegistrado.id.ToString ();
        }

        /// <summary>
        /// Runs on every appearance, so points are fetched again whenever the user returns to the
        /// page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            qrImageView.BarcodeValue = UsuarioRegistrado.id.ToString();
            qrImageView.IsVisible = true;
            Sincronizar();
        }

      

        /// <summary>
        /// Declared async void, so exceptions cannot reach the caller; they are caught here and
        /// only written to the console.
        /// </summary>
        private async void Sincronizar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Atualizando pontos...");
                int pontos = await ServiceFactory<ElvoLorService>.get().FindPuntosBy(UsuarioRegistrado);
                var puntos = db.FindEntityBy<PuntosSinRed>($"select * from puntos_fecha");
                puntos.Puntos = pontos;
                puntos.FechaActualizacion = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
                db.Update(puntos);
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                System.Console.WriteLine($"Erro, [{e.Message}], pontos de carregamento");
            }
            finally{
                // Runs on success and failure alike, showing either the new total or the
                // previously stored one with its older timestamp.
                UpdateShowFecha();
                UserDialogs.Instance.HideLoading();
            }

        }

        private void UpdateShowFecha()
        {
            var puntos = db.FindEntityBy<PuntosSinRed>($"select * from puntos_fecha");
            lblFecha.Text = "Data de atualização : " + puntos.FechaActualizacion;
            lblPuntos.Text = "VOCÊ TEM " + puntos.Puntos + " PONTOS";
        }
    }

}
