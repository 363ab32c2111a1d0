/*
 * A WinForms control that shows one Blazor page of MiraRa.Webview (T: Mapa, MenuInicial,
 * DatosGeneralesSimulacion, SeriesTemporales) in a BlazorWebView, with the services the pages
 * inject: the shell's Proyecto (one for all the pages), Radzen's dialog services, the clipboard and
 * localization, and a RadzenDialog for the dialogs of every page but the map, which renders its own.
 * stubs/WebviewHost registers the same set for the pages on Linux.
 */
using System.Windows.Forms;
using CurrieTechnologies.Razor.Clipboard;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.WindowsForms;
using Microsoft.Extensions.DependencyInjection;
using MiraRa.Compartido.Proyecto;
using Radzen;

namespace MiraRa.Webview.UserControls
{
    public class Pagina<T> : UserControl where T : IComponent
    {
        private readonly BlazorWebView blazorWebView;

        public Pagina(Proyecto proyecto)
        {
            var services = new ServiceCollection();
            services.AddWindowsFormsBlazorWebView();
            services.AddSingleton(proyecto);
            services.AddScoped<DialogService>();
            services.AddScoped<NotificationService>();
            services.AddScoped<TooltipService>();
            services.AddScoped<ContextMenuService>();
            services.AddScoped<ClipboardService>();
            services.AddLocalization();

            blazorWebView = new BlazorWebView
            {
                Dock = DockStyle.Fill,
                HostPage = @"wwwroot\index.html",
                Services = services.BuildServiceProvider()
            };
            blazorWebView.RootComponents.Add<T>("#app");
            // Los diálogos de la página se muestran en un RadzenDialog; el mapa pinta el suyo.
            if (typeof(T) != typeof(MiraRa.Webview.Pages.Mapa))
                blazorWebView.RootComponents.Add<Radzen.Blazor.RadzenDialog>("#dialogo");
            Controls.Add(blazorWebView);
        }
    }
}
