/*
 * Start page whose two button handlers each push a new page onto the navigation stack: a
 * RegistroPage built with true, or a LoginPage.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioPage : ContentPage
    {
        public InicioPage()
        {
            // Loads the compiled XAML, which connects the two Clicked handlers below.
            InitializeComponent();
        }

        async void btnRegistrarse_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RegistroPage(true));
        }

        async void btnIngresar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LoginPage());
        }

    }
}
