/*
 * Maps each result kind to its display text from Textos.TX. Several kinds reuse one text: DmFil
 * and filtracion both give TX.filtracion, Caudal and SmCaudal give TX.Caudal, and Bombeo and
 * Bmmensual give TX.Bombeo.
 */
using Textos;
using System.Collections.Generic;
using MiraRa.CSV;

namespace MiraRa.Compartido
{
    public static class TextoResultados
    {
        /// <summary>
        /// The texts are read once, when the type is first used, so later changes to what Textos.TX
        /// returns never reach this dictionary. Because several kinds share a text, looking up a
        /// kind from its text is ambiguous. A key added twice makes the initializer's Add throw on
        /// first use. The indexer throws KeyNotFoundException for an unlisted kind, which
        /// TryGetValue avoids. The field is public and not readonly, so every caller shares, and
        /// can alter, the one instance.
        /// </summary>
        public static Dictionary<eTipoResultado, string> Descr = new Dictionary<eTipoResultado, string>
        {
            { eTipoResultado.aportacion , Textos.TX.Aportacion},
            { eTipoResultado.caudalentrada , Textos.TX.Caudalentrada},
            { eTipoResultado.caudalsalida, Textos.TX.Caudalsalida},
            { eTipoResultado.evaporacion, Textos.TX.Evaporacion},
            { eTipoResultado.filtracion , Textos.TX.filtracion},
            { eTipoResultado.precipitacion, Textos.TX.Precipitacion },
            { eTipoResultado.vertido, Textos.TX.Vertido },
            { eTipoResultado.volumen, Textos.TX.Volumen},

            { eTipoResultado.dotacion , Textos.TX.dotacion},
            { eTipoResultado.suministro, Textos.TX.suministro },
            { eTipoResultado.deficit , Textos.TX.deficit},

            { eTipoResultado.Bombeo , Textos.TX.Bombeo},
            { eTipoResultado.DmFil , Textos.TX.filtracion},
            { eTipoResultado.DmSuComp , Textos.TX.Suministroparcela },
            { eTipoResultado.DmDcDefCult  , Textos.TX.DcDefCultivo },
            { eTipoResultado.DtRetorno  , Textos.TX.retorno },

            { eTipoResultado.GscCaudalTurbinadomensual , Textos.TX.Caudalturbinado },
            { eTipoResultado.GscProduccion , Textos.TX.Produccion },
            { eTipoResultado.GscSaltoNetomensual , Textos.TX.Alturasalto },
            { eTipoResultado.Caudal , Textos.TX.Caudal },

            { eTipoResultado.GscCMensual , Textos.TX.Caudalminimo },
            { eTipoResultado.GscFiltMensual , Textos.TX.Filtración },
            { eTipoResultado.Deficitmensual , Textos.TX.caudalminimodeficit },

            { eTipoResultado.SmVPresa , Textos.TX.Volumenalmacenado },
            { eTipoResultado.SmParContReal , Textos.TX.Parametrocontrol1 },
            { eTipoResultado.SmAccElem  , Textos.TX.Accionelemental },
            { eTipoResultado.SmImposib  , Textos.TX.Detraccionimposible },
            { eTipoResultado.SmCkSal  , Textos.TX.Salidasistema },

            { eTipoResultado.Bmmensual  , Textos.TX.Bombeo },
            { eTipoResultado.SmV , Textos.TX.Volumen1 },
            { eTipoResultado.SmCocorr , Textos.TX.Coeficientecorrectorasignacion},
            { eTipoResultado.SmCapcond , Textos.TX.Capacidadconduccion },
            { eTipoResultado.SmCaudal , Textos.TX.Caudal },
        };
    }
}
