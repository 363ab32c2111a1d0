/*
 * Receives the element and reservoir from the parent panel. NumCurvas reads and writes the
 * reservoir's count of target-volume curves and re-renders after each write.
 */
using Microsoft.AspNetCore.Components;
using MiraRa.Webview.Pages.Componentes;

namespace MiraRa.Webview.Pages.Fichas.Embalse
{
    public partial class FichaEmbalseVolObjetivo
    {
        public int? NumCurvas
        {
            get { return Embalse.VolumenesObjetivo; }
            set
            {
                Embalse.VolumenesObjetivo = value;
                // InvokeAsync runs StateHasChanged on the renderer's dispatcher, whatever thread
                // the setter runs on.
                InvokeAsync(() =>
                {
                    StateHasChanged();
                });
            }
        }
        [Parameter]
        public MiraRa.CSV.XDElemento Elemento { get; set; }
        [Parameter] 
        public MiraRa.CSV.XDEmbalses Embalse { get; set; }
    }
}
