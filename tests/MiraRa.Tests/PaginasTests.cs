/*
 * Pruebas de las páginas (bunit), con los servicios que registra el anfitrión.
 */
using Bunit;
using CurrieTechnologies.Razor.Clipboard;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.Extensions.DependencyInjection;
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
    }
}
