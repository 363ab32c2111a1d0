/*
 * Anfitrión en Linux de las páginas Blazor de MiraRa: hace lo que la ventana de escritorio y
 * Pagina<T> hacen por ellas (un Proyecto para el proceso, servicios de Radzen, portapapeles,
 * localización, páginas raíz y menú del proyecto) sobre ASP.NET Core (Blazor Server).
 * Uso: dotnet run --project stubs/WebviewHost -- [modelo.mirara] [--urls http://localhost:5000]
 */
using CurrieTechnologies.Razor.Clipboard;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Rewrite;
using Radzen;
using WebviewHost;
using WebviewHost.Componentes;

// El primer argumento, si no es una opción, es el modelo a abrir, como en Main_Load.
var modelo = args.Length > 0 && !args[0].StartsWith("--") ? args[0] : null;
var opciones = modelo == null ? args : args[1..];

// explorer.exe y el programa que abre los .aqv son los sustitutos de la carpeta programas.
var programas = Path.Combine(AppContext.BaseDirectory, "programas");
Environment.SetEnvironmentVariable("PATH", programas + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

// Como Main_Load, la cultura sale del idioma guardado (Settings.Idioma, "es" por omisión).
var idioma = new System.Globalization.CultureInfo(File.Exists(Program.ArchivoIdioma) ? File.ReadAllText(Program.ArchivoIdioma) : "es");
System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = idioma;

var builder = WebApplication.CreateBuilder(opciones);
builder.WebHost.UseStaticWebAssets();
// Una sola ventana: el circuito de una página cerrada o recargada no se guarda, y sus componentes
// dejan de atender los eventos del Proyecto del proceso.
builder.Services.AddRazorComponents().AddInteractiveServerComponents(o => o.DisconnectedCircuitMaxRetained = 0);
builder.Services.AddSingleton(new Proyecto { MRU = Anfitrion.LeerMRU() });
builder.Services.AddScoped<DialogService>();
builder.Services.AddScoped<NotificationService>();
builder.Services.AddScoped<TooltipService>();
builder.Services.AddScoped<ContextMenuService>();
builder.Services.AddScoped<ClipboardService>();
builder.Services.AddLocalization();

var app = builder.Build();
// Las páginas piden sus iconos en img/, junto a la página anfitriona; están en los archivos de 014.
app.UseRewriter(new RewriteOptions().AddRewrite("^img/(.*)", "_content/MiraRa.Webview/img/$1", true));
app.UseStaticFiles();
app.UseAntiforgery();
app.MapRazorComponents<Documento>().AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(MiraRa.Webview.Pages.Mapa).Assembly);

if (!string.IsNullOrEmpty(modelo))
    Anfitrion.AbrirAlIniciar(app.Services.GetRequiredService<Proyecto>(), Path.GetFullPath(modelo));

app.Lifetime.ApplicationStarted.Register(() =>
    Console.WriteLine("MiraRa: abra en el navegador " + string.Join(" ", app.Urls)));
app.Run();

public partial class Program
{
    /// <summary>Donde se guarda el idioma elegido en el menú Ayuda (My.Settings.Idioma en la ventana de escritorio).</summary>
    public static string ArchivoIdioma => Path.Combine(Anfitrion.CarpetaAjustes, "idioma.txt");
}
