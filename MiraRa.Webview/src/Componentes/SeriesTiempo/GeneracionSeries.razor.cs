/*
 * Blazor component that edits how a scenario generates statistical series and rebuilds the
 * generation models from the stored time series. On initialization it uses the scenario parameter,
 * or wraps the shared Listas.XdEscenario, and derives the selected method from the distinct model
 * types already in Listas.SMOdelosGeneracion. The render tree binds the synchronous switch and the
 * simulation count directly to the scenario, and generation copies the scenario back to Listas
 * before opening the execution dialog. The reconfigure button rebuilds the shared lists of models
 * and historical data from Listas.XdSeriesTiempos, tagging each model with the method currently
 * selected.
 */
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Textos;

using aqtOptimizador;

namespace MiraRa.Webview.Pages.Componentes.SeriesTiempo
{
    public class GeneracionSeries : ComponentBase
    {
        #region parameters
        /// <summary>
        /// Scenario being edited; every binding below reads and writes it directly, so edits reach
        /// the caller's object unless OnInitialized had to create one.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public XDEscenario xDEscenario { get; set; }
        
        

        #endregion

        [Inject]
        private DialogService dialogo { get; set; }

        /// <summary>
        /// True while btnConfigurarPunteo rebuilds the lists; passed to the reconfigure button's
        /// IsBusy so it shows the busy text meanwhile.
        /// </summary>
        private bool busy;

        /// <summary>
        /// Opcion de generacion de series digente por radiobotton
        /// </summary>
        private eModeloGenerarSeries OpcionGenerarSeries { get; set; }
        /// <summary>
        /// Holds the same list reference as Listas.SMOdelosGeneracion at initialization;
        /// btnConfigurarPunteo assigns Listas a new list, after which this field keeps the old one.
        /// </summary>
        private List<S_ModeloGeneracionSeries> ListaModelosGeneracion { get; set; }
        #region events
        /// <summary>
        /// Fallback scenario is built from the shared Listas.XdEscenario so the bindings never
        /// dereference a null parameter.
        /// </summary>
        protected override void OnInitialized()
        {
            if(xDEscenario == null)
            {
                this.xDEscenario = new XDEscenario(Listas.XdEscenario);
            }

            // The selected method is inferred from the model types: none gives
            // Sinconfigurarseries, one type is taken as is, and several give Personalizado. For
            // example, models tagged Punteo and PunteoEvolutivo give Personalizado, which disables
            // the radio list.
            ListaModelosGeneracion = Listas.SMOdelosGeneracion;
            List<eModeloGenerarSeries>  listaTipos = ListaModelosGeneracion.
                Select(o => o.OpcionTipoModelo).Distinct().ToList();
            if( listaTipos.Count == 0)
            {
                // no hay modelos. Pendientes
                OpcionGenerarSeries = eModeloGenerarSeries.Sinconfigurarseries;
            }
            else if(listaTipos.Count == 1)
            {
                OpcionGenerarSeries = listaTipos[0];
            }
            else 
            {
                OpcionGenerarSeries = eModeloGenerarSeries.Personalizado;
            }
            base.OnInitialized();
        }
        #endregion

        #region botones
        #region botones generacion
        //  RadzenSwitch
        bool valueGenSincrona
        {
            // Forwards to the scenario, so flipping the switch changes RKGenSeriesSincrona
            // immediately and the next render hides or shows the asynchronous controls.
            get { return xDEscenario.RKGenSeriesSincrona; }
            set { xDEscenario.RKGenSeriesSincrona = value; }
        }
        IEnumerable<int> values = new int[] { 1 };

        private void OnChangeGenSincrona(bool? value)
        {
        }


        /// <summary>
        /// Launches generation in a modal that cannot be closed by Esc, an overlay click or a close
        /// button, so it stays open until its own content closes it.
        /// </summary>
        async Task btnGeneraSeriesAsync()
        {
            // Copies the edited scenario into the shared store before the dialog opens, so
            // Listas.XdEscenario holds the current switch and simulation count.
            Listas.XdEscenario = xDEscenario;
            var parameters = new Dictionary<string, object>()
            {
                {"Modelo", ECodModelo.GENERACIONSERIES }
            };
            await this.dialogo.OpenAsync<VentanaEjecucion>("Generación series", parameters,
               new Radzen.DialogOptions()
               {
                   CloseDialogOnEsc = false,
                   CloseDialogOnOverlayClick = false,
                   ShowClose = false
               });
        }

        /// <summary>
        /// Pasa de punteo a punteo + variacion
        /// </summary>
        private async Task OnChangeMetodoGeneracionAsync(eModeloGenerarSeries m)
        {
            // The new method is accepted by default; it is rejected only when a confirmation is
            // shown and declined.
            bool opc = true;
            if (this.OpcionGenerarSeries != eModeloGenerarSeries.Sinconfigurarseries)
            {
                bool mensaje = false;
                if (m == eModeloGenerarSeries.PunteoEvolutivo &&
                    this.OpcionGenerarSeries == eModeloGenerarSeries.Punteo)
                {
                    mensaje = false;
                }
                if (m == eModeloGenerarSeries.Punteo &&
                    this.OpcionGenerarSeries != eModeloGenerarSeries.PunteoEvolutivo)
                    mensaje = false;

                if (mensaje)
                {
                    await Task.Run(() =>
                    {
                        // Confirm is awaited through .Result on a pool thread, and
                        // GetValueOrDefault turns a dismissed dialog (null) into false, which
                        // keeps the previous method.
                        opc = dialogo.Confirm("¿Confirmar?", "La configuración anterior se borrará",
                        new Radzen.ConfirmOptions() { OkButtonText = "Yes", CancelButtonText = "No" }).Result.GetValueOrDefault();
                    });

                }
            }
            // Assigning the option re-renders the status text and the reconfigure button for the
            // new method; the stored models keep their old tag until reconfiguration.
            if (opc)
            {
                this.OpcionGenerarSeries = m;
            }
        }
        #endregion

        
        /// <summary>
        /// Configurar la generación de series mediante punteo en cada estación
        /// Si existe una configuración anterior, la borrará
        /// </summary>
        /// <returns></returns>
        async Task btnConfigurarPunteo()
        {
            // Set before the await, so the render Blazor performs at the handler's first await
            // shows the button as busy; the render after the handler completes shows it idle
            // again.
            busy = true;
            List<S_ModeloGeneracionSeries> modelosNuevos = new List<S_ModeloGeneracionSeries>();
            await Task.Run(() =>
            {
                // When models already exist, the four shared lists are replaced by empty ones, so
                // the rebuild starts from scratch and the previous configuration is dropped.
                if (Listas.SMOdelosGeneracion.Count() > 0)
                {
                    Listas.SMOdelosGeneracion = new List<MiraRa.CSV.GenerarSeries.S_ModeloGeneracionSeries>();
                    Listas.SDatosHistoricos = new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricos>();
                    Listas.SDatosHistoricosId = new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosId>();
                    Listas.SDatosHistoricosElementos = new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosElementos>();

                }

                // Each distinct element code among the stored time series is processed once, and
                // the distinct value types found for it are processed once each.
                List<int> listaCodElemento = Listas.XdSeriesTiempos.Select(o => o.CodElemento).Distinct().ToList();

                foreach (int elemento in listaCodElemento)
                {
                    List<eTipoValor?> listaTipos = Listas.XdSeriesTiempos.Where(o => o.CodElemento == elemento).
                        Select(o => o.TipoDato).Distinct().ToList();
                    // Fechas.Inicia is called once per element, before DefineFecha is used for
                    // that element's rows.
                    aqtOptimizador.Fechas.Inicia();
                    foreach (var it in listaTipos)
                    {

                        // Only these seven value types get a generation model; any other type,
                        // including a null TipoDato, is skipped.
                        if (it != eTipoValor.Aforo && it != eTipoValor.Embalsada &&
                                    it != eTipoValor.Precipitacion && it != eTipoValor.PNetaSaneamiento &&
                                    it != eTipoValor.Qbombeo && it != eTipoValor.Qentradas &&
                                    it != eTipoValor.Qreintegros)
                        {
                            continue;
                        }
                        // Every new model is tagged with the method selected at the moment of the
                        // click, so NumeroSeries and OnInitialized later see a single type.
                        modelosNuevos.Add(new S_ModeloGeneracionSeries()
                        {
                            CodElemento = elemento,
                            TipoValor = it,
                            OpcionTipoModelo = OpcionGenerarSeries
                        });

                        // The element code doubles as CodDato, linking these rows to the Id and
                        // historical-value rows. For example, element 12 with Aforo and
                        // Precipitacion adds two models, two element rows and two Id rows, all
                        // with CodDato 12, plus one value row per dated series row of each type.
                        Listas.SDatosHistoricosElementos.Add(
                            new S_DatosHistoricosElementos()
                            {
                                CodElemento = elemento,
                                CodDato = elemento,
                                TipoValor = it.Value,
                                FactorCorrector = 1.0f,
                            });

                        // The name comes from the first element in Listas.ListaElementos whose
                        // code matches.
                        Listas.SDatosHistoricosId.Add(
                            new S_DatosHistoricosId()
                            {
                                CodDato = elemento,
                                Nombre = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == elemento).NomElem
                            });

                        // ToList takes a snapshot of the matching rows before the loop adds values
                        // to the separate SDatosHistoricos list.
                        foreach (var p in Listas.XdSeriesTiempos.Where(o => o.CodElemento == elemento &&
                                                                             o.TipoDato == it).ToList())
                        {
                            // A row whose date cannot be defined, or whose nullable Valor is empty
                            // (Value then throws InvalidOperationException), is left out and the
                            // loop goes on with the next row.
                            try
                            {

                                DateTime haux = aqtOptimizador.Fechas.DefineFecha(p);

                                // The value is narrowed from its stored type to float, so
                                // precision beyond float is lost.
                                Listas.SDatosHistoricos.Add(
                                new S_DatosHistoricos()
                                {
                                    CodDato = elemento,
                                    Valor = (float)p.Valor.Value,
                                    Fecha = haux,
                                });

                            }
                            catch (Exception)
                            {
                            }

                        }


                    }
                };
            });
            Listas.SMOdelosGeneracion.AddRange(modelosNuevos);
            // Cleared after the background work ends; the re-render that follows the completed
            // handler shows the new model count.
            busy = false;
        }

        #endregion

        #region otros

        /// <summary>
        /// Controls whether the explanatory paragraph under the first row is rendered; it starts
        /// shown.
        /// </summary>
        bool ExpandirTexto = true;
        private void OnClick(string text)
        {

            this.ExpandirTexto = !ExpandirTexto;
        }

        /// <summary>
        /// Counts models tagged with the given method, for example 4 when four element/type pairs
        /// were configured under Punteo.
        /// </summary>
        private int NumeroSeries(eModeloGenerarSeries tipo)
        {
            return Listas.SMOdelosGeneracion.Where(o => o.OpcionTipoModelo == tipo).Count();
        }

#endregion

        #region vista
        /// <summary>
        /// Hand-written render tree: each sequence number must stay fixed for its source position
        /// so Blazor's diffing can match elements between renders, including those inside
        /// conditional blocks.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Fila de generación síncrona / número de series / botón de generación
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-2");
            builder.OpenElement(4, "strong");
            builder.AddContent(5, TX.GeneracionSincrona);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-1");
            builder.OpenComponent<RadzenSwitch>(9);
            builder.AddAttribute(10, "Disabled", (object)false);
            builder.AddAttribute(11, "Change", EventCallback.Factory.Create<bool>(this, args => OnChangeGenSincrona(args)));
            // Value, ValueChanged and ValueExpression together form a two-way binding, so a toggle
            // writes through valueGenSincrona into the scenario.
            builder.AddAttribute(12, "Value", (object)valueGenSincrona);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, valor => valueGenSincrona = valor));
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<bool>>)(() => valueGenSincrona));
            builder.CloseComponent();
            builder.CloseElement();

            // The simulation count and the generate button exist only in asynchronous mode; in
            // synchronous mode generation happens during simulation instead.
            if (!valueGenSincrona)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "col");
                builder.OpenElement(17, "span");
                builder.AddContent(18, TX.Nseries);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "col");
                builder.OpenComponent<InputIntegerUpDown<int?>>(23);
                // Nullable binding: clearing the field stores null in RKNumeroSimulaciones.
                builder.AddAttribute(24, "Value", (object)xDEscenario.RKNumeroSimulaciones);
                builder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<int?>(this, valor => xDEscenario.RKNumeroSimulaciones = valor));
                builder.AddAttribute(26, "ValueExpression", (Expression<Func<int?>>)(() => xDEscenario.RKNumeroSimulaciones));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "col");
                builder.OpenComponent<RadzenButton>(30);
                builder.AddAttribute(31, "ButtonStyle", (object)ButtonStyle.Secondary);
                builder.AddAttribute(32, "Text", (object)TX.GenerarSeries);
                builder.AddAttribute(33, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnGeneraSeriesAsync));
                builder.AddAttribute(34, "Disabled", (object)false);
                builder.CloseComponent();
                builder.CloseElement();
            }
            // Empty trailing column that closes the first row.
            builder.AddMarkupContent(35, "<div class=\"col\"></div>");
            builder.CloseElement();

            // Texto explicativo
            if (ExpandirTexto)
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "row");
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", "col");
                // The explanation follows the current switch value, so it changes on every toggle.
                if (valueGenSincrona)
                {
                    builder.AddMarkupContent(40, "<p>Al activar la generación síncrona el programa AQT-RISK procederá durante la simulación a la generación de los valores estadísticos sin dejar copia visible de estos valores.</p>");
                }
                else
                {
                    builder.AddMarkupContent(41, "<p>En generación asíncrona deberá proceder aquí a la generación de series que quedarán reflejadas en un archivo por cada serie en la carpeta de trabajo. Podrá revisar estas series mediante un editor de hoja de cálculo.</p>");
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            // Método de generación
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "row");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "col");
            builder.AddMarkupContent(46, "<strong> Método de generación de series </strong>");

            // Change goes through OnChangeMetodoGeneracionAsync instead of a direct binding, so
            // the selection is applied only after that handler accepts it.
            builder.OpenComponent<RadzenRadioButtonList<eModeloGenerarSeries>>(47);
            builder.AddAttribute(48, "Value", (object)OpcionGenerarSeries);
            builder.AddAttribute(49, "Change", EventCallback.Factory.Create<eModeloGenerarSeries>(this, OnChangeMetodoGeneracionAsync));
            builder.AddAttribute(50, "Orientation", (object)Orientation.Horizontal);
            // A Personalizado configuration cannot be replaced from here: the list is disabled,
            // and its item is added only in that case so the current value has a matching button.
            builder.AddAttribute(51, "Disabled", (object)(OpcionGenerarSeries == eModeloGenerarSeries.Personalizado));
            builder.AddAttribute(52, "Items", (RenderFragment)(items =>
            {
                if (OpcionGenerarSeries == eModeloGenerarSeries.Personalizado)
                {
                    items.OpenComponent<RadzenRadioButtonListItem<eModeloGenerarSeries>>(53);
                    items.AddAttribute(54, "Text", (object)"Personalizado");
                    items.AddAttribute(55, "Value", (object)eModeloGenerarSeries.Personalizado);
                    items.CloseComponent();
                }
                items.OpenComponent<RadzenRadioButtonListItem<eModeloGenerarSeries>>(56);
                items.AddAttribute(57, "Text", (object)"Punteo");
                items.AddAttribute(58, "Value", (object)eModeloGenerarSeries.Punteo);
                items.CloseComponent();

                items.OpenComponent<RadzenRadioButtonListItem<eModeloGenerarSeries>>(60);
                items.AddAttribute(61, "Text", (object)"Punteo+variacion");
                items.AddAttribute(62, "Value", (object)eModeloGenerarSeries.PunteoEvolutivo);
                items.CloseComponent();
            }));
            builder.CloseComponent();

            // Status and reconfigure button appear only for the two sampling methods;
            // Sinconfigurarseries shows neither, and Personalizado only shows its notice.
            if (OpcionGenerarSeries == eModeloGenerarSeries.Punteo || OpcionGenerarSeries == eModeloGenerarSeries.PunteoEvolutivo)
            {
                if (NumeroSeries(OpcionGenerarSeries) > 0)
                {
                    builder.OpenElement(63, "p");
                    builder.AddMarkupContent(64, "Configurada generación de  ");
                    // The shown figure counts only models of the selected method, as does the
                    // condition above.
                    builder.AddContent(65, NumeroSeries(OpcionGenerarSeries));
                    builder.AddContent(66, " series ");
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(67, "<p>No se ha configurado la generación de series en este método</p>");
                }

                builder.OpenComponent<RadzenButton>(68);
                builder.AddAttribute(69, "ButtonStyle", (object)ButtonStyle.Secondary);
                builder.AddAttribute(70, "Text", (object)"Reconfigurar generación series para este método");
                // Reflects the busy flag, so the button shows its busy text while the lists are
                // rebuilt.
                builder.AddAttribute(71, "IsBusy", (object)busy);
                builder.AddAttribute(72, "BusyText", (object)"Procesando series ...");
                builder.AddAttribute(73, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnConfigurarPunteo));
                builder.AddAttribute(74, "Disabled", (object)false);
                builder.CloseComponent();
            }
            else if (OpcionGenerarSeries == eModeloGenerarSeries.Personalizado)
            {
                // Shown when models of several types exist; editing stays disabled because
                // reconfiguring would replace them all with a single method.
                builder.AddMarkupContent(75, "<p>Configurada generación de series externamente mediante varios métodos. Se ha deshabilitado la edición.</p>");
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(77, "<div><p></p></div>");
        }
        #endregion
    }
}
