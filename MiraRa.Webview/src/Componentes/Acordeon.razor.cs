/*
 * Renders a collapsible section: a clickable header with an arrow and the title, a small refresh
 * button, an optional count badge, and the child content below them while expanded. Clicking the
 * header flips Collapsed inside the component. The refresh button forwards clicks to the parent's
 * Refresh callback and shows a busy state taken from IsBusy. The badge colour comes from
 * DameAlert, which reads Value as an integer.
 */
#nullable disable
#pragma warning disable 1591

namespace MiraRa.Webview.Pages.Componentes
{
    using MiraRa.Compartido;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Radzen;
    using Radzen.Blazor;
    using System;

    public class Acordeon : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Contenido 
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public Microsoft.AspNetCore.Components.RenderFragment ChildContent { get; set; }
       
        /// <summary>
        /// Indica si esta plegado o desplegado
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public bool Collapsed { get; set; }

        /// <summary>
        /// Titulo
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public string Title { get; set; }

        /// <summary>
        /// valor numerico al final del titulo
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public string Value { get; set; }

        /// <summary>
        /// evento refresca
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public Microsoft.AspNetCore.Components.EventCallback Refresh { get; set; }

        /// <summary>
        /// Refresh ocupado
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public bool IsBusy { get; set; }

        /// <summary>
        /// Changes Collapsed only inside this component; because it is a parameter, a parent
        /// re-render that passes Collapsed again overwrites the toggled state.
        /// </summary>
        private void Toggle()
        {
            Collapsed = !Collapsed;
        }

               
        /// <summary>
        /// Picks the badge class: any integer above zero gives badge-danger, and everything else
        /// gives badge-success. For example, "3" is danger and "0" or "-2" is success. Text such as
        /// "n/a", or a number too large for int, makes int.Parse throw, and the catch falls back to
        /// success.
        /// </summary>
        private string DameAlert(string Value)
        {
            if (!string.IsNullOrEmpty(Value))
            {
                try
                {
                    if (int.Parse(Value) > 0)
                        return "badge-danger";

                    return "badge-success";
                }
                catch (Exception)
                {
                    return "badge-success";
                }
            }

            return "badge-success";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "collapsable");
            builder.AddAttribute(2, "style", "cursor: pointer;");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "title");
            // Only the title div carries the click handler, and the refresh button and badge sit
            // in sibling divs, so clicking them does not fold the section.
            builder.AddAttribute(5, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
            // The arrow points right when folded and down when open; the two markups use separate
            // sequence numbers because only one branch renders each time.
            if (Collapsed)
                builder.AddMarkupContent(6, "<span class=\"oi oi-chevron-right mr-1\">▶</span>");
            else
                builder.AddMarkupContent(7, "<span class=\"oi oi-chevron-bottom mr-1\">▼</span>");
            builder.AddContent(8, Title);
            builder.AddMarkupContent(9, "\r\n        <span></span>");
            builder.CloseElement();

            builder.AddMarkupContent(10, "\r\n    ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "value ml-2 paddingLeft");
            builder.OpenComponent<RadzenButton>(13);
            // Wraps the parent's callback with this component as receiver, so this component also
            // re-renders after the parent's handler finishes.
            builder.AddAttribute(14, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, Refresh));
            builder.AddAttribute(15, "IsBusy", IsBusy);
            builder.AddAttribute(16, "Icon", "refresh");
            builder.AddAttribute(17, "ButtonStyle", ButtonStyle.Light);
            builder.AddAttribute(18, "Size", ButtonSize.ExtraSmall);
            builder.CloseComponent();
            builder.CloseElement();

            // The badge is left out entirely for null or empty Value, so DameAlert only ever
            // receives non-empty text from here.
            if (!string.IsNullOrEmpty(Value))
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "value ml-2");
                builder.OpenElement(21, "h5");
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", "badge " + DameAlert(Value) + " ml-2");
                builder.AddContent(24, Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            // While folded, ChildContent is removed from the tree rather than hidden, so its
            // components are disposed and built again on each expand.
            if (!Collapsed)
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "collapsable-panel");
                builder.AddContent(27, ChildContent);
                builder.CloseElement();
            }
        }
    }
}
