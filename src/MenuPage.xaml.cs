/*
 * Menu page that turns each menu tap into an event for whoever subscribes, and also handles logout
 * and switching to the main page. The Credencial, MisDatos, Novedades, Descuentos and Contacto
 * handlers only forward the tap, with this page as sender. Logout deletes the stored
 * UsuarioRegistrado records and makes a red-bar InicioPage navigation stack the app's root.
 * SetMain makes MainMasterPage the root.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElvoLor.Data;
using ElvoLor.Model;

namespace ElvoLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// A handler must be attached to each event before its tap arrives, because the tap
        /// handlers call Invoke directly and it throws NullReferenceException on an event with no
        /// handler.
        /// </summary>
        public event EventHandler Credencial;
        public event EventHandler MisDatos;
        public event EventHandler Novedades;
        public event EventHandler Descuentos;
        public event EventHandler Contacto;


        public MenuPage()
        {
            InitializeComponent();

        }


        public void OnCredencialTapped(object sender, EventArgs e) 
        {
            Credencial.Invoke(this, EventArgs.Empty);
        }
        public void OnMisDatosTapped(object sender, EventArgs e)
        {
            MisDatos.Invoke(this, EventArgs.Empty);
        }
        public void OnNovedadesTapped(object sender, EventArgs e)
        {
            Novedades.Invoke(this, EventArgs.Empty);
        }
        public void OnDescuentosTapped(object sender, EventArgs e)
        {
            Descuentos.Invoke(this, EventArgs.Empty);
        }
        public void OnContactoTapped(object sender, EventArgs e)
        {
            Contacto.Invoke(this, EventArgs.Empty);
        }

        public void OnSalirTapped(object sender, EventArgs e) 
        {
            // Saved UsuarioRegistrado records are deleted before the root page changes.
            var database = new Database();
            database.RemoveAll<UsuarioRegistrado>();

            // Setting MainPage replaces the whole page hierarchy, this menu included, rather than
            // pushing InicioPage onto it.
            Application.Current.MainPage = new NavigationPage(new InicioPage()) {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("#f70000")
            };
            
        }

        /// <summary>
        /// Being static, this can be called without a MenuPage instance.
        /// </summary>
        public static void SetMain() 
        {
            Application.Current.MainPage = new MainMasterPage();
        }

    }
}
