/*
 * Stands in for the LeafletMap component of the BlazorLeaflet fork used by Mapa (not in the package
 * registry): a div filling its container where the given Map is created after the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Threading.Tasks;

namespace BlazorLeaflet
{
    public class LeafletMap : ComponentBase, System.IAsyncDisposable
    {
        [Parameter] public Map Map { get; set; }

        private ElementReference contenedor;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Map?.Id);
            builder.AddAttribute(2, "style", "height:100%;width:100%;");
            builder.AddElementReferenceCapture(3, value => contenedor = value);
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && Map != null)
            {
                await Map.IniciarAsync(contenedor);
            }
        }

        public ValueTask DisposeAsync() => Map?.LiberarAsync() ?? ValueTask.CompletedTask;
    }
}
