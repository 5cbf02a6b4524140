/*
 * Sends HTTP requests below a root URL that a subclass supplies and turns each answer into a typed
 * value: GETs and form posts both end in Read, which throws on an error status and otherwise
 * parses JSON. The client and serializer settings are built once in the constructor from the
 * subclass's timeout, token and date format. This happens before the subclass's constructor body
 * runs, and later changes to those values are not seen.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.QREventos.Services
{
    /// <summary>
    /// REST client of a club server: answers are JSON, an item is posted as JSON in a form field.
    /// </summary>
    public abstract class CommonService
    {
        private readonly HttpClient client;
        private readonly JsonSerializerSettings settings;

        protected CommonService()
        {
            client = new HttpClient { Timeout = TimeSpan.FromSeconds(GetTimeoutSeconds()) };
            if (!string.IsNullOrEmpty(GetAuthToken()))
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetAuthToken());
            settings = new JsonSerializerSettings { DateFormatString = GetDateTimeFormat() };
        }

        protected abstract string GetServiceRoot();

        protected abstract string GetDateTimeFormat();

        protected abstract int GetTimeoutSeconds();

        protected abstract string GetAuthToken();

        protected async Task<T> Send<T>(string path, string name, object item)
        {
            // The item is written with the same settings that read answers, so its dates go out in
            // the format that answers come back in.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { name, JsonConvert.SerializeObject(item, settings) }
            });
            return await Read<T>(await client.PostAsync(GetServiceRoot() + "/" + path, form));
        }

        protected async Task<T> FindElementBy<T>(string path)
        {
            return await Read<T>(await client.GetAsync(GetServiceRoot() + "/" + path));
        }

        protected Task<T> FindElementBy<T>(string path, string query)
        {
            // The query is appended as given, without encoding: path login with query
            // username=a&password=b asks for root/login?username=a&password=b.
            return FindElementBy<T>(path + "?" + query);
        }

        protected Task<List<T>> FindAll<T>(string path)
        {
            return FindElementBy<List<T>>(path);
        }

        private async Task<T> Read<T>(HttpResponseMessage response)
        {
            var text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException(string.IsNullOrEmpty(text) ? response.ReasonPhrase : text);
            // An empty answer, like "null", means there is no such element.
            return string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text, settings);
        }
    }
}
