/*
 * Client for the ElvoLor web service. Its overrides give the shared base service the root URL,
 * date format, timeout and auth token. Its public methods map each app action to a services/
 * endpoint through the base Send, FindElementBy and FindAll helpers. Registration, login and
 * profile calls exchange UsuarioRegistrado objects, while news and discounts come back as lists
 * and points as a single int.
 */
using System;
using Xamarin.QREventos.Services;
using ElvoLor.Model;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ElvoLor.Services
{
    public class ElvoLorService : CommonService
    {
        protected override string GetServiceRoot()
        {
            // The root comes from ELVOLOR_SERVICE_ROOT. The fixed URL is used only when that
            // variable is unset (null); an empty value is still used as the root.
            return Environment.GetEnvironmentVariable("ELVOLOR_SERVICE_ROOT") ?? "https://apps.example/elvolor";
        }

        protected override string GetDateTimeFormat()
        {
            // Timestamps carry three fractional-second digits and a UTC offset such as +02:00.
            return "yyyy-MM-dd HH:mm:ss.fffzzz";
        }

        protected override int GetTimeoutSeconds()
        {
            return 20;
        }

        protected override string GetAuthToken()
        {
            return "";
        }

        #region "Registros"
        public async Task<UsuarioRegistrado> Registrar(UsuarioRegistrado usuarioRegistrado)
        {
            // The user object is passed under the name usuario.
            return await Send<UsuarioRegistrado>("services/registrar", "usuario", usuarioRegistrado);
        }

        public async Task<String> SendDeviceToken(UsuarioRegistrado usuarioRegistrado, string token)
        {
            // The query string is built by hand from the user's id, so the id must be set before
            // this call.
            return await FindElementBy<String>("services/sendToken", "idUsuario=" + usuarioRegistrado.id + "&token=" + token);
        }

        public async Task<UsuarioRegistrado> Login(string username, string password)
        {
            // Both credentials are escaped with Uri.EscapeDataString, so characters such as & or =
            // cannot split the query string.
            return await FindElementBy<UsuarioRegistrado>("services/login", "username=" + Uri.EscapeDataString(username) + "&password=" + Uri.EscapeDataString(password));
        }

        #endregion
        #region "CallBuilder"
        public async Task<UsuarioRegistrado> ActualizarPerfil(UsuarioRegistrado usuarioRegistrado)
        {
            return await Send<UsuarioRegistrado>("services/actualizarPerfil", "usuario", usuarioRegistrado);
        }

        public async Task<UsuarioRegistrado> FindPerfil(UsuarioRegistrado usuarioRegistrado)
        {
            // Unlike the other lookups, this one appends the id to the path as a query string
            // instead of passing it as a separate argument.
            return await FindElementBy<UsuarioRegistrado>("services/findPerfil?idUsuario=" + usuarioRegistrado.id);
        }

        public async Task<List<Novedad>> FindNovedades()
        {
            return await FindAll<Novedad>("services/findNovedades");
        }

        public async Task<List<Descuento>> FindDescuentos()
        {
            return await FindAll<Descuento>("services/findDescuentos");
        }

        public async Task<int> FindPuntosBy(UsuarioRegistrado usuarioRegistrado)
        {
            return await FindElementBy<int>("services/findPuntosBy", "idUsuario=" + usuarioRegistrado.id);
        }
        #endregion
    }
}
