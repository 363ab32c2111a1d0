/*
 * Holds every editable parameter of any network element in one flat class, tagging each property
 * with zero or more marker attributes (Embalse, Demanda, Toma, Bombeo, Recarga, CentralHidro,
 * Subcuenca, Conduccion1 to Conduccion3). Most properties also have a Display label and a
 * Categoria, whose name and number group them. Many references come in pairs: a nullable int code
 * with no marker, and a string or other member that carries the markers. The two halves of a pair
 * are linked only by a trailing comment naming the code. Monthly series are List<ValorMes>,
 * GeometriaEmbalse is a List<tAuxGeomEmb>, and every list starts null because the class has no
 * constructor.
 */
using System.Collections.Generic;
using MiraRa.CSV;
using System.ComponentModel.DataAnnotations;

namespace MiraRa.Compartido
{
    public class SimGes
    {
        /// <summary>
        /// Code side of the infiltration-aquifer pair. It has no Categoria and no marker, so no
        /// element kind is tagged for it, while AcuifInfilt and AcuifInfilt3 both name it as their
        /// source.
        /// </summary>
        [Display(Name = "Acuífero infiltración")]
        public int? pCodAcuifInfilt { get; set; } //Infiltración

        /// <summary>
        /// Infiltration settings tagged for Embalse and Conduccion2 use category number 2, while
        /// the Demanda infiltration properties further down use 1 for the same category name.
        /// </summary>
        [Categoria("Infiltración", 2)]
        [Display(Name = "Acuífero infiltración")]
        [Embalse]
        [Conduccion2]
        public string AcuifInfilt { get; set; } // pCodAcuifInfilt

        [Display(Name = "Acción elemental infiltración")]
        public int? pAccElemInfilt { get; set; } //Infiltración

        [Categoria("Infiltración", 2)]
        [Display(Name = "Acción elemental infiltración")]
        [Embalse]
        [Conduccion2]
        public string AccElemInfilt { get; set; } // pAccElemInfilt

        /// <summary>
        /// The three infiltration coefficients are independent nullable decimals, and null means
        /// unset, which is distinct from 0.
        /// </summary>
        [Categoria("Infiltración", 2)]
        [Display(Name = "Infiltración Coeficiente A")]
        [Embalse]
        [Conduccion2]
        public decimal? pInfCoefA { get; set; }

        [Categoria("Infiltración", 2)]
        [Display(Name = "Infiltración Coeficiente B")]
        [Embalse]
        [Conduccion2]
        public decimal? pInfCoefB { get; set; }

        [Categoria("Infiltración", 2)]
        [Display(Name = "Infiltración Coeficiente C")]
        [Embalse]
        [Conduccion2]
        public decimal? pInfCoefC { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Volumen Incial")]
        [Embalse]
        public decimal? aVInicial { get; set; }

        /// <summary>
        /// One priority number is shared by Embalse, Toma and CentralHidro, while pumping uses the
        /// separate gtNPrioridad2.
        /// </summary>
        [Categoria("General", 1)]
        [Display(Name = "Número de Prioridad")]
        [Embalse]
        [Toma]
        [CentralHidro]
        public int? gtNPrioridad { get; set; }

        /// <summary>
        /// Untagged code of the spill node; its Embalse-tagged text counterpart is NVertidos.
        /// </summary>
        [Categoria("General", 1)]
        [Display(Name = "Código del Nudo de Vertidos")]
        public int? pNVertidos { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Nudo de Vertidos")]
        [Embalse]
        public string NVertidos { get; set; }

        /// <summary>
        /// Declared int? while the other flow limits are decimal?, so fractional release values
        /// cannot be held here.
        /// </summary>
        [Categoria("General", 1)]
        [Display(Name = "Caudal Máximo de Sueltas")]
        [Embalse]
        public int? pQMaxSueltas { get; set; }

        /// <summary>
        /// Carries a Categoria but no marker attribute, so no element kind is tagged for it.
        /// </summary>
        [Categoria("General", 1)]
        [Display(Name = "Columna aportación")]
        public int? CTApoHMA { get; set; }

        /// <summary>
        /// Each entry pairs a month label with an optional value. The reservoir series get category
        /// numbers 3 to 7, so each forms its own group after General (1) and Infiltración (2).
        /// </summary>
        [Categoria("Volumen máximo", 3)]
        [Display(Name = "Volumen máximo")]
        [Embalse]
        public List<ValorMes> VolumenMaximo { get; set; }

        [Categoria("Volumen mínimo", 4)]
        [Display(Name = "Volumen mínimo")]
        [Embalse]
        public List<ValorMes> VolumenMinimo { get; set; }

        [Categoria("Volumen objetivo", 5)]
        [Display(Name = "Volumen objetivo")]
        [Embalse]
        public List<ValorMes> VolumenObjetivo { get; set; }

        [Categoria("Tasa evaporación", 6)]
        [Display(Name = "Tasa evaporación")]
        [Embalse]
        public List<ValorMes> TasaEvaporacion { get; set; }

        /// <summary>
        /// Elevation table for the reservoir, where each tAuxGeomEmb row gives an elevation with
        /// its evaporation surface and stored volume.
        /// </summary>
        [Categoria("Cotas", 7)]
        [Display(Name = "Cotas")]
        [Embalse]
        public List<tAuxGeomEmb> GeometriaEmbalse { get; set; }

        /// <summary>
        /// In the demand-side infiltration pairs, the int codes are untagged and their string
        /// counterparts AcuRecarga and AccionElemRecarga carry Demanda.
        /// </summary>
        [Categoria("Infiltración", 1)]
        [Display(Name = "Acuífero al que recarga")]
        public int? pAcuRecarga { get; set; }

        [Categoria("Infiltración", 1)]
        [Display(Name = "Acuífero al que recarga")]
        [Demanda]
        public string? AcuRecarga { get; set; } // pAcuRecarga

        [Categoria("Infiltración", 1)]
        [Display(Name = "Acción elemental recarga")]
        public int? pAccElemRecarga { get; set; }

        [Categoria("Infiltración", 1)]
        [Display(Name = "Acción elemental recarga")]
        [Demanda]
        public string? AccionElemRecarga { get; set; } // pAccElemRecarga


        /// <summary>
        /// Pumping pairs follow the same code-and-text scheme. AccElemBombeo and ParContBombeo are
        /// tagged for both Demanda and Bombeo, and AcuBombeo only for Demanda.
        /// </summary>
        [Categoria("Bombeo", 2)]
        [Display(Name = "Acuífero del que bombea")]
        public int? pAcuBombeo { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Acuífero del que bombea")]
        [Demanda]
        public string? AcuBombeo { get; set; } // pAcuBombeo

        [Categoria("Bombeo", 2)]
        [Display(Name = "Acción elemental bombeo")]
        public int? pAccElemBombeo { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Acción elemental bombeo")]
        [Demanda]
        [Bombeo]
        public string? AccElemBombeo { get; set; } // pAccElemBombeo

        [Categoria("Bombeo", 2)]
        [Display(Name = "Parámetro control bombeo")]
        public int? pParContBombeo { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Parámetro control bombeo")]
        [Demanda]
        [Bombeo]
        public string? ParContBombeo { get; set; } // pParContBombeo

        [Categoria("Bombeo", 2)]
        [Display(Name = "Caudal máx. bombeo (Hm³/mes)")]
        [Demanda]
        [Bombeo]
        public decimal? gtQMaxBombeo { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Código para indicar que se usa serie de datos histórica.  1 Archivo. 2 Históricos. 3 Medios. (GT)")]
        public int? gtCodDTM { get; set; }


        [Categoria("General", 1)]
        [Display(Name = "Caudal máximo (Hm³/mes)")]
        [CentralHidro]
        public decimal? pQMax { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Valor umbral parámetro control")]
        [Demanda]
        [Bombeo]
        public decimal? gtValUmbPC { get; set; }

        /// <summary>
        /// aGFM and aGFAFM share the label "Fallo mensual (% D.M.)", so only their Categoria
        /// (monthly versus annual guarantee) tells them apart.
        /// </summary>
        [Categoria("Garantía mensual", 3)]
        [Display(Name = "Fallo mensual (% D.M.)")]
        [Demanda]
        public decimal? aGFM { get; set; }

        [Categoria("Garantía anual", 4)]
        [Display(Name = "Fallo anual (% D.A.)")]
        [Demanda]
        public decimal? aGFAFA { get; set; }

        [Categoria("Garantía anual", 4)]
        [Display(Name = "Fallo mensual (% D.M.)")]
        [Demanda]
        public decimal? aGFAFM { get; set; }

        /// <summary>
        /// This criterion category is numbered 5, which places it between the annual guarantee (4)
        /// and the total demand series (6).
        /// </summary>
        [Categoria("Criterio tipo UTAH DWR", 5)]
        [Display(Name = "Fallo 10 años (% D.A.)")]
        [Demanda]
        public decimal? aGC10A { get; set; }

        [Categoria("Criterio tipo UTAH DWR", 5)]
        [Display(Name = "Fallo 2 años (% D.A.)")]
        [Demanda]
        public decimal? aGC2A { get; set; }

        [Categoria("Criterio tipo UTAH DWR", 5)]
        [Display(Name = "Fallo anual (% D.A.)")]
        [Demanda]
        public decimal? aGC1A { get; set; }

        /// <summary>
        /// The code sits in category "Regla operación ahorro agua" and its tagged text IndAlarma in
        /// "Regla operación", both numbered 7. IndAlarma is shared by Demanda, Toma, Conduccion1
        /// and CentralHidro.
        /// </summary>
        [Categoria("Regla operación ahorro agua", 7)]
        [Display(Name = "Indicador")]
        public int? gtIndAlarma { get; set; }

        [Categoria("Regla operación", 7)]
        [Display(Name = "Indicador")]
        [Demanda]
        [Toma]
        [Conduccion1]
        [CentralHidro]
        public string? IndAlarma { get; set; } // gtIndAlarma

        [Categoria("Demanda total (Hm³/mes)", 6)]
        [Display(Name = "Demanda total (Hm³/mes)")]
        [Demanda]
        public List<ValorMes> DemandaTotal { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Dotación anual")]
        [Toma]
        public decimal? gtDotAnual { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Coef. de retorno (entre 0-1)")]
        [Toma]
        public decimal? pCoefRetorno { get; set; }

        /// <summary>
        /// Untagged code of the return element; ElemRetorno is its Toma-tagged text.
        /// </summary>
        [Categoria("General", 1)]
        [Display(Name = "Elemento de Retorno")]
        public int? pElemRetorno { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Elemento de Retorno")]
        [Toma]
        public string ElemRetorno { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Coeficiente de consumo")]
        [Toma]
        public decimal? pCoefConsumo { get; set; }

        [Categoria("General", 1)]
        [Display(Name = "Cota de toma")]
        [Toma]
        public decimal? pCotaToma { get; set; }

        /// <summary>
        /// An int? rather than a bool, so it can also be left unset; the label gives meaning to 1
        /// and 0.
        /// </summary>
        [Categoria("Regla operación", 7)]
        [Display(Name = "1 sobre caudal anual y 0 sobre caudal mensual")]
        [Toma]
        public int? gtQAnualMensual { get; set; }

        [Categoria("Punta mensual", 6)]
        [Display(Name = "Punta mensual")]
        [Toma]
        public List<ValorMes> PuntaMensual { get; set; }


        /// <summary>
        /// Three members share the label "Coste flujo": this untagged code, its text IndCosteFlujo,
        /// and gtCosteFlujo, which is an int yet is tagged for Conduccion1 directly.
        /// </summary>
        [Categoria("Coste tramo", 1)]
        [Display(Name = "Coste flujo")]
        public int? gtIndCosteFlujo { get; set; } //COSTES

        [Categoria("Coste tramo", 1)]
        [Display(Name = "Coste flujo")]
        [Conduccion1]
        public string IndCosteFlujo { get; set; } // gtIndCosteFlujo



        [Categoria("Coste tramo", 1)]
        [Display(Name = "Coste flujo")]
        [Conduccion1]
        public int? gtCosteFlujo { get; set; } //COSTES


        /// <summary>
        /// Code-and-text pair for the alarm-indicator action, where only the text AccIndA is
        /// tagged.
        /// </summary>
        [Categoria("Regla operación", 7)]
        [Display(Name = "Acción indicador alarma")]
        public int? gtAccIndA { get; set; }

        [Categoria("Regla operación", 7)]
        [Display(Name = "Acción indicador alarma")]
        [Conduccion1]
        public string AccIndA { get; set; } //gtAccIndA

        /// <summary>
        /// Unlike the other pairs, both the decimal gtVMaxAnual and its text VMaxAnual carry the
        /// Conduccion1 tag, the same label and the same category.
        /// </summary>
        [Categoria("Vol. Max. Anual", 3)]
        [Display(Name = "Vol. Max. Anual")]
        [Conduccion1]
        public decimal? gtVMaxAnual { get; set; }

        [Categoria("Vol. Max. Anual", 3)]
        [Display(Name = "Vol. Max. Anual")]
        [Conduccion1]
        public string VMaxAnual { get; set; } //gtVMaxAnual

        /// <summary>
        /// The minimum and maximum monthly flow series are shared by all three conduction markers.
        /// </summary>
        [Categoria("Caudal Mínimo (Hm³/mes)", 5)]
        [Display(Name = "Caudal Mínimo (Hm³/mes)")]
        [Conduccion1]
        [Conduccion2]
        [Conduccion3]
        public List<ValorMes> CaudalMinimo { get; set; }

        [Categoria("Caudal Máximo (Hm³/mes)", 6)]
        [Display(Name = "Caudal Máximo (Hm³/mes)")]
        [Conduccion1]
        [Conduccion2]
        [Conduccion3]
        public List<ValorMes> CaudalMaximo { get; set; }

        /// <summary>
        /// Conduction general settings use category number 4, whereas the reservoir and intake
        /// General settings use 1.
        /// </summary>
        [Categoria("General", 4)]
        [Display(Name = "Nivel de fallo mensual")]
        [Conduccion1]
        [Conduccion2]
        [Conduccion3]
        public int? aNivelFallo { get; set; }

        [Categoria("General", 4)]
        [Display(Name = "Nº prioridad caudal mínimo")]
        [Conduccion1]
        [Conduccion2]
        [Conduccion3]
        public int? gtPriQMin { get; set; }

        /// <summary>
        /// A second text counterpart for pCodAcuifInfilt, tagged only for Conduccion3 and grouped
        /// under aquifer connection. Conduccion3 and Embalse/Conduccion2 therefore reach the same
        /// code through different members.
        /// </summary>
        [Categoria("Conexión con acuífero", 4)]
        [Display(Name = "Acuífero")]
        [Conduccion3]
        public string AcuifInfilt3 { get; set; } //pCodAcuifInfilt

        [Categoria("Conexión con acuífero", 4)]
        [Display(Name = "Acción elemental para control de detracciones imposibles")]
        [Conduccion3]
        public string AccElemInfilt3 { get; set; } //pAccElemInfilt
        /// <summary>
        /// Has a Categoria but no Display label, unlike its tagged text ParControl.
        /// </summary>
        [Categoria("Conexión con acuífero", 4)]
        public int? pParControl { get; set; }

        [Categoria("Conexión con acuífero", 4)]
        [Display(Name = "Parámetro control  para relación río-acuífero")]
        [Conduccion3]
        public string ParControl { get; set; }

        [Categoria("Conexión con acuífero", 4)]
        [Display(Name = "Coef. de reparto de la conexión")]
        [Conduccion3]
        public decimal? coefRepConAcu { get; set; }

        /// <summary>
        /// These settings are tagged only for Bombeo, and gtNPrioridad2 is the pumping counterpart
        /// of gtNPrioridad.
        /// </summary>
        [Categoria("Bombeo", 2)]
        [Display(Name = "Nivel suministro máximo")]
        [Bombeo]
        public decimal? gtNivelSumMax { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Nivel de demanda")]
        [Bombeo]
        public decimal? OP_NivDem { get; set; }

        [Categoria("Bombeo", 2)]
        [Display(Name = "Número prioridad que lo hace actuar")]
        [Bombeo]
        public int? gtNPrioridad2 { get; set; }

        /// <summary>
        /// Untagged aquifer code for pumping, separate from pAcuBombeo.
        /// </summary>
        [Categoria("Bombeo", 2)]
        [Display(Name = "Código del acuifero del que bombea")]
        public int? pCodAcuifBombeo { get; set; } //Bombeo

        /// <summary>
        /// This untagged int AccElemRecarga is what AccionElemental refers to. The Demanda text
        /// AccionElemRecarga refers to pAccElemRecarga instead.
        /// </summary>
        [Categoria("General", 4)]
        [Display(Name = "Acción elemental")]
        public int? AccElemRecarga { get; set; } //Recarga

        /// <summary>
        /// Has no Display label and no marker.
        /// </summary>
        [Categoria("General", 4)]
        public int? CodAcuifDestino { get; set; } //Recarga


        [Categoria("General", 4)]
        [Display(Name = "Acción elemental")]
        [Recarga]
        public string AccionElemental { get; set; } //AccElemRecarga


        [Categoria("General", 4)]
        [Display(Name = "Caudal máx. recarga (Hm³/mes)")]
        [Recarga]
        public decimal? QMaxRecarga { get; set; }


        [Categoria("General", 1)]
        [Display(Name = "Caudal mínimo de turbinado (Hm³/mes)")]
        [CentralHidro]
        public decimal? pQMinTurb { get; set; }

        /// <summary>
        /// By the label's unit, coefficient × volume in hm³ × head in m gives GWh; for example,
        /// 0.002 × 50 × 10 = 1 GWh.
        /// </summary>
        [Categoria("Cálculo de la producción hidroeléctrica", 3)]
        [Display(Name = "Coef.  energía (Gwh/(Hm³.m))")]
        [CentralHidro]
        public decimal? pCoefEnergia { get; set; }

        [Categoria("Cálculo de la producción hidroeléctrica", 3)]
        [Display(Name = "Cota mínima de turbinado (m)")]
        [CentralHidro]
        public decimal? pCMinTurb { get; set; }

        [Categoria("Cálculo de la producción hidroeléctrica", 3)]
        [Display(Name = "Salto bruto (m)")]
        [CentralHidro]
        public decimal? PSBCBC { get; set; }

        /// <summary>
        /// Both members of this pair are decimal?, and only EmbalsePie is tagged for CentralHidro.
        /// </summary>
        [Categoria("Cálculo de la producción hidroeléctrica", 3)]
        [Display(Name = "Embalse al que está a pie")]
        public decimal? pCodEmbalsePie { get; set; } //CH

        [Categoria("Cálculo de la producción hidroeléctrica", 3)]
        [Display(Name = "Embalse al que está a pie")]
        [CentralHidro]
        public decimal? EmbalsePie { get; set; }  //pCodEmbalsePie

        [Categoria("Caudal objetivo (Hm³/mes)", 5)]
        [Display(Name = "Caudal objetivo (Hm³/mes)")]
        [CentralHidro]
        public List<ValorMes> CaudalObjetivo { get; set; }

        /// <summary>
        /// Sub-basin settings carry only Display and Subcuenca, with no Categoria.
        /// </summary>
        [Display(Name = "Superficie")]
        [Subcuenca]
        public decimal? Superficie { get; set; }

        [Display(Name = "Ajuste Precipitación")]
        [Subcuenca]
        public decimal? AjustPre { get; set; }

        [Display(Name = "Ajuste ETP")]
        [Subcuenca]
        public decimal? AjustETP { get; set; }

        [Display(Name = "Ajuste Temperatura")]
        [Subcuenca]
        public decimal? AjustTem { get; set; }

    }
}
