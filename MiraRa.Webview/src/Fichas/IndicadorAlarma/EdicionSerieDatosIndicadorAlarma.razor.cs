/*
 * Shows the alarm-indicator series as a working list filtered from Listas.ListaElementos, with a
 * pending Nuevo element bound to the blank last row. Every add or remove first changes the shared
 * list and then rebuilds Elementos, because the ToList copy would otherwise go stale. Adding
 * inserts the pending element, waits for its edit dialog to close, and only then rebuilds Elementos
 * and prepares a fresh pending element, numbered after the series now shown.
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
    public partial class EdicionSerieDatosIndicadorAlarma
    {
        [Inject] DialogService dialogo { get; set; }
        List<XDElemento> Elementos { get; set; }
        XDElemento Nuevo { get; set; }
        protected override void OnInitialized()
        {
            base.OnInitialized();

            Elementos = Listas.ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.SerieXD_IA).ToList();
            NuevoElemento();
        }

        void NuevoElemento()
        {
            // The code is one above the highest CodElemento across all types, 1 in an empty model.
            // NumUser is the number of series already shown, e.g. 2 series give 2.
            Nuevo = new() { CodElemento = (Listas.ListaElementos?.Select(o => o.CodElemento).DefaultIfEmpty().Max() ?? 0) + 1, CodTipoElem = eTipoElemento.SerieXD_IA, NomElem = "Nueva serie", NumUser = Elementos.Count };
        }
        void btnRemoveSerie(XDElemento item)
        {
            Listas.ListaElementos.Remove(item);
            Elementos = Listas.ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.SerieXD_IA).ToList();
        }

        async Task btnAddAsync()
        {

            Listas.ListaElementos.Add(Nuevo);
            await btnEditAsync(Nuevo);

            Elementos = Listas.ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.SerieXD_IA).ToList();
            NuevoElemento();
        }
        async Task btnEditAsync(XDElemento item)
        {
            await dialogo.OpenAsync<MiraRa.Webview.Pages.Fichas.Aportacion.FichaAportacion>(item.NomElem, new Dictionary<string, object>() { { "Elemento", item } }, new DialogOptions() { Draggable = false, Resizable = true, Width = "700px", Height = "800px" });
        }

    }
}
