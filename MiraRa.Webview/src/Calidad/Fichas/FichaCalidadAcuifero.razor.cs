/*
 * Lets the user pick a pollutant and edit the aquifer's reference quality series for it, starting
 * on the first pollutant whose code is above 1.
 */
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using System.Linq;

namespace MiraRa.Webview.Pages.Calidad.Fichas
{
    public partial class FichaCalidadAcuifero 
    {
        [Parameter]
        public XDElemento Elemento { get; set; }

        int? tipoValor2;

        protected override void OnInitialized()
        {
            // When no such pollutant exists, tipoValor2 stays null.
            if (Listas.QContaminantes.Any(o => o.CodContaminante > 1))
                tipoValor2 = Listas.QContaminantes.FirstOrDefault(o => o.CodContaminante > 1).CodContaminante;
            base.OnInitialized();
        }

        
    }
}
