/*
 * Pruebas de las páginas que lanzan los trabajos (bunit): datos generales y Simular (AQT-SIM,
 * AQT-OPT, AQT-RISK, seguimiento), calidad, generación de series, estadísticos de riesgo, datos
 * de seguimiento y opciones avanzadas, sobre modelos hechos aquí, hasta los resultados en disco y
 * en la página.
 */
using Bunit;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using MiraRa.CSV.GenerarSeries;
using MiraRa.Webview.Pages;
using MiraRa.Webview.Pages.Calidad;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Componentes.OpcionesVarias;
using MiraRa.Webview.Pages.Componentes.SeriesTiempo;
using MiraRa.Webview.Pages.Fichas;
using Radzen.Blazor;
using Textos;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class PaginasEjecucionTests
    {
        #region Modelos

        static void CambiaEscenario(string bd, Action<XDEscenario> cambio)
        {
            var zip = new ArchivoZip(bd);
            var esc = zip.DameXdEscenario();
            cambio(esc);
            zip.SaveXdEscenario(esc);
        }

        /// <summary>
        /// El modelo mínimo sin incidencias en la revisión: salida al mar, aportación A1 (3) mensual de
        /// 1,5 m3/s y una demanda D1 (5) de 3 m3/s servida desde N1 por la toma T1 (6). El seguimiento
        /// va por fechas (pasos de 30 días desde el 1 de enero de 2000).
        /// </summary>
        static string ModeloRevisado(ECodModelo modelo)
        {
            var bd = ModeloPrueba.Minimo(modelo);
            CambiaEscenario(bd, e =>
            {
                e.RKNumeroSimulaciones = 2;
                if (modelo == ECodModelo.seguimiento) { e.CodTiempo = 1; e.Escala = 30; e.FechaIni = new DateTime(2000, 1, 1); e.FechaFin = new DateTime(2000, 6, 28); }
            });
            var zip = new ArchivoZip(bd);
            var elems = zip.DameElementos();
            elems[1].CodTipoElem = eTipoElemento.SALIDAMAR;
            elems.Add(new() { CodElemento = 5, CodTipoElem = eTipoElemento.Demanda, NomElem = "D1" });
            elems.Add(new() { CodElemento = 6, CodTipoElem = eTipoElemento.TomaDemanda, NomElem = "T1", NudoOrigen = 1, NudoDestino = 5 });
            zip.SaveElementos(elems);
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.DatoMensual } });
            zip.SaveXDSeriesMensualMedio(Enumerable.Range(1, 12).Select(m => new XDSeriesMensualMedio { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Mes = m, Valor = 1.5 }).ToList());
            zip.SaveXdDemandas(new List<XDDemanda> { new() { CodElemento = 5, TipoDemandaBruta = eTipoDatoSerie.Ctte, CoefConsumoEfAplicacion = 1 } });
            zip.SaveXdTomas(new List<XD_DemandaToma> { new() { CodElemento = 6, Prioridad = 1 } });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 5, TipoDato = eTipoValor.Demanda, Valor = 3 } });
            return bd;
        }

        /// <summary>
        /// Aportación A1 (1, 1,5 m3/s) al embalse E1 (2, lleno) que suelta por el tramo C1 (3) hasta el
        /// nudo final 4, con un contaminante conservativo (10) cuya concentración en la aportación
        /// sale de su modelo estadístico.
        /// </summary>
        static string ModeloCalidad()
        {
            var zip = ModeloPrueba.Nuevo("calidad", "calidad.mirara", out string bd);
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2000, CodModelo = ECodModelo.AQT_SIM, Titulo = "Calidad", AqtCal = true });
            zip.SaveElementos(new List<XDElemento>
            {
                new() { CodElemento = 1, CodTipoElem = eTipoElemento.teAportacionesIntermedias, NomElem = "A1", NudoDestino = 2 },
                new() { CodElemento = 2, CodTipoElem = eTipoElemento.teEmbalse, NomElem = "E1", NumUser = 1 },
                new() { CodElemento = 3, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C1", NudoOrigen = 2, NudoDestino = 4 },
                new() { CodElemento = 4, CodTipoElem = eTipoElemento.teNudo, NomElem = "Salida", NumUser = 0 },
            });
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 1, TipoDatoAportacion = eTipoDatoSerie.Ctte } });
            zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 2, Capacidad = 100, Prioridad = 1, TipoVolumenInicial = eTipoDatoSerie.Ctte } });
            zip.SaveXd_EmbGeometrias(new List<XD_EmbGeom>
            {
                new() { CodElemento = 2, Volumen = 0, Cota = 0, Superficie = 100 },
                new() { CodElemento = 2, Volumen = 100, Cota = 20, Superficie = 300 },
            });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte>
            {
                new() { CodElemento = 1, TipoDato = eTipoValor.Aportacion, Valor = 1.5 },
                new() { CodElemento = 2, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 100 },
                new() { CodElemento = 2, TipoDato = eTipoValor.ConcContaminanteEmbalse, Valor = 4, Cod2TipoDato = 10 },
                new() { CodElemento = 2, TipoDato = eTipoValor.Temperatura, Valor = 20, Cod2TipoDato = 1 },
                new() { CodElemento = 3, TipoDato = eTipoValor.Temperatura, Valor = 20, Cod2TipoDato = 1 },
            });
            zip.SaveXd(new List<Q_Contaminantes> { new() { CodContaminante = 10, NombreContaminante = "Trazador", Tecta = 1 } }, ArchivoZip.csvQContaminantes);
            zip.SaveXd(new[] { ("op_res_grl", 1d), ("und_v", 1e6), ("und_k", 86400d), ("und_vs", 86400d), ("alfa", 1d), ("beta", 0d) }
                .Select(c => new Q_Coeficientes { CodCoeficiente = c.Item1, Valor = c.Item2 }).ToList(), ArchivoZip.csvQCoeficientes);
            zip.SaveXd(new List<Q_Apo> { new() { CodElemento = 1, Fuente = eTipoDatoSerie.ModeloEstadistico } }, ArchivoZip.csvQFuenteApoCal);
            zip.SaveXd(new List<Q_Arb> { new() { CodElemento = 2, CodContaminante = 10 }, new() { CodElemento = 3, CodContaminante = 10 } }, ArchivoZip.csvQArb);
            zip.SaveXd(new List<Q_Emb> { new() { CodElemento = 2, intTpoCalculo = 1, TipoTemperatura = eTipoDatoSerie.Ctte } }, ArchivoZip.csvQEmbalses);
            zip.SaveXd(new List<Q_Conducc>
            {
                new() { CodElemento = 3, Simulacion = true, Dispersion = 0, Longitud = 1000, DifCalculo = 1000, TipoHidraulico = eTipoCalculoHidraulico.Potencial,
                    CoefteVeloc_Manning = 1, ExpVeloc_Ancho = 0, CoefteCalado_PteSolera = 1, ExpCalado_PteLateral = 0, TipoTemperatura = eTipoDatoSerie.Ctte },
            }, ArchivoZip.csvQConducciones);
            return bd;
        }

        #endregion

        #region Páginas

        /// <summary>El contexto del anfitrión con el RadzenDialog donde se abren los diálogos de las páginas.</summary>
        static (BunitContext ctx, IRenderedComponent<RadzenDialog> dialogos) Contexto(Proyecto proyecto)
        {
            var ctx = PaginasTests.Contexto(proyecto);
            return (ctx, ctx.Render<RadzenDialog>());
        }

        /// <summary>
        /// Espera a que la ventana de ejecución abierta en los diálogos acabe (Cerrar activo) y
        /// devuelve su texto; falla con el texto si no acaba.
        /// </summary>
        static string EsperaEjecucion(IRenderedComponent<RadzenDialog> dialogos)
        {
            dialogos.WaitForAssertion(() =>
            {
                var cerrar = dialogos.FindAll("button").Single(b => b.TextContent.Contains("Cerrar"));
                Assert.False(cerrar.HasAttribute("disabled"), dialogos.Markup);
            }, TimeSpan.FromSeconds(120));
            return dialogos.Find(".rz-dialog-content").TextContent;
        }

        /// <summary>Abre la ventana de ejecución como la abren las páginas, espera a que acabe y la cierra.</summary>
        static void Ejecuta(BunitContext ctx, IRenderedComponent<RadzenDialog> dialogos, ECodModelo modelo)
        {
            var dialogo = (Radzen.DialogService)ctx.Services.GetService(typeof(Radzen.DialogService));
            dialogos.InvokeAsync(() => dialogo.OpenAsync<VentanaEjecucion>("Simulación", new Dictionary<string, object> { ["Modelo"] = modelo }));
            EsperaEjecucion(dialogos);
            dialogos.InvokeAsync(() => dialogo.Close());
        }

        #endregion

        /// <summary>
        /// Datos generales en simulación, como los abre el menú Simulación del mapa con el modelo
        /// elegido: Simular ejecuta ese modelo hasta el final, aunque el escenario diga otro.
        /// </summary>
        [Theory]
        [InlineData(ECodModelo.simulacion, ECodModelo.simulacion, "aqtTablaCaudal.csv")]
        [InlineData(ECodModelo.simulacion, ECodModelo.optimizacion, "aqtTablaCaudal.csv")]
        [InlineData(ECodModelo.riesgo, ECodModelo.riesgo, "FDistrib.csv")]
        [InlineData(ECodModelo.seguimiento, ECodModelo.seguimiento, "aqtBDCaudal.csv")]
        public void SimularEjecutaElModeloElegido(ECodModelo escenario, ECodModelo elegido, string resultado)
        {
            var bd = ModeloRevisado(escenario);
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;
            var pagina = ctx.Render<DatosGeneralesSimulacion>(p => p.Add(x => x.simulacion, true).Add(x => x.Opcion, elegido));

            var simular = pagina.Find("button.rz-danger");
            Assert.False(simular.HasAttribute("disabled"), pagina.Markup);
            simular.Click();
            var texto = EsperaEjecucion(dialogos);

            Assert.Equal((int)elegido, aqtComunes.Comm.CodPrograma);
            Assert.Contains("100%", texto);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(bd), resultado)), texto);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(bd), "InfoUltimaSimulacion.csv")));
        }

        /// <summary>
        /// Fuera de la simulación, elegir otro modelo vuelve a la escala del escenario abierto
        /// aunque ninguna opción la ofrezca (seguimiento: pasos de 30 días).
        /// </summary>
        [Fact]
        public void OtroModeloVuelveALaEscalaDelEscenario()
        {
            var proyecto = ModeloPrueba.Abrir(ModeloRevisado(ECodModelo.seguimiento));
            var (ctx, _) = Contexto(proyecto);
            using var __ = ctx;
            var pagina = ctx.Render<DatosGeneralesSimulacion>(p => p.Add(x => x.simulacion, false));

            pagina.FindAll("li.rz-dropdown-item").First(li => li.TextContent.Contains("AQT-SIM")).Click();

            Assert.Equal(ECodModelo.simulacion, proyecto.Escenario.XdEscenario.CodModelo);
            Assert.Equal(30, proyecto.Escenario.XdEscenario.Escala);
            Assert.Equal(1, proyecto.Escenario.XdEscenario.CodTiempo);

            // Un escenario por pasos sin escala se abre con la opción «otra»
            proyecto.Escenario.XdEscenario.CodTiempo = 0;
            proyecto.Escenario.XdEscenario.Escala = null;
            Assert.Contains(TX.OtraEscala, ctx.Render<DatosGeneralesSimulacion>(p => p.Add(x => x.simulacion, false)).Markup);
        }

        /// <summary>
        /// Un modelo que falla en la red de flujo (conducción hacia un nudo inexistente): la ventana
        /// avisa del problema y deja cerrar.
        /// </summary>
        [Fact]
        public void VentanaEjecucionMuestraLosProblemas()
        {
            var bd = ModeloPrueba.Minimo();
            var zip = new ArchivoZip(bd);
            var elems = zip.DameElementos();
            elems[3].NudoDestino = 99;
            zip.SaveElementos(elems);
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;
            var dialogo = (Radzen.DialogService)ctx.Services.GetService(typeof(Radzen.DialogService));
            dialogos.InvokeAsync(() => dialogo.OpenAsync<VentanaEjecucion>("Simulación", new Dictionary<string, object> { ["Modelo"] = ECodModelo.AQT_SIM }));

            EsperaEjecucion(dialogos);
            dialogos.WaitForAssertion(() => Assert.Contains("red de flujo", dialogos.Find(".rz-dialog-alert-message").TextContent));
        }

        /// <summary>
        /// Riesgo: los estadísticos de la demanda se piden en su ficha (% de déficit y probabilidad)
        /// y la ejecución de riesgo los calcula.
        /// </summary>
        [Fact]
        public void RiesgoCalculaLosEstadisticosDeLaFicha()
        {
            var bd = ModeloRevisado(ECodModelo.riesgo);
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;
            var demanda = Listas.ListaElementos.Single(e => e.CodElemento == 5);
            var ficha = ctx.Render<RISK_DatosElementos>(p => p.Add(x => x.Elemento, demanda));
            ficha.Find(".rz-chkbox-box").Click();
            for (int col = 0; col < 2; col++)
            {
                ficha.FindAll("table")[col].QuerySelectorAll("input").Last().Change("50");
                ficha.FindAll("table")[col].QuerySelectorAll("button").Last().Click();
            }

            Ejecuta(ctx, dialogos, ECodModelo.riesgo);

            var filas = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(bd), "aqtBDRisk.csv")).Where(l => l.Contains(";5;D1;")).ToList();
            Assert.Contains(filas, l => l.Contains(aqtComunes.Comm.EticResultado[703]));
            Assert.Contains(filas, l => l.Contains(aqtComunes.Comm.EticResultado[704]));
        }

        /// <summary>
        /// Seguimiento: en la ficha de seguimiento de la conducción C1 (4), que lleva los 3 m3/s de la
        /// demanda D1 (5) desde N1 al nudo N2 (7), se activa el cambio de comportamiento y se baja su
        /// capacidad a 0,5 m3/s el 30 de abril (comienzo del quinto paso); la ejecución lo sigue.
        /// </summary>
        [Fact]
        public void SeguimientoSigueLosCambiosDeLaFicha()
        {
            var bd = ModeloPrueba.Minimo(ECodModelo.seguimiento);
            CambiaEscenario(bd, e => { e.CodTiempo = 1; e.Escala = 30; e.FechaIni = new DateTime(2000, 1, 1); e.FechaFin = new DateTime(2000, 6, 28); });
            var zip = new ArchivoZip(bd);
            var elems = zip.DameElementos();
            elems[3].NudoDestino = 7;
            elems.Add(new() { CodElemento = 5, CodTipoElem = eTipoElemento.Demanda, NomElem = "D1" });
            elems.Add(new() { CodElemento = 6, CodTipoElem = eTipoElemento.TomaDemanda, NomElem = "T1", NudoOrigen = 7, NudoDestino = 5 });
            elems.Add(new() { CodElemento = 7, CodTipoElem = eTipoElemento.teNudo, NomElem = "N2", NumUser = 1 });
            elems.Add(new() { CodElemento = 8, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C2", NudoOrigen = 1, NudoDestino = 2 });
            zip.SaveElementos(elems);
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.Ctte } });
            zip.SaveXdDemandas(new List<XDDemanda> { new() { CodElemento = 5, TipoDemandaBruta = eTipoDatoSerie.Ctte, CoefConsumoEfAplicacion = 1 } });
            zip.SaveXdTomas(new List<XD_DemandaToma> { new() { CodElemento = 6, Prioridad = 1 } });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Valor = 10 }, new() { CodElemento = 5, TipoDato = eTipoValor.Demanda, Valor = 3 } });
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;

            var ficha = ctx.Render<MiraRa.Webview.Pages.Fichas.AQTSeguimiento.FichaAforoElemento>(p => p.Add(x => x.Elemento, Listas.ListaElementos.Single(e => e.CodElemento == 4)));
            ficha.FindAll("div.d-flex").Single(d => d.TextContent.Contains(TX.SG_CambioComportamiento)).QuerySelector("div[class*=ac-switch-]").Click();
            ficha.Find("input[type=date]").Change("2000-04-30");
            ficha.Find("input.rz-spinner-input").Change("0.5");
            ficha.Find("button.rz-success").Click();
            Ejecuta(ctx, dialogos, ECodModelo.seguimiento);

            var caudal = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(bd), "aqtBDCaudal.csv")).Select(l => l.Split(';'))
                .Where(c => c.Length > 8 && c[2] == "4" && c[6] == "nC_caudal").Select(c => Math.Round(decimal.Parse(c[8], Cultura.culturaInfo), 3)).ToList();
            Assert.Equal(new[] { 3m, 3m, 3m, 3m, 0.5m, 0.5m }, caudal);
        }

        /// <summary>
        /// Calidad tras la simulación: la concentración de la aportación sale de su modelo
        /// estadístico (uniforme entre 4 y 4); los datos generales de calidad dan la última
        /// simulación de caudales y Simular ejecuta el cálculo de calidad.
        /// </summary>
        [Fact]
        public void CalidadTrasLaSimulacionConElModeloEstadistico()
        {
            var bd = ModeloCalidad();
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;

            var aportacion = Listas.ListaElementos[0];
            var modelo = ctx.Render<ModeloEstadistico>(p => p.Add(x => x.Elemento, aportacion).Add(x => x.TipoValor, eTipoValor.Q).Add(x => x.TipoValor2, 10));
            modelo.FindAll("li.rz-dropdown-item").Single(li => li.TextContent.Contains("Uniforme")).Click();
            foreach (var entrada in modelo.FindAll("input.rz-spinner-input").ToList())
                entrada.Change("4");
            Assert.Equal(eFuncionDistribucion.Uniforme, Listas.QSeriesDistribucion.Single().Distrib);

            var antes = ctx.Render<DatosGeneralesSimCalidad>(p => p.Add(x => x.simulacion, false));
            Assert.Contains(TX.SinResultadosSimulacionVolumen, antes.Markup);
            Ejecuta(ctx, dialogos, ECodModelo.AQT_SIM);

            var pagina = ctx.Render<DatosGeneralesSimCalidad>(p => p.Add(x => x.simulacion, true));
            Assert.Contains(TX.UltimaSimulacionHidro, pagina.Markup);
            Assert.DoesNotContain(TX.ErrorNoCoincideSimulacion, pagina.Markup);
            pagina.WaitForAssertion(() => Assert.DoesNotContain(TX.Evaluandoincidenciasdiseno, pagina.Markup));
            var simular = pagina.FindAll("button").Single(b => b.TextContent.Contains("Simular"));
            Assert.False(simular.HasAttribute("disabled"), pagina.Markup);
            simular.Click();
            EsperaEjecucion(dialogos);

            var filas = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(bd), "QS_Calidad.csv")).Skip(1).Select(l => l.Split(';')).ToList();
            Assert.Equal(12 * 2, filas.Count);
            Assert.All(filas, c => Assert.Equal(4, double.Parse(c[5], Cultura.culturaInfo), 6));
        }

        /// <summary>
        /// Un contaminante de primer orden añadido tras quitar otro no repite el código de uno que
        /// queda.
        /// </summary>
        [Fact]
        public void ContaminanteNuevoNoRepiteCodigo()
        {
            var proyecto = ModeloPrueba.Abrir(ModeloCalidad());
            Listas.QContaminantes.Add(new Q_Contaminantes { CodContaminante = 11, NombreContaminante = "Otro" });
            using var ctx = PaginasTests.Contexto(proyecto);
            var tabla = ctx.Render<ContaminantesPrimerOrden>(p => p.Add(x => x.Simulacion, false));

            tabla.FindAll("button.rz-danger")[0].Click();
            tabla.Find("input[placeholder=Nombre]").Change("Nuevo");
            tabla.Find("button.rz-success").Click();

            var codigos = Listas.QContaminantes.Select(q => q.CodContaminante).ToList();
            Assert.Equal(2, codigos.Count);
            Assert.Equal(codigos.Count, codigos.Distinct().Count());
        }

        /// <summary>
        /// Generación asíncrona de series: se quita la generación síncrona, se configuran los
        /// modelos por punteo desde la historia de la aportación (1990 a 2000) y se generan tres
        /// series, cada una un año de la historia.
        /// </summary>
        [Fact]
        public void GeneracionSeriesDesdeLaHistoria()
        {
            var bd = ModeloPrueba.Minimo(ECodModelo.riesgo);
            CambiaEscenario(bd, e => e.RKNumeroSimulaciones = 3);
            var zip = new ArchivoZip(bd);
            zip.SaveXdSeriesTiempos(Enumerable.Range(0, 132).Select(m =>
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 1990 + m / 12, Paso = m % 12 + 1, Valor = 10 + 0.1m * (m / 12) }).ToList());
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;

            var pagina = ctx.Render<GeneracionSeries>(p => p.Add(x => x.xDEscenario, proyecto.Escenario.XdEscenario));
            pagina.Find(".rz-switch").Click();
            pagina.FindAll(".rz-radiobutton-box")[0].Click();
            pagina.FindAll("button").Single(b => b.TextContent.Contains("Reconfigurar")).Click();
            pagina.WaitForAssertion(() => Assert.Contains("Configurada generación de", pagina.Markup), TimeSpan.FromSeconds(30));
            pagina.FindAll("button").Single(b => b.TextContent.Contains(TX.GenerarSeries)).Click();
            EsperaEjecucion(dialogos);

            for (int k = 1; k <= 3; k++)
            {
                var serie = ArchivosCSVExtenos.DameXdSeriesTiempo_Externo(Path.Combine(Path.GetDirectoryName(bd), $"SeriesAleatorias.{k}.csv"));
                Assert.Equal(12, serie.Count);
                Assert.InRange(serie.Select(x => x.Valor.Value).Distinct().Single(), 10m, 11m);
            }
        }

        /// <summary>
        /// Opciones avanzadas: la coma como separador de listas y, en config.aqt, la ejecución más
        /// rápida (sin eco de datos); tras guardar, la siguiente simulación los sigue.
        /// </summary>
        [Fact]
        public void OpcionesAvanzadasLasLeeLaSiguienteEjecucion()
        {
            var bd = ModeloPrueba.Minimo();
            var proyecto = ModeloPrueba.Abrir(bd);
            var (ctx, dialogos) = Contexto(proyecto);
            using var _ = ctx;
            try
            {
                var opciones = ctx.Render<MenuOpcionesAvanzadas>();
                opciones.FindAll(".rz-accordion-header a")[0].Click();
                opciones.FindAll(".rz-textbox")[0].Input(",");
                opciones.FindAll(".rz-accordion-header a")[1].Click();
                opciones.Find("textarea").Change("<masRapido> 1");
                opciones.FindAll("button").Single(b => b.TextContent.Contains(TX.Aceptar)).Click();
                proyecto.CSVGuardar();
                Ejecuta(ctx, dialogos, ECodModelo.AQT_SIM);

                var dir = Path.GetDirectoryName(bd);
                Assert.All(File.ReadAllLines(Path.Combine(dir, "aqtTablaCaudal.csv")).Skip(1), l => Assert.Equal(new[] { "1.5", "1.5" }, l.Split(',').Skip(1)));
                Assert.False(File.Exists(Path.Combine(dir, "EcoDatos.txt")));
            }
            finally
            {
                // Cultura y Comm son de todo el proceso
                Cultura.CulturaInfo(new XDVersion());
                aqtComunes.Comm.masRapido = false;
            }
        }
    }
}
