/*
 * Stands in for the package Microsoft.AspNetCore.Components.WebView.WindowsForms, which the package
 * registry does not serve. Only what Pagina<T> of the desktop shell uses: a WinForms control
 * BlazorWebView with HostPage, Services and RootComponents (RootComponent, Add<T>), and
 * AddWindowsFormsBlazorWebView() to register the webview services. The control renders nothing:
 * the renderer over WebView2 is not rebuilt here, so the pages show only in the real package or
 * in stubs/WebviewHost.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Components.WebView.WindowsForms
{
    /// <summary>
    /// Control que alojaría las páginas Blazor; guarda la página anfitriona, los servicios y las
    /// componentes raíz, y no dibuja nada.
    /// </summary>
    public class BlazorWebView : ContainerControl
    {
        public BlazorWebView()
        {
            RootComponents = new RootComponentsCollection();
        }

        /// <summary>
        /// Ruta de la página HTML anfitriona (p. ej. wwwroot\index.html)
        /// </summary>
        [DefaultValue(null)]
        public string HostPage { get; set; }

        /// <summary>
        /// Servicios de los que las páginas toman lo que inyectan
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IServiceProvider Services { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RootComponentsCollection RootComponents { get; }
    }

    /// <summary>
    /// Componentes raíz del control, cada una con su selector HTML
    /// </summary>
    public class RootComponentsCollection : ObservableCollection<RootComponent>
    {
    }

    public class RootComponent
    {
        public RootComponent(string selector, Type componentType, IDictionary<string, object> parameters)
        {
            if (!typeof(IComponent).IsAssignableFrom(componentType))
                throw new ArgumentException(componentType + " no es una componente", nameof(componentType));
            Selector = selector;
            ComponentType = componentType;
            Parameters = parameters;
        }

        public string Selector { get; }

        public Type ComponentType { get; }

        public IDictionary<string, object> Parameters { get; }
    }

    public static class RootComponentCollectionExtensions
    {
        /// <summary>
        /// Añade la componente TComponent en el elemento del selector
        /// </summary>
        public static void Add<TComponent>(this RootComponentsCollection components, string selector, IDictionary<string, object> parameters = null) where TComponent : IComponent
        {
            components.Add(new RootComponent(selector, typeof(TComponent), parameters));
        }
    }

    public static class BlazorWebViewServiceCollectionExtensions
    {
        /// <summary>
        /// Registra los servicios comunes de las vistas web de Blazor
        /// </summary>
        public static IServiceCollection AddWindowsFormsBlazorWebView(this IServiceCollection services)
        {
            return services.AddBlazorWebView();
        }
    }
}
