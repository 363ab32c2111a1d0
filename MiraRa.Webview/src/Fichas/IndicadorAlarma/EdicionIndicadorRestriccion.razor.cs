/*
 * Backs the grid page that lists the scenario's restriction-indicator elements, which it filters
 * from the project scenario's shared element list. Adding, editing and deleting all change that
 * shared list directly. Each then reloads the grid and asks Blazor to re-render, so the filtered
 * view shows the change. Adding puts the new element into the list before its dialog opens, so it
 * stays in the list whatever happens in the dialog.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public partial class EdicionIndicadorRestriccion
    {
        [Inject] DialogService dialogo { get; set; }
        [Inject] MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }
        RadzenDataGrid<XDElemento> grid;
        async Task btnEditarAsync(XDElemento current)
        {

            await dialogo.OpenAsync<FichaIndicadorRestriccion>("Editar Indicador Restricción", new Dictionary<string, object>() { { "Elemento", current }, }, new DialogOptions() { ShowClose = false, Height = "600px", Width = "1015px" });
            // OpenAsync only returns once the dialog closes, so this reload sees whatever the
            // dialog changed in the element.
            await grid.Reload();
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });

        }
        async Task btnEliminarAsync(XDElemento current)
        {
            if (await dialogo.Confirm($"Está seguro que quiere eliminar el indicador: {current.NomElem}", "Eliminar", new ConfirmOptions() { OkButtonText = "Sí", CancelButtonText = "No" }) == true)
            {
                proyecto.Escenario.ListaElementos.Remove(current);
                // Restriction rules whose CodCorreccion equals the deleted element's code are
                // removed with it, so no rule is left pointing at an indicator that is gone.
                proyecto.Escenario.XDIARestricciones.RemoveAll(o => o.CodCorreccion == current.CodElemento);
                await grid.Reload();
                await InvokeAsync(() =>
                {
                    StateHasChanged();
                });
            }
        }

        async Task btnAddAsync()
        {

            // The code is one more than the highest CodElemento across every element type, e.g.
            // existing codes 3, 7 and 12 give 13.
            XDElemento Nuevo = new() { CodElemento = (proyecto.Escenario.ListaElementos?.Select(o => o.CodElemento).DefaultIfEmpty().Max() ?? 0) + 1, CodTipoElem = eTipoElemento.IndicadorRestricción };
            // NumUser is numbered only among restriction indicators, e.g. existing values 1 and 2
            // give 3 and the name "Indicador restricción nº 3".
            Nuevo.NumUser = (proyecto.Escenario.ListaElementos?.Where(o => o.CodTipoElem == eTipoElemento.IndicadorRestricción).Max(o => o.NumUser) ?? 0) + 1;
            Nuevo.NomElem = $"Indicador restricción nº {Nuevo.NumUser}";
            proyecto.Escenario.ListaElementos.Add(Nuevo);
            await dialogo.OpenAsync<FichaIndicadorRestriccion>("Nuevo Indicador Restricción", new Dictionary<string, object>() { { "Elemento", Nuevo }, }, new DialogOptions() { ShowClose = false, Height = "600px", Width = "1015px" });
            await grid.Reload();
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }
        void RowSelect(XDElemento fila)
        {
        }
        /// <summary>
        /// A double-click runs the same flow as the row's edit button.
        /// </summary>
        async Task RowDblClickAsync(DataGridRowMouseEventArgs<XDElemento> fila)
        {
            await btnEditarAsync(fila.Data);
        }
    }
}
