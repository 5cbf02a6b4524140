/*
 * Drives the app page by page as a user would, and each test opens its own AppOnPhone and disposes
 * it at the end. Controls are found by name, and phone.Until waits for a page of a given type,
 * optionally one that matches a condition. Results are checked on the shown page, in the server's
 * member list phone.Club.usuarios, and in the database read back through a new Database. ServerOff
 * shows what the app still displays from its local store.
 */
using System.Linq;
using ElvoLor.Data;
using ElvoLor.Helpers;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace ElvoLor.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md (and its error paths), through the app's own pages
    /// as a user taps them on the phone stand-in.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Returns a named Label's text, and fails with a null reference if the page has no label
        /// of that name.
        /// </summary>
        static string Text(Page page, string label) => page.FindByName<Label>(label).Text;

        /// <summary>
        /// Collects the lblTitulo text of every row the list has built, in display order, so tests
        /// can compare the order with SequenceEqual.
        /// </summary>
        static string[] Titles(Page page) => page.FindByName<ListView>("list").TemplatedItems
            .Select(cell => ((ViewCell)cell).View.FindByName<Label>("lblTitulo").Text).ToArray();

        /// <summary>
        /// Opens the menu entry and waits for a page of type T whose titles match the expected
        /// order. It then turns the server off and reopens the entry, and needs a different page
        /// with the same titles. It returns the first page for further checks.
        /// </summary>
        static T ShowsNewestFirstAndKeepsThem<T>(AppOnPhone phone, string menu, params string[] titles) where T : Page
        {
            // Waits for the member card so the menu is used only once the main page is up.
            phone.Until<CredencialPage>();
            phone.Menu(menu);
            var page = phone.Until<T>(p => Titles(p).SequenceEqual(titles));
            phone.ServerOff();
            phone.Menu(menu);
            // p != page excludes the page already shown, so only a page built after the server
            // went off can match.
            phone.Until<T>(p => p != page && Titles(p).SequenceEqual(titles));
            return page;
        }

        /// <summary>
        /// Taps sign-up on the welcome page and returns the form once it shows.
        /// </summary>
        static RegistroPage SignUpPage(AppOnPhone phone)
        {
            phone.Tap(phone.Until<InicioPage>().FindByName<Button>("btnRegistrarse"));
            return phone.Until<RegistroPage>();
        }

        /// <summary>
        /// Submits the server's known mail with the given password. The caller checks the result,
        /// which may be the main page or an alert.
        /// </summary>
        static LoginPage LoginPage(AppOnPhone phone, string password)
        {
            phone.Tap(phone.Until<InicioPage>().FindByName<Button>("btnIngresar"));
            var page = phone.Until<LoginPage>();
            phone.Type(page, "txtMail", "maria@clube.com.br");
            phone.Type(page, "txtClave", password);
            phone.Tap(page.FindByName<Button>("btnAceptar"));
            return page;
        }

        [Fact]
        public void StartShowsTheWelcomePageWithoutAMemberAndTheMainPageWithOne()
        {
            using (var phone = new AppOnPhone())
            {
                phone.Until<InicioPage>();
                // With no stored member, the app opens on the welcome page inside a NavigationPage
                // with this bar colour.
                Assert.Equal(Color.FromHex("#f70000"), phone.On(() => ((NavigationPage)Application.Current.MainPage).BarBackgroundColor));
            }
            // AppOnPhone.Maria starts with a member already stored, so the app opens on the main
            // page.
            using (var phone = new AppOnPhone(AppOnPhone.Maria))
            {
                phone.Until<CredencialPage>();
                Assert.IsType<MainMasterPage>(phone.On(() => ((NavigationPage)Application.Current.MainPage).CurrentPage));
            }
        }

        [Fact]
        public void SignUpStoresTheMemberTheServerAnswersAndOpensTheMainPage()
        {
            using var phone = new AppOnPhone();
            var page = SignUpPage(phone);
            phone.Type(page, "txtNombre", "João");
            phone.Type(page, "txtApellido", "Souza");
            // The mail is typed in mixed case, and later the server is expected to hold it in
            // lower case.
            phone.Type(page, "txtMail", "Joao@Clube.info");
            phone.Type(page, "txtClave", "abc");
            phone.Tap(page.FindByName<CheckBox>("chkTerminos"));
            phone.Tap(page.FindByName<Button>("btnAceptar"));

            // The card shows member 2, the id the server answered, because member 1 already
            // exists.
            phone.Until<CredencialPage>(card => Text(card, "txtMiembro") == "MEMBRO: 2");
            Assert.Contains(phone.Club.usuarios, member => member.id == 2 && member.mail == "joao@clube.info");
            Assert.Equal("João", new Database().FindUsuario().nombre);
        }

        /// <summary>
        /// The alerts show the order of the checks: mail format first, then the terms, then the
        /// server.
        /// </summary>
        [Fact]
        public void SignUpRefusesAnInvalidMailUnacceptedTermsAndAMailTheServerHas()
        {
            using var phone = new AppOnPhone();
            var page = SignUpPage(phone);
            var accept = page.FindByName<Button>("btnAceptar");
            phone.Type(page, "txtNombre", "Maria");
            // maria@clube has no domain suffix, so the mail check fails even though the terms box
            // is still unticked.
            phone.Type(page, "txtMail", "maria@clube");
            phone.Type(page, "txtClave", "1234");
            phone.Tap(accept);
            Assert.Equal("O email é inválido", phone.Alert());

            phone.Type(page, "txtMail", "maria@clube.com.br");
            phone.Tap(accept);
            Assert.Equal("Você deve aceitar os Termos e Condições", phone.Alert());

            // With the terms accepted the form reaches the server, which already has this mail.
            phone.Tap(page.FindByName<CheckBox>("chkTerminos"));
            phone.Tap(accept);
            Assert.Equal("Error : O e-mail maria@clube.com.br já está cadastrado", phone.Alert());
            // A refused sign-up adds no server member and stores nothing locally.
            Assert.Single(phone.Club.usuarios);
            Assert.Null(new Database().FindUsuario());
        }

        [Fact]
        public void LogInStoresTheMemberAndOpensTheMainPage()
        {
            using var phone = new AppOnPhone();
            // The password is set on the server's member, and its + and & must arrive unchanged
            // for the login to match.
            phone.Club.usuarios.Single().password = "1+2&3";
            LoginPage(phone, "1+2&3");

            phone.Until<CredencialPage>(card => Text(card, "txtNombre") == "Maria Silva");
            Assert.Equal(1, new Database().FindUsuario().id);
        }

        [Fact]
        public void LogInAlertsAWrongPasswordAndAMissingServer()
        {
            using var phone = new AppOnPhone();
            var page = LoginPage(phone, "4321");
            Assert.Equal("Nome de usuário ou senhas incorretas", phone.Alert());

            // This is a second attempt on the same form, now with no server to answer.
            phone.ServerOff();
            phone.Tap(page.FindByName<Button>("btnAceptar"));
            // Only the start is compared because the message goes on with bracketed error detail.
            Assert.StartsWith("Erro, verifique se você tem internet e tente novamente[", phone.Alert());
            Assert.Null(new Database().FindUsuario());
        }

        [Fact]
        public void TheMainPageSendsTheDeviceTokenWithTheMemberId()
        {
            using var phone = new AppOnPhone(AppOnPhone.Maria);
            // Waits until member 1 on the server has a token, then compares it with the one
            // TokenHelper reads.
            Assert.Equal(TokenHelper.Read(), phone.Until(() => phone.Club.usuarios.Single(member => member.id == 1).token));
        }

        [Fact]
        public void MyDataSendsAChangedNameToTheServerAndStoresIt()
        {
            using var phone = new AppOnPhone(AppOnPhone.Maria);
            phone.Until<CredencialPage>();
            // btnMisDatos opens the same RegistroPage, this time to edit the stored member.
            phone.Menu("btnMisDatos");
            var page = phone.Until<RegistroPage>();
            phone.Type(page, "txtNombre", "Mariana");
            phone.Tap(page.FindByName<Button>("btnAceptar"));

            phone.Until<CredencialPage>(card => Text(card, "txtNombre") == "Mariana Silva");
            Assert.Equal("Mariana", phone.Club.usuarios.Single().nombre);
            Assert.Equal("Mariana", new Database().FindUsuario().nombre);
        }

        [Fact]
        public void TheMemberCardShowsTheServersPointsAndKeepsThemWithoutIt()
        {
            using var phone = new AppOnPhone(AppOnPhone.Maria);
            // Waits for the points from the server, then checks the name, the member number and
            // the QR code, whose value is the member id.
            var card = phone.Until<CredencialPage>(p => Text(p, "lblPuntos") == "VOCÊ TEM 150 PONTOS");
            Assert.Equal("Maria Silva", phone.On(() => Text(card, "txtNombre")));
            Assert.Equal("MEMBRO: 1", phone.On(() => Text(card, "txtMiembro")));
            Assert.Equal("1", phone.On(() => card.FindByName<ZXingBarcodeImageView>("qrImageView").BarcodeValue));

            // With the server off, reopening the card builds a new page that still shows 150
            // points.
            phone.ServerOff();
            phone.Menu("btnCredencial");
            phone.Until<CredencialPage>(p => p != card && Text(p, "lblPuntos") == "VOCÊ TEM 150 PONTOS");
        }

        [Fact]
        public void DiscountsShowTheServersRowsNewestFirstAndKeepThemWithoutIt()
        {
            using var phone = new AppOnPhone(AppOnPhone.Maria);
            ShowsNewestFirstAndKeepsThem<DescuentosPage>(phone, "btnDescuentos", "Segundo", "Primeiro");
        }

        [Fact]
        public void NewsShowTheServersRowsNewestFirstWithTheirIconsAndKeepThemWithoutIt()
        {
            using var phone = new AppOnPhone(AppOnPhone.Maria);
            var page = ShowsNewestFirstAndKeepsThem<NovedadesPage>(phone, "btnNovedades", "Nova", "Antiga");
            // The icons are read per row in display order, so they pair with the titles Nova then
            // Antiga.
            var icons = phone.On(() => page.FindByName<ListView>("list").TemplatedItems
                .Select(cell => ((ViewCell)cell).View.FindByName<Image>("imgNoticia").Source).ToArray());
            // The newer item's icon comes from a stream and the older one from the file noticias.
            Assert.IsType<StreamImageSource>(icons[0]);
            Assert.Equal("noticias", Assert.IsType<FileImageSource>(icons[1]).File);
        }

        [Fact]
        public void LogOutRemovesTheStoredMemberAndShowsTheWelcomePage()
        {
            using var phone = new AppOnPhone(AppOnPhone.Maria);
            phone.Until<CredencialPage>();
            // After logging out, the welcome page returns and the local store holds no member.
            phone.Menu("btnSalir");

            phone.Until<InicioPage>();
            Assert.Null(new Database().FindUsuario());
        }
    }
}
