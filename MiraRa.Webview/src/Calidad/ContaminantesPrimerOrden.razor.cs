/*
 * Backs the first-order pollutant table. Rows edit entries of the shared Listas.QContaminantes,
 * and Nuevo is bound to the add row. Nuevo is given a code, appended, then replaced by a fresh
 * entry.
 */
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;
using System.Threading.Tasks;

namespace MiraRa.Webview.Pages.Calidad
{
    public partial class ContaminantesPrimerOrden
    {
        [Parameter] public bool Simulacion { get; set; } = true;
        public Q_Contaminantes Nuevo { get; set; } = new Q_Contaminantes() { NombreContaminante = "" };
        private RadzenTextBox ElementNombre;

        private void btnRemoveSeriesTiempo(Q_Contaminantes contaminante)
        {
            if (contaminante != null)
            { Listas.QContaminantes.Remove(contaminante); }
        }

        private async Task btnAddSeriesTiempoAsync()
        {
            if (Nuevo != null)
            {
                // With 3 pollutants listed, the new code is 13, or the next one not in use; the
                // table shows only codes of 10 or more.
                Nuevo.CodContaminante = Listas.QContaminantes.Count + 10;
                while (Listas.QContaminantes.Any(o => o.CodContaminante == Nuevo.CodContaminante)) Nuevo.CodContaminante++;
                Listas.QContaminantes.Add(Nuevo);
                // A new instance keeps later typing from changing the entry just added.
                Nuevo = new Q_Contaminantes();
                Nuevo.NombreContaminante = "";
                await ElementNombre.Element.FocusAsync();
            }
        }
    }
}
