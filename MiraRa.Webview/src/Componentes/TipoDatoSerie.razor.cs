/*
 * Builds the options of a drop-down for how a series is entered, starting from the Opciones codes.
 * Code 5 is added for quality series, and codes 3 and 4 are dropped when the scenario's Escala is
 * 12 and CodTiempo is 0. Each remaining code is cast to eTipoDatoSerie and paired with a localized
 * label, and the chosen value is reported through ValorChanged for two-way binding.
 */
using MiraRa.Compartido.Proyecto;

using Microsoft.AspNetCore.Components;

using System.Collections.Generic;

using Textos;

namespace MiraRa.Webview.Pages.Componentes
{
    public partial class TipoDatoSerie
    {
        public class OpcionesTipoDato
        {
            public CSV.eTipoDatoSerie Tipo { get; set; }
            public string Descripcion { get; set; }
        }
        [Inject] Proyecto proyecto { get; set; }

        /// <summary>
        /// Codes are shown in list order, and each must be a key from 1 to 6 in the label table
        /// built in OnInitialized, or the lookup throws KeyNotFoundException.
        /// </summary>
        [Parameter] public List<int> Opciones { get; set; } = new() { 1, 2, 3, 4, 6 };
        [Parameter] public Radzen.ButtonSize Size { get; set; } = Radzen.ButtonSize.Small;
        [Parameter] public bool LabelVisible { get; set; } = true;

        [Parameter] public CSV.eTipoDatoSerie? Valor { get; set; }
        [Parameter] public EventCallback<CSV.eTipoDatoSerie?> ValorChanged { get; set; }
        [Parameter] public bool EsCalidad { get; set; } = false;
        public List<OpcionesTipoDato> OpcionesTipo { get; set; }
        private void OnChange(CSV.eTipoDatoSerie? args)
        {
            ValorChanged.InvokeAsync(args);
        }
        protected override void OnInitialized()
        {
            if (EsCalidad)
            {
                // The code is appended, so with the defaults the order becomes 1, 2, 3, 4, 6, 5.
                Opciones.Add(5);
            }
            if (CSV.Listas.XdEscenario.Escala == 12)
            {
                if (CSV.Listas.XdEscenario.CodTiempo == 0)
                {
                    // For example, with EsCalidad set the list 1, 2, 3, 4, 6, 5 becomes 1, 2, 6,
                    // 5.
                    Opciones.Remove(3);
                    Opciones.Remove(4);
                }
            }
            OpcionesTipo = new();
            var description = new Dictionary<int, string>
            {
                {1, TX.UnValor },
                {2, TX.DoceValores },
                {3, TX.NPasosValores },
                {4, TX.SeriePasos },
                {5, TX.ModeloEstadistico },
                {6, TX.SerieMensual }
            };
            foreach (var item in Opciones)
            {
                OpcionesTipo.Add(new OpcionesTipoDato()
                {
                    Tipo = (CSV.eTipoDatoSerie)item,
                    Descripcion = description[item]
                });
            }
            base.OnInitialized();
        }
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            StateHasChanged();
        }
    }
}
