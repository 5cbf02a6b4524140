// Stand-in for the club server that ElvoLorService (src/Services) talks to, which cannot be
// reached here. It answers the app's eight calls in the protocol of Xamarin.QREventos'
// CommonService (JSON answers, an item posted as JSON in a form field, an error status with a
// text) on 127.0.0.1 only. Members and news come from a JSON file; members, points and tokens
// then live in memory for the server's run (the ClubData service).
//   dotnet run --project stubs/Server [-- data.json] [--port 5080]
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace ElvoLor.Server;

public class Member
{
    public int id { get; set; }
    public string? nombre { get; set; }
    public string? apellido { get; set; }
    public string? mail { get; set; }
    public string? password { get; set; }
    public string? fechaNacimiento { get; set; }
    public int puntos { get; set; }
    [JsonIgnore]
    public string? token { get; set; }
}

public class ClubData
{
    public List<Member> usuarios { get; set; } = new();
    public JsonArray novedades { get; set; } = new();
    public JsonArray descuentos { get; set; } = new();
}

public static class ClubServer
{
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public static void Main(string[] args) => Create(args).Run();

    /// <summary>
    /// args: the data file (else data.json beside the server), then --port N (else 5080; 0 takes a free one).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var hasFile = args.Length > 0 && !args[0].StartsWith("--");
        var file = hasFile ? args[0] : Path.Combine(AppContext.BaseDirectory, "data.json");
        var data = JsonSerializer.Deserialize<ClubData>(File.ReadAllText(file), Json)!;
        var members = data.usuarios;

        var builder = WebApplication.CreateBuilder(hasFile ? args[1..] : args);
        builder.WebHost.UseUrls("http://127.0.0.1:" + (builder.Configuration["port"] ?? "5080"));
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton(data);
        var app = builder.Build();

        Member? Find(int id) => members.Find(m => m.id == id);
        Member Posted(HttpRequest request) =>
            JsonSerializer.Deserialize<Member>(request.Form["usuario"].ToString(), Json)!;
        IResult Unknown(int id) => Results.Text("Usuário " + id + " não encontrado", statusCode: 404);
        void Log(string call) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + call);

        app.MapPost("/services/registrar", (HttpRequest request) =>
        {
            var user = Posted(request);
            Log("services/registrar mail=" + user.mail);
            lock (members)
            {
                if (members.Any(m => string.Equals(m.mail, user.mail, StringComparison.OrdinalIgnoreCase)))
                    return Results.Text("O e-mail " + user.mail + " já está cadastrado", statusCode: 409);
                user.id = members.Select(m => m.id).DefaultIfEmpty(0).Max() + 1;
                user.puntos = 0;
                members.Add(user);
            }
            return Results.Json(user, Json);
        });

        app.MapGet("/services/login", (string username, string password) =>
        {
            Log("services/login username=" + username);
            var member = members.Find(m => string.Equals(m.mail, username, StringComparison.OrdinalIgnoreCase) && m.password == password);
            return Results.Json(member, Json);
        });

        app.MapPost("/services/actualizarPerfil", (HttpRequest request) =>
        {
            var user = Posted(request);
            Log("services/actualizarPerfil id=" + user.id);
            lock (members)
            {
                var member = Find(user.id);
                if (member == null)
                    return Unknown(user.id);
                member.nombre = user.nombre;
                member.apellido = user.apellido;
                member.password = user.password;
                member.fechaNacimiento = user.fechaNacimiento;
                return Results.Json(member, Json);
            }
        });

        app.MapGet("/services/findPerfil", (int idUsuario) =>
        {
            Log("services/findPerfil idUsuario=" + idUsuario);
            return Results.Json(Find(idUsuario), Json);
        });

        app.MapGet("/services/findPuntosBy", (int idUsuario) =>
        {
            Log("services/findPuntosBy idUsuario=" + idUsuario);
            var member = Find(idUsuario);
            return member == null
                ? Unknown(idUsuario)
                : Results.Json(member.puntos, Json);
        });

        app.MapGet("/services/findNovedades", () =>
        {
            Log("services/findNovedades");
            return Results.Json(data.novedades, Json);
        });

        app.MapGet("/services/findDescuentos", () =>
        {
            Log("services/findDescuentos");
            return Results.Json(data.descuentos, Json);
        });

        app.MapGet("/services/sendToken", (int idUsuario, string token) =>
        {
            Log("services/sendToken idUsuario=" + idUsuario + " token=" + token);
            var member = Find(idUsuario);
            if (member == null)
                return Unknown(idUsuario);
            member.token = token;
            return Results.Json("OK", Json);
        });

        return app;
    }
}
