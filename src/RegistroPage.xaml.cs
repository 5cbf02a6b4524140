/*
 * A Xamarin.Forms page that handles both sign-up and profile editing, chosen by the constructor
 * flag. In edit mode it fills the fields from the locally stored user, locks the e-mail field and
 * hides the terms checkbox and the cancel button. The accept handler checks the fields in order
 * and stops at the first failure. It then registers or updates through the service and stores the
 * returned user in the local database before switching to the main menu. Any exception is shown in
 * an alert.
 */
using System;
using ElvoLor.Data;
using ElvoLor.Model;
using ElvoLor.Services;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.QREventos.Controls;
using Xamarin.QREventos.Services;
using System.Text.RegularExpressions;


namespace ElvoLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroPage : ContentPage
    {
        bool ModoRegistro;
        Database db;

        public RegistroPage()
        {
            InitializeComponent();

        }

        public RegistroPage(bool modoRegistro)
        {

            db = new Database();
            InitializeComponent();

            ModoRegistro = modoRegistro;
            if (modoRegistro)
            {
                Title = "Inscrever - se";
            }
            else
            {
                Title = "Meus dados";
                // Edit mode reads the user saved locally at sign-up, and its stored password is
                // put in the field, so saving without retyping sends the same password.
                UsuarioRegistrado us = db.FindUsuario();

                txtNombre.Text = us.nombre;
                txtApellido.Text = us.apellido;
                txtMail.Text = us.mail;
                txtClave.Text = us.password;
                txtMail.IsEnabled = false;
                stkTerminos.IsVisible = false;
                btnCancelar.IsVisible = false;
            }
        }

        async private void btnCancelar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }



        async private void btnAceptar_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtNombre.Text))
            {
                await DisplayAlert("Atenção!!!", "Você deve inserir o nome", "Aceitar");
                return;
            }
            if (string.IsNullOrEmpty(txtMail.Text))
            {
                await DisplayAlert("Atenção!!!", "Você deve inserir o e - mail", "Aceitar");
                return;
            }
            Match m = Regex.Match(txtMail.Text, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            if (!m.Success)
            {
                await DisplayAlert("Atenção!!!", "O email é inválido", "Aceitar");
                return;
            }
            if (string.IsNullOrEmpty(txtClave.Text))
            {
                await DisplayAlert("Atenção!!!", "Você deve inserir a senha", "Aceitar");
                return;
            }

            // Terms are required only when signing up, since the checkbox is hidden in edit mode.
            if (!chkTerminos.IsChecked && ModoRegistro)
            {
                await DisplayAlert("Atenção!!!", "Você deve aceitar os Termos e Condições", "Aceitar");
                return;
            }
            try
            {

                if (ModoRegistro)
                {
                    await RegistrarUsuario();
                }
                else
                {
                    await ActualizarDatos();
                }
            }
            catch (Exception err)
            {
                // The loading overlay is hidden before the alert so the alert shows without the
                // spinner over it. The finally block hides it again on every path.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Atenção!!!", "Error : " + err.Message, "Aceitar");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }


        }

        async Task RegistrarUsuario()
        {

            UserDialogs.Instance.ShowLoading("Registrando usuário...");

            UsuarioRegistrado user = new UsuarioRegistrado();

            user.nombre = txtNombre.Text;
            user.apellido = txtApellido.Text;
            // Lowercasing means the same address typed in different case is sent and stored as one
            // value.
            user.mail = txtMail.Text.ToLower();
            user.password = txtClave.Text;

            // The service result replaces the local object. When it is null, nothing is saved and
            // the page stays open. The caller's finally block clears the loading overlay.
            user = await ServiceFactory<ElvoLorService>.get().Registrar(user);

            if (user != null)
            { 

                db.Save(user);

                MenuPage.SetMain();

            }

        }

        async Task ActualizarDatos()
        {

            UserDialogs.Instance.ShowLoading("Atualizando dados...");

            // Starting from the stored record keeps fields the form does not show, so they are
            // sent and updated unchanged.
            UsuarioRegistrado user = db.FindUsuario();

            user.nombre = txtNombre.Text;
            user.apellido = txtApellido.Text;
            user.mail = txtMail.Text.ToLower();
            user.password = txtClave.Text;

            user = await ServiceFactory<ElvoLorService>.get().ActualizarPerfil(user);

            if (user != null)
            {

                // The local record already exists here, so it is updated instead of saved as new.
                db.Update(user);

                MenuPage.SetMain();

            }
        }


    }
}
