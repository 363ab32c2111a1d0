/*
 * Renders two Bootstrap toolbars directly in BuildRenderTree: one for choosing the kind of
 * schematic element to place, one for choosing an editing action. The CodTipoElemento and
 * CodAccion setters are the only code that derives the button class strings. Whether a value
 * arrives from the parent as a parameter or from a local click, the fields are recomputed before
 * the next render. Click handlers write through those setters and then report both values through
 * the Changed callbacks, and a click on either toolbar clears the other toolbar's choice. Helper
 * methods emit the repeated dropdowns, options and buttons, and each one consumes a fixed block of
 * render sequence numbers.
 */
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using Textos;
using AppContext = System.AppContext;
using MouseEventArgs = Microsoft.AspNetCore.Components.Web.MouseEventArgs;


namespace MiraRa.Webview.Pages.Componentes
{
    /// <summary>
    /// Has no template of its own; all of its markup comes from the BuildRenderTree override
    /// further down.
    /// </summary>
    public class BotoneraElementos : ComponentBase
    {
        /// <summary>
        /// Raised with Alarma, Restriccion or SerieIndicador from the Indicador menu; raising it
        /// changes neither the element nor the action selection.
        /// </summary>
        [Parameter]
        public EventCallback<eTipoElemento> AbrirVentanaAlarmas { get; set; }


        /// <summary>
        /// Called after every click on either toolbar with the element value as it stands after the
        /// click; the value is Null when a choice was toggled off or an action was picked.
        /// </summary>
        [Parameter]
        public EventCallback<eTipoElemento> CodTipoElementoChanged { get; set; }

        /// <summary>
        /// Backing value for CodTipoElemento; it is assigned only inside that property's setter, so
        /// the class fields below are recomputed every time it changes.
        /// </summary>
        private eTipoElemento _CodTipoElemento;

        /// <summary>
        /// Fields ending in Class hold the class attribute of a top-level button, either the
        /// outline or the filled primary style; the numbered ones hold an empty string or
        /// seleccionado for one menu entry.
        /// </summary>
        private string nudoClass;
        private string nudoClass1;
        private string nudoClass2;
        private string embalseClass;
        private string aportacionClass;
        private string subcuencaClass;
        private string demandaClass;
        private string demandaClass1;
        private string demandaClass2;
        private string demandaClass3;
        private string conduccionClass;
        private string conduccionClass1;
        private string conduccionClass2;
        private string conduccionClass3;
        private string bombeoClass;
        private string bombeoClass1;
        private string tomaClass;
        private string tomaDeEmbalseClass;
        private string recargaClass;
        private string centralHidroClass;
        private string retornoClass;
        private string acuiferoClass;
        private string acuiferoClass1;
        private string acuiferoClass2;
        private string acuiferoClass3;
        private string acuiferoClass4;
        private string acuiferoClass5;
        private string acuiferoClass6;
        private string acuiferoClass7;
        private string acuiferoClass8;
        private string aportacionClass1;
        private string aportacionClass2;

        /// <summary>
        /// Blazor calls this setter whenever the parent passes the parameter, and btnClick and
        /// btnClickAccion call it too, so highlighting follows both paths.
        /// </summary>
        [Parameter]
        public eTipoElemento CodTipoElemento
        {
            get
            {
                return _CodTipoElemento;
            }
            set
            {
           
                {
                    _CodTipoElemento = value;

                    // Every button is first reset to the outline style so an earlier choice never
                    // stays lit; the switch then fills in only the group button and entry matching
                    // the new value.
                    embalseClass = subcuencaClass = bombeoClass =
                        tomaClass = tomaDeEmbalseClass = recargaClass = centralHidroClass = retornoClass =
                        "btn btn-outline-primary";
                    conduccionClass = acuiferoClass = aportacionClass = demandaClass = nudoClass =
                        "btn btn-outline-primary dropdown-toggle";

                    // Menu-entry markers go back to empty strings, so the rendered class becomes
                    // dropdown-item followed by a space.
                    conduccionClass1 = conduccionClass2 = conduccionClass3 = "";

                    acuiferoClass1 = acuiferoClass2 = acuiferoClass3 = acuiferoClass4 = acuiferoClass5 = acuiferoClass6 =
                        acuiferoClass7 = acuiferoClass8 = "";
                    demandaClass1 = demandaClass2 = demandaClass3 = "";

                    nudoClass1 = nudoClass2 = "";

                    bombeoClass1 = "";

                    aportacionClass1 = aportacionClass2 = "";

                    switch (_CodTipoElemento)
                    {
                        // Null is the deselected state, so every button keeps the reset styles set
                        // above.
                        case eTipoElemento.Null:
                        break;

                    // Dropdown cases pair a filled group button with seleccionado on one entry;
                    // for example NFinal fills the Nudo button and marks only the Nudo final entry
                    // through nudoClass2.
                    case eTipoElemento.N: //son como bifurcaciones y posiciones de reparto 
                        nudoClass = "btn btn-primary  dropdown-toggle";
                        nudoClass1 = "seleccionado";
                        break;

                    case eTipoElemento.NFinal:
                        nudoClass = "btn btn-primary  dropdown-toggle";
                        nudoClass2 = "seleccionado";
                        break;

                    // Single buttons without a menu, such as Embalse, just switch to the filled
                    // style.
                    case eTipoElemento.Deposito: //EMBALSE SIN APORTACIÓN
                        embalseClass = "btn btn-primary";
                        break;

                    // Aportacion and AportacionSubt share the Aportación button and differ only in
                    // which of its two entries is marked.
                    case eTipoElemento.Aportacion:
                        aportacionClass = "btn btn-primary dropdown-toggle";
                        aportacionClass1 = "seleccionado";
                        break;

                    case eTipoElemento.AportacionSubt:
                        aportacionClass = "btn btn-primary dropdown-toggle";
                        aportacionClass2 = "seleccionado";
                        break;

                    case eTipoElemento.SUPERF://SUBCUENCA
                        subcuencaClass = "btn btn-primary";
                        break;

                    case eTipoElemento.Demanda:
                        demandaClass = "btn btn-primary dropdown-toggle";
                        demandaClass1 = "seleccionado";
                        break;

                    case eTipoElemento.DemURBANA:
                        demandaClass = "btn btn-primary dropdown-toggle";
                        demandaClass2 = "seleccionado";
                        break;

                    case eTipoElemento.DemAgraria:
                        demandaClass = "btn btn-primary dropdown-toggle";
                        demandaClass3 = "seleccionado";
                        break;

                    // From here to ConduccionConsumo the marker lands in a field the Conexión menu
                    // does not read, so in the rendered toolbar only the filled Conexión button
                    // shows these choices.
                    case eTipoElemento.ConduccionRecarga:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        recargaClass = "seleccionado";
                        break;

                    case eTipoElemento.ConduccionRetorno:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        bombeoClass = "seleccionado";
                        break;

                    case eTipoElemento.ConduccionBombeo:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        bombeoClass1 = "seleccionado";
                        break;

                    case eTipoElemento.ConduccionToma:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        tomaClass = "seleccionado";
                        break;

                    case eTipoElemento.ConduccionConsumo:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        tomaDeEmbalseClass = "seleccionado";
                        break;

                    // ConduccionMinima is the value behind the Conducción entry, and
                    // conduccionClass1 is the marker that entry renders.
                    case eTipoElemento.ConduccionMinima:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        conduccionClass1 = "seleccionado";
                        break;

                    // ConduccionMaxima and ConduccionBalance have no entry in this toolbar's menu,
                    // so they come only through the parameter and only the group button shows
                    // them.
                    case eTipoElemento.ConduccionMaxima:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        conduccionClass2 = "seleccionado";
                        break;

                    case eTipoElemento.ConduccionBalance:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        conduccionClass3 = "seleccionado";
                        break;

                    // Both recarga variants share one body: the Conexión button turns filled, but
                    // no menu entry is marked.
                    case eTipoElemento.ConduccionRecargaEmbalse:
                    case eTipoElemento.ConduccionRecargaAcuifero:
                        conduccionClass = "btn btn-primary dropdown-toggle";
                        break;

                    case eTipoElemento.CentralHidro: //CENTRAL HIDROELÉCTRICA
                        centralHidroClass = "btn btn-primary";
                        break;

                    case eTipoElemento.Retorno:
                        retornoClass = "btn btn-primary";
                        break;

                    // Each aquifer value fills the Acuífero button and marks the entry reading the
                    // matching numbered field.
                    case eTipoElemento.AcuiferoDeposito:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass1 = "seleccionado";
                        break;

                    case eTipoElemento.AcuiferoManantial:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass2 = "seleccionado";
                        break;

                    case eTipoElemento.AcuiferoUnicelular:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass3 = "seleccionado";
                        break;

                    case eTipoElemento.AcuiferoPluricelular:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass4 = "seleccionado";
                        break;

                    case eTipoElemento.AcuiferoTresNiveles:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass5 = "seleccionado";
                        break;

                    // AcuiferoParConfinado and AcuiferoParLibre have no entry in the rendered
                    // Acuífero menu, so only the group button reflects them.
                    case eTipoElemento.AcuiferoParConfinado:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass6 = "seleccionado";
                        break;

                    case eTipoElemento.AcuiferoParLibre:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass7 = "seleccionado";
                        break;

                    case eTipoElemento.AcuiferoParLibreUnitario:
                        acuiferoClass = "btn btn-primary dropdown-toggle";
                        acuiferoClass8 = "seleccionado";
                        break;
                }
                }
            }
        }

   
        /// <summary>
        /// Gives the top-level and action buttons their outline style and clears the conduction and
        /// aquifer markers. It then runs both setters again, so values already passed by the parent
        /// keep their highlight.
        /// </summary>
        protected override void OnInitialized()
        {
         

            nudoClass = embalseClass = aportacionClass = subcuencaClass = bombeoClass = tomaClass = tomaDeEmbalseClass =
                recargaClass = centralHidroClass = retornoClass = "btn btn-outline-primary";
            conduccionClass = demandaClass = aportacionClass = acuiferoClass =
                "btn btn-outline-primary dropdown-toggle";

            conduccionClass1 = conduccionClass2 = conduccionClass3 = "";

            acuiferoClass1 = acuiferoClass2 = acuiferoClass3 = acuiferoClass4 = acuiferoClass5 = acuiferoClass6 =
                acuiferoClass7 = acuiferoClass8 = "";

            // seleccClass and ajustarClass only ever receive this outline style, so the Selecc.
            // and Ajustar buttons never appear filled.
            seleccClass = editarClass = eliminarClass = ajustarClass = "btn btn-outline-primary";

            this.CodTipoElemento = _CodTipoElemento;
            this.CodAccion = _CodAccion;

            base.OnInitialized();
        }

        /// <summary>
        /// Toggles the element choice. Clicking Embalse while nothing is chosen selects Deposito,
        /// and clicking it again sets Null. Because the write goes through the setter, the
        /// highlight is already updated when the component re-renders.
        /// </summary>
        private void btnClick(eTipoElemento codTipoElemento)
        {
            if (this.CodTipoElemento == codTipoElemento)
            {
                this.CodTipoElemento = eTipoElemento.Null;
            }
            else
            {
                this.CodTipoElemento = codTipoElemento;
            }

            // Picking an element cancels the current action, so Editar or Eliminar lose their
            // filled style at once.
            this.CodAccion = eTipoAccion.NoSet;
            // The action is reported before the element, so the prompt that the element sets on
            // the map is not cleared by the action; neither returned task is awaited, so the
            // handler returns once both callbacks have started.
            this.CodAccionChanged.InvokeAsync(CodAccion);
            this.CodTipoElementoChanged.InvokeAsync(this.CodTipoElemento);
        }

        /// <summary>
        /// Called after every click on either toolbar with the resulting action; after an element
        /// click it always carries NoSet.
        /// </summary>
        [Parameter]
        public EventCallback<eTipoAccion> CodAccionChanged { get; set; }

        [Parameter]
        public EventCallback Ajustar { get; set; }

        /// <summary>
        /// Backing value for CodAccion, assigned only in its setter together with the four action
        /// button classes.
        /// </summary>
        private eTipoAccion _CodAccion;

        /// <summary>
        /// Only Editar and Eliminar map to a filled button. Seleccionar, Ajustar, Cargar and NoSet
        /// leave all four action buttons outlined, and Cargar also hides the element toolbar during
        /// rendering.
        /// </summary>
        [Parameter]
        public eTipoAccion CodAccion
        {
            get
            {
                return _CodAccion;
            }
            set
            {
                _CodAccion = value;

                seleccClass = editarClass = eliminarClass = ajustarClass = "btn btn-outline-primary";

                //selecciónado tiene el color oscuro del botón que hay que indicar como seleccionado.
                switch (_CodAccion)
                {
                    case eTipoAccion.Editar:
                        editarClass = "btn btn-primary";
                        break;

                    case eTipoAccion.Eliminar:
                        eliminarClass = "btn btn-primary";
                        break;
                }
            }
        }

        /// <summary>
        /// Class strings for the four action buttons, written by OnInitialized and by the CodAccion
        /// setter.
        /// </summary>
        private string seleccClass;
        private string editarClass;
        private string ajustarClass;
        private string eliminarClass;

        /// <summary>
        /// Resolves a click on an action button into the new action, clears the element choice and
        /// reports both values to the parent.
        /// </summary>
        private void btnClickAccion(eTipoAccion codAccion)
        {
            //Si es eliminar o cargar y se selecciona los mismos es como si se quisiera anular el proceso, se marca como NoSet.
            if (this.CodAccion == eTipoAccion.Cargar || this.CodAccion == eTipoAccion.Eliminar ||
                this.CodAccion == eTipoAccion.Editar)
            {
                // Example: while Editar is active, clicking Editar gives NoSet, and clicking
                // Eliminar switches to Eliminar.
                if (this.CodAccion == codAccion)
                {
                    this.CodAccion = eTipoAccion.NoSet;
                }
                else
                {
                    this.CodAccion = codAccion; //si es diferente, cambia el valor del proceso al seleccionado
                }
            }
            else
            {
                // Example: from NoSet, clicking Ajustar gives Ajustar, and clicking it again keeps
                // Ajustar, because the toggle branch applies only when the current action is
                // Cargar, Eliminar or Editar.
                this.CodAccion = codAccion; //si no es eliminar, ni cargar ,ni editar, es Selecc y Ajustar que son inmediatos
            }

          
            // Any action click clears the element choice, so the element toolbar loses its
            // highlight.
            this.CodTipoElemento = eTipoElemento.Null;

            // Here the action is reported first, the reverse of the order in btnClick.
            this.CodAccionChanged.InvokeAsync(CodAccion);
            CodTipoElementoChanged.InvokeAsync(CodTipoElemento);
        }

        /// <summary>
        /// Forwards only the indicator kind; no setter runs, so no button style changes.
        /// </summary>
        private void btnIndicadoresAlarma(eTipoElemento eTipoElemento)
        {
            this.AbrirVentanaAlarmas.InvokeAsync(eTipoElemento);
        }

        /// <summary>
        /// Sequence numbers are fixed literals per source position so that Blazor's diff matches
        /// the same nodes across renders. The helpers receive a starting number and add offsets, so
        /// every literal passed to them must skip the block the previous helper used.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While the action is Cargar the whole element toolbar is left out, and only the
            // action toolbar below is rendered.
            if (CodAccion != eTipoAccion.Cargar)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "btn-toolbar botonera_elementos");
                builder.AddAttribute(2, "role", "toolbar");
                builder.AddAttribute(3, "aria-label", "Botonera elementos");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "btn-group btn-group-sm");
                builder.AddAttribute(6, "role", "group");
                builder.AddAttribute(7, "aria-label", "First group");

                // Nudos
                AbrirDesplegable(builder, 8, "btn-group btn-group-sm", nudoClass, "btnGroupNudo",
                    "<img src=\"img/nudo.png\">\r\n                    Nudo\r\n                ");
                // The Nudo dropdown at 8 used 8 through 22, so this option starts at 23 and uses
                // 23 to 27, and the whitespace markup takes 28.
                AgregarOpcion(builder, 23, "dropdown-item " + nudoClass1, () => btnClick(eTipoElemento.N), "Nudo");
                builder.AddMarkupContent(28, "\r\n                    ");
                AgregarOpcion(builder, 29, "dropdown-item " + nudoClass2, () => btnClick(eTipoElemento.NFinal), "Nudo final");
                CerrarDesplegable(builder);
                builder.AddMarkupContent(34, "\r\n\r\n            ");

                // Embalse
                AgregarBoton(builder, 35, embalseClass, () => btnClick(eTipoElemento.Deposito),
                    "<img src=\"img/embalse.png\">\r\n                Embalse\r\n            ");
                builder.AddMarkupContent(40, "\r\n\r\n            ");

                // Demandas
                AbrirDesplegable(builder, 41, "btn-group btn-group-sm", demandaClass, "btnGroupDemanda",
                    "<img src=\"img/demanda.png\">\r\n                    Demanda\r\n                ");
                // Each demand entry reads its own marker, so the entry matching Demanda, DemURBANA
                // or DemAgraria shows as seleccionado.
                AgregarOpcion(builder, 56, "dropdown-item " + demandaClass1, () => btnClick(eTipoElemento.Demanda), "Genérica");
                builder.AddMarkupContent(61, "\r\n                    ");
                AgregarOpcion(builder, 62, "dropdown-item " + demandaClass2, () => btnClick(eTipoElemento.DemURBANA), "Urbana");
                builder.AddMarkupContent(67, "\r\n                    ");
                AgregarOpcion(builder, 68, "dropdown-item " + demandaClass3, () => btnClick(eTipoElemento.DemAgraria), "Agraria");
                CerrarDesplegable(builder);
                builder.AddMarkupContent(73, "\r\n\r\n            ");

                // Conexiones
                AbrirDesplegable(builder, 74, "btn-group", conduccionClass, "btnGroupConduccion",
                    "<img src=\"img/conduccion.png\">\r\n                    Conexión\r\n                ");
                // This is the only Conexión entry whose class follows the selection; the other
                // five entries always render as plain dropdown-item.
                AgregarOpcion(builder, 89, "dropdown-item " + conduccionClass1, () => btnClick(eTipoElemento.ConduccionMinima), "Conducción");
                builder.AddMarkupContent(94, "\r\n                    ");
                AgregarOpcion(builder, 95, "dropdown-item", () => btnClick(eTipoElemento.ConduccionRecarga), "Recarga");
                builder.AddMarkupContent(100, "\r\n                    ");
                AgregarOpcion(builder, 101, "dropdown-item", () => btnClick(eTipoElemento.ConduccionRetorno), "Bombeo adicional");
                builder.AddMarkupContent(106, "\r\n                    ");
                AgregarOpcion(builder, 107, "dropdown-item", () => btnClick(eTipoElemento.ConduccionBombeo), "Bombeo a demanda");
                builder.AddMarkupContent(112, "\r\n                    ");
                AgregarOpcion(builder, 113, "dropdown-item", () => btnClick(eTipoElemento.ConduccionToma), "Toma demanda");
                builder.AddMarkupContent(118, "\r\n                    ");
                AgregarOpcion(builder, 119, "dropdown-item", () => btnClick(eTipoElemento.ConduccionConsumo), TX.Tomaembalse);
                CerrarDesplegable(builder);
                builder.AddMarkupContent(124, "\r\n            ");

                // Acuíferos
                AbrirDesplegable(builder, 125, "btn-group btn-group-sm", acuiferoClass, "btnGroupAcuifero",
                    "<img src=\"img/acuifero.png\">\r\n                    Acuífero\r\n                ");
                // The order of entries differs from the field numbering: Unicelular reads
                // acuiferoClass3 and Manantial reads acuiferoClass2, matching the setter's cases
                // rather than the menu position.
                AgregarOpcion(builder, 140, "dropdown-item " + acuiferoClass1, () => btnClick(eTipoElemento.AcuiferoDeposito), "Depósito");
                builder.AddMarkupContent(145, "\r\n                    ");
                AgregarOpcion(builder, 146, "dropdown-item " + acuiferoClass3, () => btnClick(eTipoElemento.AcuiferoUnicelular), "Unicelular");
                builder.AddMarkupContent(151, "\r\n                    ");
                AgregarOpcion(builder, 152, "dropdown-item " + acuiferoClass2, () => btnClick(eTipoElemento.AcuiferoManantial), "Manantial");
                builder.AddMarkupContent(157, "\r\n                    ");
                AgregarOpcion(builder, 158, "dropdown-item " + acuiferoClass4, () => btnClick(eTipoElemento.AcuiferoPluricelular), "Pluricelular");
                builder.AddMarkupContent(163, "\r\n                    ");
                AgregarOpcion(builder, 164, "dropdown-item " + acuiferoClass5, () => btnClick(eTipoElemento.AcuiferoTresNiveles), "3 niveles");
                builder.AddMarkupContent(169, "\r\n                    ");
                // Autovalores selects AcuiferoParLibreUnitario, so its marker is acuiferoClass8.
                AgregarOpcion(builder, 170, "dropdown-item " + acuiferoClass8, () => btnClick(eTipoElemento.AcuiferoParLibreUnitario), "Autovalores");
                CerrarDesplegable(builder);
                builder.AddMarkupContent(175, "\r\n            ");

                // Central hidroeléctrica
                AgregarBoton(builder, 176, centralHidroClass, () => btnClick(eTipoElemento.CentralHidro),
                    "<img src=\"img/centralhidro.png\">\r\n                C.Hidro.\r\n            ");
                builder.AddMarkupContent(181, "\r\n            ");

                // Aportaciones
                AbrirDesplegable(builder, 182, "btn-group btn-group-sm", aportacionClass, "btnGroupAportacion",
                    "<img src=\"img/aportacion.png\">\r\n                    Aportación\r\n                ");
                // The Aportación dropdown at 182 used 182 to 196, so this entry starts at 197.
                AgregarOpcion(builder, 197, "dropdown-item " + aportacionClass1, () => btnClick(eTipoElemento.Aportacion), "Superficial");
                builder.AddMarkupContent(202, "\r\n                    ");
                AgregarOpcion(builder, 203, "dropdown-item " + aportacionClass2, () => btnClick(eTipoElemento.AportacionSubt), "Subterránea");
                CerrarDesplegable(builder);
                builder.AddMarkupContent(208, "\r\n            ");

                // Retorno
                AgregarBoton(builder, 209, retornoClass, () => btnClick(eTipoElemento.Retorno),
                    "<img src=\"img/retorno.png\">\r\n                Retorno\r\n            ");
                builder.AddMarkupContent(214, "\r\n            ");

                // Indicadores
                builder.OpenElement(215, "div");
                builder.AddAttribute(216, "class", "btn-group btn-group-sm");
                builder.AddAttribute(217, "role", "group");
                // The Indicador button is fixed markup that always keeps the outline style, since
                // its entries never change the selection.
                builder.AddMarkupContent(218, "<button type=\"button\" class=\"btn btn-outline-primary dropdown-toggle ml-3\" id=\"btnGroupIndicadores\" data-toggle=\"dropdown\" aria-haspopup=\"true\" aria-expanded=\"false\"><img src=\"img/Bell.png\">\r\n                    Indicador\r\n                </button>\r\n                ");
                builder.OpenElement(219, "div");
                builder.AddAttribute(220, "class", "dropdown-menu");
                builder.AddAttribute(221, "aria-labelledby", "btnGroupIndicadores");
                // With conEnlace false there is no href, so each indicator entry consumes four
                // numbers: 222 to 225, then the markup at 226.
                AgregarOpcion(builder, 222, "dropdown-item", () => btnIndicadoresAlarma(eTipoElemento.Alarma), "Alarma", false);
                builder.AddMarkupContent(226, "\r\n                    ");
                AgregarOpcion(builder, 227, "dropdown-item", () => btnIndicadoresAlarma(eTipoElemento.Restriccion), "Restricción", false);
                builder.AddMarkupContent(231, "\r\n                    ");
                AgregarOpcion(builder, 232, "dropdown-item", () => btnIndicadoresAlarma(eTipoElemento.SerieIndicador), "Serie datos para indicador", false);
                // Closes the menu div at 219 and the group div at 215, the same pair that
                // AbrirDesplegable would have opened.
                CerrarDesplegable(builder);

                // These two closes end the inner group opened at 4 and the toolbar opened at 0.
                builder.CloseElement();
                builder.CloseElement();
            }

            // The action toolbar renders in every state, including Cargar, so clicking Selecc.,
            // Editar, Eliminar or Ajustar always replaces Cargar.
            builder.OpenElement(236, "div");
            builder.AddAttribute(237, "class", "btn-toolbar botonera_acciones");
            builder.AddAttribute(238, "role", "toolbar");
            builder.AddAttribute(239, "aria-label", "Botonera acciones");
            builder.OpenElement(240, "div");
            builder.AddAttribute(241, "class", "btn-group  btn-group-sm");
            builder.AddAttribute(242, "role", "group");
            builder.AddAttribute(243, "aria-label", "First group");
            // AgregarBoton uses 244 to 248, so the markup is at 249 and the next button starts at
            // 250.
            AgregarBoton(builder, 244, seleccClass, () => btnClickAccion(eTipoAccion.Seleccionar),
                "<img src=\"img/cursor.png\">\r\n            Selecc.\r\n        ");
            builder.AddMarkupContent(249, "\r\n        ");
            AgregarBoton(builder, 250, editarClass, () => btnClickAccion(eTipoAccion.Editar),
                "<img src=\"img/edit.png\">\r\n            Editar\r\n        ");
            builder.AddMarkupContent(255, "\r\n        ");
            AgregarBoton(builder, 256, eliminarClass, () => btnClickAccion(eTipoAccion.Eliminar),
                "<img src=\"img/nodedelete.png\">\r\n            Eliminar\r\n        ");
            builder.AddMarkupContent(261, "\r\n        ");
            AgregarBoton(builder, 262, ajustarClass, () => btnClickAccion(eTipoAccion.Ajustar),
                "<img src=\"img/FitToSize.png\">\r\n            Ajustar\r\n        ");
            builder.CloseElement();
            builder.CloseElement();
        }

        // Abre el grupo con su botón desplegable y deja abierto el menú para añadir las opciones.
        private void AbrirDesplegable(RenderTreeBuilder builder, int secuencia, string grupoClass, string botonClass, string id, string contenido)
        {
            // Consumes secuencia through secuencia+14, so the caller's next literal must be at
            // least secuencia+15. The group div and the menu div stay open until
            // CerrarDesplegable.
            builder.OpenElement(secuencia, "div");
            builder.AddAttribute(secuencia + 1, "class", grupoClass);
            builder.AddAttribute(secuencia + 2, "role", "group");
            builder.OpenElement(secuencia + 3, "button");
            builder.AddAttribute(secuencia + 4, "type", "button");
            builder.AddAttribute(secuencia + 5, "class", botonClass);
            builder.AddAttribute(secuencia + 6, "id", id);
            builder.AddAttribute(secuencia + 7, "data-toggle", "dropdown");
            builder.AddAttribute(secuencia + 8, "aria-haspopup", "true");
            builder.AddAttribute(secuencia + 9, "aria-expanded", "false");
            // contenido goes in as raw markup, so its img tag is rendered as HTML instead of
            // escaped text.
            builder.AddMarkupContent(secuencia + 10, contenido);
            builder.CloseElement();
            builder.AddMarkupContent(secuencia + 11, "\r\n                ");
            builder.OpenElement(secuencia + 12, "div");
            builder.AddAttribute(secuencia + 13, "class", "dropdown-menu");
            builder.AddAttribute(secuencia + 14, "aria-labelledby", id);
        }

        // Cierra el menú y el grupo abiertos por AbrirDesplegable.
        private static void CerrarDesplegable(RenderTreeBuilder builder)
        {
            // The first close ends the menu div and the second ends the group div; each call must
            // pair with exactly one AbrirDesplegable, or the element tree is unbalanced.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one menu entry as an anchor whose click runs accion. Example: a call at 89 uses
        /// 89 to 93 with href, so the following markup takes 94.
        /// </summary>
        private void AgregarOpcion(RenderTreeBuilder builder, int secuencia, string clase, Action accion, string texto, bool conEnlace = true)
        {
            builder.OpenElement(secuencia, "a");
            builder.AddAttribute(secuencia + 1, "class", clase);
            // Creating the callback with this as receiver makes ComponentBase re-render after the
            // click, which is how styles recomputed by the setters reach the screen.
            builder.AddAttribute(secuencia + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, accion));
            if (conEnlace)
            {
                builder.AddAttribute(secuencia + 3, "href", "#");
            }
            // Without href the content moves down to secuencia+3, so an entry consumes four
            // numbers instead of five.
            builder.AddContent(conEnlace ? secuencia + 4 : secuencia + 3, texto);
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one toolbar button and consumes five sequence numbers, secuencia to secuencia+4;
        /// contenido is raw markup, as in AbrirDesplegable.
        /// </summary>
        private void AgregarBoton(RenderTreeBuilder builder, int secuencia, string clase, Action accion, string contenido)
        {
            builder.OpenElement(secuencia, "button");
            builder.AddAttribute(secuencia + 1, "type", "button");
            builder.AddAttribute(secuencia + 2, "class", clase);
            builder.AddAttribute(secuencia + 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, accion));
            builder.AddMarkupContent(secuencia + 4, contenido);
            builder.CloseElement();
        }
    }
}
