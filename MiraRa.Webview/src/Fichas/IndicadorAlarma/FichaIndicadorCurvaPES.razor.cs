/*
 * Keeps the series of elements for one alarm indicator in step with the scenario's shared
 * XDIAElementos list, which is the only store. SeriesElementos is a filtered copy that is rebuilt
 * after every change so the page shows current entries. OnInitialized seeds series 1 when none
 * exist. Setting NumSeries adds numbered series up to the new count or removes those above it.
 */
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public partial class FichaIndicadorCurvaPES : ComponentBase
    {
        private XD_IAElementos SerieElementos;
        private List<XD_IAElementos> SeriesElementos;
        private int _NumSeries;

        /// <summary>
        /// Datos del indicador de alarma
        /// </summary>
        [Parameter]
        public XDIndicAlarma Datos { get; set; }
        [Parameter]
        public XDElemento Elemento { get; set; }


        public int NumSeries
        {
            get { return _NumSeries; }
            set
            {
                if (_NumSeries < value)
                {
                    // Growing from 2 to 4 adds series 3 and 4, so existing series must be numbered
                    // 1 to _NumSeries without gaps.
                    for (int i = _NumSeries + 1; i <= value; i++)
                    {
                        AgregarSerie(i);
                    }
                }
                else
                {
                    // Also reached when the value is unchanged, in which case nothing matches and
                    // nothing is removed.
                    proyecto.Escenario.XDIAElementos.RemoveAll(o => o.NumSerie > value && o.CodIndicador == Datos.CodIndicador);
                }
                // Needed because SeriesElementos is a copy, not a live view of the scenario list.
                SeriesElementos = proyecto.Escenario.XDIAElementos.Where(o => o.CodIndicador == Datos.CodIndicador).ToList();
                _NumSeries = value;
            }
        }


        protected override void OnInitialized()
        {
            base.OnInitialized();

            SeriesElementos = proyecto.Escenario.XDIAElementos.Where(o => o.CodIndicador == Datos.CodIndicador).ToList();


            if (!SeriesElementos.Any())
            {
                AgregarSerie(1);
                SeriesElementos = proyecto.Escenario.XDIAElementos.Where(o => o.CodIndicador == Datos.CodIndicador).ToList();
            }
            // The count of stored entries matches the highest series number only while numbering
            // has no gaps.
            _NumSeries=SeriesElementos.Count();

        }

        private void AgregarSerie(int numSerie)
        {
            SerieElementos = new XD_IAElementos {CodIndicador = Datos.CodIndicador, NumSerie = numSerie };
            proyecto.Escenario.XDIAElementos.Add(SerieElementos);
        }
    }
}
