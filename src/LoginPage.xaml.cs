/*
 * Handles the login form. It first checks that the e-mail and password fields are filled, then
 * calls the ElvoLorService Login with them. A returned client is stored through Database.Save, and
 * MenuPage.SetMain switches the app to the main menu. A null client or an exception shows an alert
 * and leaves the user on this page. Cancel pops the page off the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElvoLor.Data;
using Xamarin.QREventos.Services;
using ElvoLor.Model;
using Acr.UserDialogs;
using ElvoLor.Services;

namespace ElvoLor
{
    public partial class LoginPage : ContentPage
    {
        private Database db;

        public LoginPage()
        {
            // Each page instance opens its own Database, which also creates the user table if
            // needed.
            this.db = new Database();
            InitializeComponent();
        }

        private async void btnAceptar_Clicked(object sender, EventArgs e)
        {
            // The checks run in order, so with both fields empty only the e-mail alert shows.
            if (string.IsNullOrEmpty(txtMail.Text))
            {
                await DisplayAlert("Atenção!!!", "Você deve inserir o e-mail", "Aceitar");
                return;
            }

            if (string.IsNullOrEmpty(txtClave.Text))
            {
                await DisplayAlert("Atenção!!!", "Você deve inserir a senha", "Aceitar");
                return;
            }

            try
            {
                UserDialogs.Instance.ShowLoading("Autenticando...");

                var cliente = await ServiceFactory<ElvoLorService>.get().Login(txtMail.Text, txtClave.Text);

                // A null client means the credentials were rejected, which is kept apart from
                // network or service failures handled in the catch.
                if (cliente != null)
                {
                    // Save replaces any earlier stored user, so the profile always matches this
                    // login.
                    db.Save(cliente);

                    MenuPage.SetMain();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Atenção!!!", "Nome de usuário ou senhas incorretas", "Aceitar");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Atenção!!!", "Erro, verifique se você tem internet e tente novamente[" + ex.Message + "]", "Aceitar");
            }
            finally
            {
                // This runs on every path, including success, where nothing earlier hides the
                // loading dialog.
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void btnCancelar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
