/*
 * Chooses the start page at launch: MainMasterPage when the database returns a registered user,
 * else InicioPage, wrapped in a NavigationPage with a white-on-red bar.
 */
using ElvoLor.Data;
using ElvoLor.Model;
using Xamarin.Forms;

namespace ElvoLor
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            var database = new Database();
            UsuarioRegistrado usuario = database.FindUsuario();

            Page startPage = new InicioPage();
            // A null user means none is stored, so InicioPage stays the start page.
            if(usuario != null)
            {
                startPage = new MainMasterPage();
            }

            MainPage = new NavigationPage(startPage)
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("#f70000")
            };
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
