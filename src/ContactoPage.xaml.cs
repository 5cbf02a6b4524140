/*
 * Contact page: each button handler passes a fixed phone, mail or web address to TryOpenUri, which
 * opens it through the platform launcher and logs failures; the WhatsApp button opens a chat and
 * shows an alert if that throws.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ElvoLor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactoPage : ContentPage
	{
		public ContactoPage()
		{
			InitializeComponent();
		}



        void btnLlamar_Clicked(object sender, EventArgs e)
        {
            TryOpenUri("tel://551200000000");
        }

        void btnEscribir_Clicked(object sender, EventArgs e)
        {
            TryOpenUri("mailto:contato@lojaexemplo.example");
        }

        void btnMapa_Clicked(object sender, EventArgs e)
        {
            TryOpenUri("https://www.lojaexemplo.example/nossas-lojas");
        }

        void btnVisitar_Clicked(object sender, EventArgs e)
        {
            TryOpenUri("https://www.lojaexemplo.example");
        }

        void btnWhatsApp_Clicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.OpenWhatsApp.Chat.Open("+551100000000", null);
            }
            catch (Exception ex)
            {
                DisplayAlert("Atenção!!!", "WhatsApp não encontrado", "Aceitar");
            }
        }

        public static async void TryOpenUri(string url)
        {
            try
            {
                Uri uri = new Uri(url.Replace(" ", ""));
                // When no app can handle the URI, nothing happens and the user gets no message.
                if (await Launcher.CanOpenAsync(uri))
                {
                    await Launcher.OpenAsync(uri);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Não se pode abrir " + url + " [" + ex.Message + "]");
            }
        }
    }
}
