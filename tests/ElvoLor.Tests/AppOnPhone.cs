using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ElvoLor.Data;
using ElvoLor.Model;
using ElvoLor.Phone;
using ElvoLor.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;

namespace ElvoLor.Tests
{
    /// <summary>
    /// The real App on the phone stand-in's main thread and screen, with its own folder and its
    /// own server stand-in on 127.0.0.1.
    /// </summary>
    sealed class AppOnPhone : IDisposable
    {
        const string Data = @"{
  ""usuarios"": [ { ""id"": 1, ""nombre"": ""Maria"", ""apellido"": ""Silva"", ""mail"": ""maria@clube.com.br"", ""password"": ""1234"", ""puntos"": 150 } ],
  ""novedades"": [ { ""id"": 1, ""descripcion"": ""Antiga"", ""link"": ""https://clube.example/1"" },
                   { ""id"": 2, ""descripcion"": ""Nova"", ""link"": ""https://clube.example/2"", ""iconoBase64"": ""AAECAw=="" } ],
  ""descuentos"": [ { ""id"": 1, ""descripcion"": ""Primeiro"", ""codigoDescuento"": ""C1"" },
                    { ""id"": 2, ""descripcion"": ""Segundo"", ""codigoDescuento"": ""C2"" } ]
}";

        public static UsuarioRegistrado Maria => new UsuarioRegistrado { id = 1, nombre = "Maria", apellido = "Silva", mail = "maria@clube.com.br", password = "1234" };

        readonly MainThread main = new MainThread();
        readonly WebApplication server;
        readonly TaskCompletionSource<Exception> crashed = new TaskCompletionSource<Exception>();
        Screen screen;

        /// <summary>
        /// Starts the app, with stored as the member already on the phone.
        /// </summary>
        public AppOnPhone(UsuarioRegistrado stored = null)
        {
            var data = Path.Combine(Home.UseNew(), "data.json");
            File.WriteAllText(data, Data);
            server = ClubServer.Create(new[] { data, "--port", "0" });
            server.StartAsync().Wait();
            Environment.SetEnvironmentVariable("ELVOLOR_SERVICE_ROOT", server.Urls.First());
            if (stored != null)
                new Database().Save(stored);

            new Thread(() =>
            {
                try { main.Run(() => screen.Refresh()); }
                catch (Exception e) { crashed.SetResult(e); }
            }) { IsBackground = true }.Start();
            On(() =>
            {
                Platform.Init(main.Post);
                screen = new Screen();
                new App();
            });
        }

        public ClubData Club => server.Services.GetRequiredService<ClubData>();

        public void ServerOff()
        {
            server.StopAsync().Wait();
        }

        /// <summary>
        /// Runs work on the phone's main thread, as a tap does, and returns its result; throws
        /// what crashed the app.
        /// </summary>
        public T On<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>();
            main.Post(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            });
            if (Task.WaitAny(done.Task, crashed.Task) == 1)
                throw new InvalidOperationException("the app crashed", crashed.Task.Result);
            return done.Task.GetAwaiter().GetResult();
        }

        public void On(Action work)
        {
            On(() => { work(); return true; });
        }

        /// <summary>
        /// Waits, ten seconds at most, until found, run on the main thread, finds something.
        /// </summary>
        public T Until<T>(Func<T> found) where T : class
        {
            for (var end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(20))
            {
                var result = On(found);
                if (result != null)
                    return result;
            }
            throw new TimeoutException("not found; the phone shows " + On(() => screen.Render()));
        }

        /// <summary>
        /// Waits until the page the user sees is a T that passes the test.
        /// </summary>
        public T Until<T>(Func<T, bool> test = null) where T : Page
        {
            return Until(() => screen.Refresh() is T page && (test == null || test(page)) ? page : null);
        }

        /// <summary>
        /// Waits for an alert, closes it as the user does, and returns its text; throws where the
        /// loading notice covers it.
        /// </summary>
        public string Alert()
        {
            var alert = Until(() => screen.Alert);
            if (On(() => UserDialogs.Instance.Loading) != null)
                throw new InvalidOperationException("the loading notice covers the alert " + alert.Message);
            On(() => screen.Dismiss());
            return alert.Message;
        }

        /// <summary>
        /// Opens the flyout menu and taps the entry with that label.
        /// </summary>
        public void Menu(string label)
        {
            On(() => screen.OpenMenu());
            var menu = Until<MenuPage>();
            Tap(menu.FindByName<Label>(label).Parent);
        }

        public void Tap(Element element)
        {
            On(() => screen.Tap(element));
        }

        public void Type(Page page, string entry, string text)
        {
            On(() => page.FindByName<Entry>(entry).Text = text);
        }

        public void Dispose()
        {
            main.Stop();
            server.DisposeAsync().AsTask().Wait();
        }
    }
}
