/*
 * A flyout shell whose menu page raises one event per section, and each handler builds a fresh
 * page and shows it through NavigateTo as the detail area. Each time the shell appears, it sends
 * the stored user and the saved device token to the remote service in the background.
 */
using System;
using System.Threading.Tasks;
using ElvoLor.Data;
using ElvoLor.Helpers;
using ElvoLor.Model;
using ElvoLor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.QREventos.Services;

namespace ElvoLor
{
    public partial class MainMasterPage : FlyoutPage
    {
        Database db;

        public MainMasterPage()
        {
            db = new Database();            
            // The menu events are subscribed after InitializeComponent, which builds the XAML
            // content that menuPage belongs to.
            InitializeComponent();

            // Adding events to listener
            menuPage.Credencial += MenuPage_Credencial;
            menuPage.MisDatos += MenuPage_MisDatos;
            menuPage.Novedades += MenuPage_Novedades;
            menuPage.Descuentos += MenuPage_Descuentos;
            menuPage.Contacto += MenuPage_Contacto;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Not awaited, so the page finishes appearing while the send continues, and it repeats
            // on every appearance.
            EnviarToken();
        }

        private async void EnviarToken()
        {
            // Any failure in reading the user or token, or in sending them, is only written to the
            // console, so the async void method never throws to the UI.
            try
            {
                var user = db.FindUsuario();
                var token = TokenHelper.Read();
                await ServiceFactory<ElvoLorService>
                            .DefaultInstance.SendDeviceToken(user, token);
            }
            catch (Exception ex) 
            {
                Console.WriteLine($"Error [{ex.Message}]");
            }
        }

        private async void MenuPage_Credencial(object sender, EventArgs e)
        {
            await NavigateTo(new CredencialPage());
        }

        private async void MenuPage_MisDatos(object sender, EventArgs e)
        {
            await NavigateTo(new RegistroPage(false));
        }

        private async void MenuPage_Novedades(object sender, EventArgs e)
        {
            await NavigateTo(new NovedadesPage());
        }

        private async void MenuPage_Descuentos(object sender, EventArgs e)
        {
            await NavigateTo(new DescuentosPage());
        }        

        private async void MenuPage_Contacto(object sender, EventArgs e)
        {
            await NavigateTo(new ContactoPage());
        }        

        /// <summary>
        /// Every call wraps the page in a new red-barred NavigationPage, so the previous detail's
        /// navigation stack is replaced rather than pushed onto.
        /// </summary>
        public async Task NavigateTo(ContentPage page)
        {
            NavigationPage newPage = new NavigationPage(page)
            {
                BarBackgroundColor = Xamarin.Forms.Color.FromHex("#f70000"),
                BarTextColor = Xamarin.Forms.Color.White
            };

            if (newPage != null && Detail != newPage)
            {
                Detail = newPage;

                // On Android the flyout closes 100 ms after the new detail is set; on other
                // platforms it closes at once.
                if (Device.RuntimePlatform == Device.Android)
                    await Task.Delay(100);

                IsPresented = false;
            }
        }
    }
}
