/*
 * Backs a form that edits the demand record for one element of the scenario. On initialization it
 * finds the scenario's record whose code matches the element's code, creating and adding one first
 * if none exists, and keeps that record so the form can bind straight to its fields. The two
 * boolean properties turn nullable record fields into switch states. ElegirAccionElemental checks
 * the type of the chosen recharge aquifer.
 */
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using MiraRa.Compartido.Proyecto;
using System;
using System.Collections.Generic;
using System.Linq;
using Textos;
using MiraRa.Webview.Pages.Componentes;

#pragma warning disable IDE1006

namespace MiraRa.Webview.Pages.Fichas.Demanda
{
    public partial class FichaDemanda : ComponentBase
    {
        [Inject] public Proyecto proyecto { get; set; }

        [Parameter] public XDElemento Elemento { set; get; }

        private XDDemanda Demanda { set; get; }

        List<eTipoElemento> AcuiferosValidos = new List<eTipoElemento>()
            { eTipoElemento.Acuifero,  eTipoElemento.AcuiferoYesoAnhidrita, eTipoElemento.AcuiferoAluviales};
         
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Adding the record before the lookup means the FirstOrDefault below finds a match, so
            // Demanda is not null when the form binds to it.
            if (!proyecto.Escenario.XdDemandas.Any(o => o.CodElemento == Elemento.CodElemento))
            {
                XDDemanda aux = new()
                {
                    CodElemento = Elemento.CodElemento
                };

                proyecto.Escenario.XdDemandas.Add(aux);
            }

            Demanda = proyecto.Escenario.XdDemandas.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);


            StateHasChanged();
        }

        /// <summary>
        /// Returns true only if the code belongs to one of the scenario's aquifers of the three
        /// listed types. A null code returns false, as does an aquifer of any other type. A code
        /// with no matching aquifer makes First throw, and the catch returns false.
        /// </summary>
        bool ElegirAccionElemental(int? CodAcuifero)
        {
            if (CodAcuifero != null)
            {
                try
                {
                    eTipoElemento cod = proyecto.Escenario.ListaAcuiferos().First(o => o.CodElemento == CodAcuifero).CodTipoElem;
                    if (cod == eTipoElemento.Acuifero)
                        return true;
                    if  (cod == eTipoElemento.AcuiferoAluviales)
                        return true;
                    if (cod == eTipoElemento.AcuiferoYesoAnhidrita)
                        return true;
                }
                catch (Exception)
                {
                    return false;
                }


            }
            return false;
        }

        public bool Asignacion
        {
            get => Demanda.TipoDemandaBruta > 0;
            // The incoming value is ignored, so each set flips the field. A positive type becomes
            // null, and null or a non-positive type becomes Total.
            set
            {
                if (Demanda.TipoDemandaBruta > 0)
                    Demanda.TipoDemandaBruta = null;
                else
                    Demanda.TipoDemandaBruta = eTipoDatoSerie.Total;


            }
        }
        public bool SimulaBalanceSuelo
        {
            get => Demanda.SimulaModeloBalanceSuelo ?? false;
            // Also a flip that ignores the value: true becomes false, and false or null becomes
            // true.
            set
            { 
                Demanda.SimulaModeloBalanceSuelo = (Demanda.SimulaModeloBalanceSuelo != true);

            }
        }

     
   
    }
}
