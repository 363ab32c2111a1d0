/*
 * Builds the chart visibility choices for elements and result types from stored selections. Every
 * element starts visible, and only a stored entry with Ver false hides it. Result types start from
 * a default set that is all hidden; the EAU program has a larger set than the others. Stored type
 * selections then override these defaults or add new keys, so a type that is in neither has no
 * key.
 */
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using aqtComunes;
using System.Collections.Generic;
using System.Linq;

namespace aqtResultados
{
    internal class Seleccionresultados
    {
        internal Dictionary<eTipoResultado, bool> OpcGrafTipo { get; set; }
        internal Dictionary<int, bool> OpcGrafElem { get; set; }

        internal Seleccionresultados()
        {
            OpcGrafElem = new Dictionary<int, bool>();
            foreach (var e in Listas.ListaElementos)
            {
                var o1 = Listas.Rs_SeleccionGraficosElementos
                    .FirstOrDefault(o => o.CodElemento == e.CodElemento);
                // Only the first stored entry for an element counts; an element with no entry is
                // shown.
                bool ok = o1 == null || o1.Ver;
                // Dictionary.Add throws on a repeated key, so element codes in
                // Listas.ListaElementos must be unique.
                OpcGrafElem.Add(e.CodElemento, ok);
            }

            if (Comm.MiPrograma == ECodModelo.EAU)
            {
                OpcGrafTipo = new Dictionary<eTipoResultado, bool>() { 
                { eTipoResultado.VolIni, false},
                { eTipoResultado.VolFin , false},
                { eTipoResultado.VolMin , false},
                { eTipoResultado.VolMax , false},
                { eTipoResultado.VolNor , false},
                { eTipoResultado.IdEmbalsesRiego , false},
                { eTipoResultado.IdEmbalsesAbast , false},
                { eTipoResultado.IdRestoEmbalses , false},
                { eTipoResultado.cauCaptado , false},
                { eTipoResultado.cauCaptKO , false},
                { eTipoResultado.EntradasRio , false},
                { eTipoResultado.DemArtifRec , false},
                { eTipoResultado.Aportaciones , false},
                { eTipoResultado.Efluentes , false},
                { eTipoResultado.Retornos , false},
                { eTipoResultado.Paso, false },
                { eTipoResultado.DemUrbana , false},
                { eTipoResultado.DemInd , false},
                { eTipoResultado.DemAgrarias , false},
                { eTipoResultado.DemUrbProg , false},
                { eTipoResultado.DemIndProg , false},
                { eTipoResultado.Coste , false},
                { eTipoResultado.Garantia , false},
                { eTipoResultado.pLlenadoPV , false},
            };
            }
            else
            {
                OpcGrafTipo = new Dictionary<eTipoResultado, bool>() {
                { eTipoResultado.Aportaciones , false},
                { eTipoResultado.Efluentes , false},
                { eTipoResultado.Retornos , false},
                { eTipoResultado.Paso, false },
            };
            }
            foreach (RS_SeleccionGraficosTipo rs in Listas.Rs_SeleccionGraficosTipo)
            {
                // When stored entries repeat a result type, the last one wins.
                if (OpcGrafTipo.ContainsKey(rs.CodTipoResultado)) OpcGrafTipo[rs.CodTipoResultado] = rs.Ver;
                else OpcGrafTipo.Add(rs.CodTipoResultado, rs.Ver);
            }
        }
    }
}
