/*
 * Provides the data behind the reservoir seepage panel. It supplies the project's aquifer list to
 * the destination dropdown. It also decides, from the chosen destination's element type, whether
 * the elemental-action dropdown appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;

namespace MiraRa.Webview.Pages.Fichas.Embalse
{
    public partial class FichaEmbalseFiltracion
    {
        [Parameter]
        public MiraRa.CSV.XDEmbalses Embalse { get; set; }

        private IEnumerable<MiraRa.CSV.XDElemento> DameAcuiferos()
        {
            return proyecto.Escenario.ListaAcuiferos();
        }

        private bool ElegirAccionElemental(int? CodAcuifero)
        {
            if (CodAcuifero != null)
            {
                try
                {
                    // Only Acuifero, ZonaRegadio and ManantialExportacion destinations return
                    // true; a null code or any other type returns false.
                    MiraRa.CSV.eTipoElemento tipoElemento = proyecto.Escenario.ListaAcuiferos().First(o => o.CodElemento == CodAcuifero).CodTipoElem;
                    if (tipoElemento == MiraRa.CSV.eTipoElemento.Acuifero)
                        return true;
                    if (tipoElemento == MiraRa.CSV.eTipoElemento.ZonaRegadio)
                        return true;
                    if (tipoElemento == MiraRa.CSV.eTipoElemento.ManantialExportacion)
                        return true;
                }
                catch (Exception)
                {
                    // First throws when no listed element has the code, so an unknown code hides
                    // the action dropdown instead of breaking the render.
                    return false;
                }
            }
            return false;
        }
    }
}
