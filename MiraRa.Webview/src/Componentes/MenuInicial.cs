/*
 * Builds the start screen by hand with a RenderTreeBuilder: first a Radzen menu, then a raw HTML
 * block holding an iframe. Each menu item passes the user's choice to the injected Proyecto
 * through OnMenu, together with an eFuncionMenus value and a string. The generic New, Open and
 * Exit items pass an empty string. Recent-project entries pass their own text. The menu is rebuilt
 * from proyecto.MRU on each render, so it lists whatever that collection holds at that moment.
 */
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System.Linq;
using Textos;

namespace MiraRa.Webview.Pages.Componentes
{
    public class MenuInicial : ComponentBase
    {
        /// <summary>
        /// Filled by dependency injection before rendering; every click handler below dereferences
        /// it, so Proyecto must be registered in the container.
        /// </summary>
        [Inject]
        public Proyecto proyecto { get; set; }

        /// <summary>
        /// The integer sequence numbers identify frames for Blazor's diffing and must stay fixed
        /// and unique within this method, so a new item needs new numbers rather than reused ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");

            __builder.OpenComponent<RadzenMenu>(1);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<RadzenMenuItem>(3);
                __builder2.AddAttribute(4, "Text", Textos.TX.Nuevo);
                __builder2.AddAttribute(5, "Icon", "add");
                __builder2.AddAttribute(6, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.MenuItemEventArgs>(this, () => {
                    proyecto.OnMenu(MiraRa.Compartido.eFuncionMenus.Crear_Nuevo, "");

                }));
                __builder2.CloseComponent();

                // With recent projects, Open becomes a parent item whose first child opens with an
                // empty path and whose other children list one entry each; with none, Open is a
                // single clickable item.
                if (proyecto.MRU.Any())
                {

                    __builder2.OpenComponent<RadzenMenuItem>(7);
                    __builder2.AddAttribute(8, "Text", Textos.TX.Abrir);
                    __builder2.AddAttribute(9, "Icon", "folder_open");
                    __builder2.AddAttribute(10, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<RadzenMenuItem>(11);
                        __builder3.AddAttribute(12, "Text", Textos.TX.Abrir);
                        __builder3.AddAttribute(13, "Icon", "folder_open");
                        __builder3.AddAttribute(14, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.MenuItemEventArgs>(this, () => {
                            proyecto.OnMenu(MiraRa.Compartido.eFuncionMenus.Abrir, "");
                        }));
                        __builder3.CloseComponent();

                        // foreach gives each iteration its own item variable, so each lambda keeps
                        // its own entry; with two entries, clicking the second sends that second
                        // string to OnMenu.
                        foreach (var item in proyecto.MRU)
                        {
                            __builder3.OpenComponent<RadzenMenuItem>(15);
                            __builder3.AddAttribute(16, "Text", item);
                            __builder3.AddAttribute(17, "Icon", "water");
                            __builder3.AddAttribute(18, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, () => {
                                proyecto.OnMenu(MiraRa.Compartido.eFuncionMenus.Abrir, item);
                            }));
                            __builder3.CloseComponent();
                        }
                    }));
                    __builder2.CloseComponent();
                }
                else
                {
                    __builder2.OpenComponent<RadzenMenuItem>(19);
                    __builder2.AddAttribute(20, "Text", Textos.TX.Abrir);
                    __builder2.AddAttribute(21, "Icon", "folder_open");
                    __builder2.AddAttribute(22, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.MenuItemEventArgs>(this, () => {
                        proyecto.OnMenu(MiraRa.Compartido.eFuncionMenus.Abrir, "");
                    }));
                    __builder2.CloseComponent();

                }
                __builder2.OpenComponent<RadzenMenuItem>(23);
                __builder2.AddAttribute(24, "Text", Textos.TX.Salir);
                __builder2.AddAttribute(25, "Icon", "logout");
                __builder2.AddAttribute(26, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.MenuItemEventArgs>(this, () => {
                    proyecto.OnMenu(MiraRa.Compartido.eFuncionMenus.Salir, "");
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();

            __builder.CloseElement();

            __builder.AddMarkupContent(27, "\r\n");

            // AddMarkupContent inserts this string as HTML rather than escaped text; the iframe
            // takes the full width and a fixed 5000px height.
            __builder.AddMarkupContent(28, "<div><iframe src=\"https://tool-info.example/aqt/geo/\" style=\"width:100%;height:5000px;\"></iframe></div>");
        }
    }
}
