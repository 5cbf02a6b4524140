/*
 * Each time the page appears it fetches news items from the remote service, replaces the local
 * database copy with them and then lists the stored rows. If the fetch throws, the database is
 * left untouched and its earlier rows are shown. Tapping an item opens its link through the system
 * launcher.
 */
using ElvoLor.Data;
using ElvoLor.Model;
using ElvoLor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Xamarin.QREventos.Services;
using Xamarin.Essentials;

namespace ElvoLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovedadesPage : ContentPage
    {
        Database db;
        /// <summary>
        /// Holds the fetched items, then is reassigned by FillData to the rows read back from the
        /// database.
        /// </summary>
        List<Novedad> Novedades;

        #region constructor
        public NovedadesPage()
        {
            db = new Database();
            InitializeComponent();
        }
        #endregion

        #region Events Handler
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Sincronizar();
        }

        void Handler_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            TryOpenUri(((Novedad)e.Item).link);
        }
        #endregion

        #region Metodos Publicos
        /// <summary>
        /// Because it is async void, callers cannot await it or see its errors.
        /// </summary>
        public static async void TryOpenUri(string url)
        {
            try
            {
                // Spaces are stripped before parsing; a null or malformed link throws here and is
                // only logged.
                var uri = new Uri(url.Replace(" ", ""));
                if (await Launcher.CanOpenAsync(uri))
                {
                    await Launcher.OpenAsync(uri);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("No se puede abrir " + url + " [" + ex.Message + "]");
            }
        }
        #endregion

        #region Metodos Privados
        /// <summary>
        /// The finally block always runs FillData, so the list is filled whether or not the fetch
        /// succeeded.
        /// </summary>
        private async void Sincronizar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Sincronizando...");
                Novedades = await ServiceFactory<ElvoLorService>.get().FindNovedades();
                // Runs only after the fetch has returned, so a failed request never empties the
                // local copy.
                db.RemoveAll<Novedad>();
                if (Novedades.Count > 0)
                {
                    foreach (var item in Novedades)
                    { db.Save(item); }
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                Console.WriteLine("Error [" + ex.Message + "], cargando novedades locales");
            }
            finally { UserDialogs.Instance.HideLoading(); FillData(); }
        }

        private void FillData()
        {
            // Reads the rows back newest first, by id descending.
            Novedades = db.FindBy<Novedad>(" select * from novedades order by id desc ");
            foreach (var novedad in Novedades)
            {
                if (novedad.iconoBase64 != null)
                    novedad.Image = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(novedad.iconoBase64)));
                else
                    novedad.Image = ImageSource.FromFile("noticias");
            }
            list.ItemsSource = null;
            list.ItemsSource = Novedades;
        }
        #endregion
    }
}
