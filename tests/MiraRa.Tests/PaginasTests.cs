/*
 * Pruebas de las páginas (bunit), con los servicios que registra el anfitrión.
 */
using System.Collections;
using System.Globalization;
using Bunit;
using CurrieTechnologies.Razor.Clipboard;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Fichas.Embalse;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Radzen;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class PaginasTests
    {
        /// <summary>Contexto con los servicios que las páginas inyectan, como en stubs/WebviewHost.</summary>
        public static BunitContext Contexto(Proyecto proyecto)
        {
            // Las ejecuciones y los diálogos acaban en otro hilo: en CI la espera de un segundo no basta.
            BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(15);
            var ctx = new BunitContext();
            ctx.JSInterop.Mode = JSRuntimeMode.Loose;
            ctx.Services.AddSingleton(proyecto);
            ctx.Services.AddScoped<DialogService>();
            ctx.Services.AddScoped<NotificationService>();
            ctx.Services.AddScoped<TooltipService>();
            ctx.Services.AddScoped<ContextMenuService>();
            ctx.Services.AddScoped<ClipboardService>();
            ctx.Services.AddLocalization();
            return ctx;
        }

        [Fact]
        public void MenuInicialMuestraLosProyectosRecientesYLosAbre()
        {
            var proyecto = new Proyecto { MRU = new() { "/datos/uno.mirara", "/datos/dos.mirara" } };
            var pedidos = new List<(eFuncionMenus, string)>();
            proyecto.Menu += (f, o) => pedidos.Add((f, o));
            using var ctx = Contexto(proyecto);

            var menu = ctx.Render<MenuInicial>();

            var entradas = menu.FindAll(".rz-navigation-item-text").Select(e => e.TextContent).ToList();
            Assert.Contains("/datos/uno.mirara", entradas);
            Assert.Contains("/datos/dos.mirara", entradas);
            menu.FindAll(".rz-navigation-item-wrapper").Single(e => e.TextContent.Contains("/datos/dos.mirara")).Click();
            Assert.Equal((eFuncionMenus.Abrir, "/datos/dos.mirara"), pedidos.Single());
        }

        /// <summary>
        /// Los idiomas del menú Ayuda (inglés, francés, turco): TX y QTX tienen en cada uno todos sus
        /// textos, y la ficha del embalse sus nombres traducidos, en la cultura que elige el anfitrión.
        /// </summary>
        [Fact]
        public void CadaIdiomaDelMenuTieneSusTextos()
        {
            using var ctx = Contexto(new Proyecto());
            var localizador = ctx.Services.GetRequiredService<IStringLocalizer<FichaEmbalse>>();
            var cultura = CultureInfo.CurrentUICulture;
            try
            {
                foreach (var idioma in new[] { "en", "fr", "tr" })
                {
                    foreach (var textos in new[] { Textos.TX.ResourceManager, AqtCal.Comunes.QTX.ResourceManager })
                    {
                        var neutros = textos.GetResourceSet(CultureInfo.InvariantCulture, true, false).Cast<DictionaryEntry>().Select(e => (string)e.Key);
                        var propios = textos.GetResourceSet(new CultureInfo(idioma), true, false);
                        Assert.NotNull(propios);
                        Assert.Equal(neutros.Order(), propios.Cast<DictionaryEntry>().Select(e => (string)e.Key).Order());
                    }
                    CultureInfo.CurrentUICulture = new CultureInfo(idioma);
                    Assert.NotEqual("Parámetros", localizador["Parámetros.Text"]);
                    Assert.False(localizador["Parámetros.Text"].ResourceNotFound);
                }
            }
            finally
            {
                CultureInfo.CurrentUICulture = cultura;
            }
        }
    }
}
