/*
 * Pruebas de los indicadores de alarma y de restricción: fichas (bunit) del indicador con sus
 * curvas (suma de series, PES/UTE, doble A×B con nombres de estado), umbrales por mes, trimestre o
 * año, curva de corrección, series de datos del indicador y selectores de las fichas; y la
 * simulación (Sistema0, como VentanaEjecucion) de un modelo con indicador y restricción guardado.
 */
using System.Globalization;
using aqtOptimizador;
using Bunit;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Clases;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Fichas.Demanda;
using MiraRa.Webview.Pages.Fichas.IndicadorAlarma;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Radzen.Blazor;
using Textos;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class IndicadoresTests
    {
        static List<XDElemento> Elementos() => new()
        {
            new() { CodElemento = 1, CodTipoElem = eTipoElemento.teNudo, NomElem = "N1", NumUser = 1 },
            new() { CodElemento = 2, CodTipoElem = eTipoElemento.teNudo, NomElem = "Salida", NumUser = 0 },
            new() { CodElemento = 3, CodTipoElem = eTipoElemento.teAportacionesIntermedias, NomElem = "A1", NudoDestino = 5 },
            new() { CodElemento = 5, CodTipoElem = eTipoElemento.teEmbalse, NomElem = "E1" },
            new() { CodElemento = 6, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C1", NudoOrigen = 5, NudoDestino = 1 },
            new() { CodElemento = 10, CodTipoElem = eTipoElemento.teTomaDemanda, NomElem = "T2", NudoOrigen = 1, NudoDestino = 11 },
            new() { CodElemento = 11, CodTipoElem = eTipoElemento.teDemandaConsuntiva, NomElem = "D2" },
            new() { CodElemento = 9, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C2", NudoOrigen = 1, NudoDestino = 2 },
        };

        /// <summary>Demanda de D2: 1 m3/s cada mes.</summary>
        static List<XDSeriesMensualMedio> Demanda() =>
            Enumerable.Range(1, 12).Select(m => new XDSeriesMensualMedio { CodElemento = 11, TipoDato = eTipoValor.Demanda, Mes = m, Valor = 1 }).ToList();

        /// <summary>
        /// Aportación A1 (3) de 0,5 m3/s al embalse E1 (5; 100 hm3, 10 al empezar), conducción C1 (6)
        /// al nudo N1, toma T2 (10) a la demanda D2 (11) y conducción C2 (9) a la salida. Sin regla,
        /// D2 recibe 1 m3/s mientras el embalse tiene agua. <paramref name="mas"/> guarda lo demás.
        /// </summary>
        static string Modelo(Action<ArchivoZip> mas = null)
        {
            var zip = ModeloPrueba.Nuevo("indicador", "modelo.mirara", out string bd);
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2000, CodModelo = ECodModelo.AQT_SIM, Titulo = "Indicador" });
            zip.SaveElementos(Elementos());
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.Ctte } });
            zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 5, Capacidad = 100, Prioridad = 1, TipoVolumenInicial = eTipoDatoSerie.V } });
            zip.SaveXdDemandas(new List<XDDemanda> { new() { CodElemento = 11, TipoDemandaBruta = eTipoDatoSerie.MensualMedio, CoefConsumoEfAplicacion = 1 } });
            zip.SaveXdTomas(new List<XD_DemandaToma> { new() { CodElemento = 10, Prioridad = 1 } });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte>
            {
                new() { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Valor = 0.5 },
                new() { CodElemento = 5, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 10 },
            });
            zip.SaveXDSeriesMensualMedio(Demanda());
            mas?.Invoke(zip);
            return bd;
        }

        /// <summary>Abre y ejecuta el modelo como VentanaEjecucion; devuelve aqtTablaCaudal.csv por columnas.</summary>
        static Dictionary<string, double[]> Ejecuta(string bd)
        {
            Assert.Equal(0, ModeloPrueba.Ejecuta(ModeloPrueba.Abrir(bd)));
            return ModeloPrueba.TablaCaudal(Path.GetDirectoryName(bd));
        }

        static double[] Columna(Dictionary<string, double[]> t, string prefijo) => t.Single(c => c.Key.StartsWith(prefijo)).Value;

        static AngleSharp.Dom.IElement Boton(IRenderedComponent<IComponent> c, string texto) =>
            c.FindAll("button").First(b => b.TextContent.Trim() == texto);

        /// <summary>Responde «Sí» a la confirmación, que se abre de forma asíncrona.</summary>
        static void Confirma(IRenderedComponent<RadzenDialog> dialogos)
        {
            dialogos.WaitForAssertion(() => Boton(dialogos, "Sí"));
            Boton(dialogos, "Sí").Click();
        }

        /// <summary>Elige un valor en el n-ésimo desplegable de tipo T, como al pulsar una opción.</summary>
        static void Elige<T>(IRenderedComponent<IComponent> c, T valor, int n = 0)
        {
            var dd = c.FindComponents<RadzenDropDown<T>>()[n];
            dd.InvokeAsync(() => dd.Instance.ValueChanged.InvokeAsync(valor)).Wait();
        }

        static void Escribe<T>(IRenderedComponent<Radzen.Blazor.RadzenNumeric<T>> campo, T valor) =>
            campo.InvokeAsync(() => campo.Instance.ValueChanged.InvokeAsync(valor)).Wait();

        /// <summary>Añade un punto a la curva de corrección por su fila de entrada.</summary>
        static void Punto(IRenderedComponent<IComponent> c, double valor, double coeficiente)
        {
            var curva = c.FindComponent<CurvaIndicadorCoeficiente>();
            var entradas = curva.FindComponents<InputDecimal<double>>();
            Escribe<double>(entradas[^2], valor);
            Escribe<double>(entradas[^1], coeficiente);
            curva.FindAll("button").Single(b => b.TextContent.Contains("add_circle_outline")).Click();
        }

        /// <summary>
        /// Indicador ▸ Restricción ▸ Añadir sobre el indicador dado con la curva dada, elegida en la
        /// ficha de la demanda D2, y Guardar.
        /// </summary>
        static void RestriccionEnLaDemanda(BunitContext ctx, IRenderedComponent<RadzenDialog> dialogos, Proyecto proyecto, int indicador,
            eIATipoCurva? calculo, params (double valor, double coef)[] curva)
        {
            var restricciones = ctx.Render<EdicionIndicadorRestriccion>();
            Boton(restricciones, TX.Anadir).Click();
            Elige<int?>(dialogos, indicador);
            if (calculo.HasValue) Elige(dialogos, calculo.Value);
            foreach (var (valor, coef) in curva) Punto(dialogos, valor, coef);
            Boton(dialogos, "Aceptar").Click();
            var restriccion = proyecto.Escenario.ListaElementos.Single(o => o.CodTipoElem == eTipoElemento.IndicadorRestriccion);
            var demanda = ctx.Render<FichaDemanda>(p => p.Add(x => x.Elemento, proyecto.Escenario.ListaElementos.Single(o => o.CodElemento == 11)));
            Elige<int?>(demanda.FindComponent<SelectorIndicRestriccion>(), restriccion.CodElemento);
            proyecto.CSVGuardar();
        }

        [Fact]
        public void IndicadorYRestriccionHechosEnLasFichasRecortanLaDemandaAlSimular()
        {
            string bd = Modelo();
            var sin = Ejecuta(bd);
            var proyecto = ModeloPrueba.Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var dialogos = ctx.Render<RadzenDialog>();

            // Indicador ▸ Alarma ▸ Añadir: suma de series con el volumen de E1
            var alarmas = ctx.Render<EdicionIndicadorAlarma>();
            Boton(alarmas, TX.Anadir).Click();
            Elige(dialogos, eIATipoIndicador.CurvaGenerica);
            Elige(dialogos, eTipoSerieEnIndicAlarma.Embalse);
            Elige(dialogos, 5);
            Boton(dialogos, "Aceptar").Click();
            var indicador = proyecto.Escenario.ListaElementos.Single(o => o.CodTipoElem == eTipoElemento.IndicadorAlarma);

            // Restricción con coeficiente 0,2 con el embalse vacío y 1 con 20 hm3, en la demanda D2
            RestriccionEnLaDemanda(ctx, dialogos, proyecto, indicador.CodElemento, null, (0, 0.2), (20, 1));

            var con = Ejecuta(bd);
            Assert.All(sin["Dc_Dt_D2"], v => Assert.Equal(1, v));
            var coef = Columna(con, "RO_Cr_");
            for (int i = 0; i < 12; i++)
            {
                Assert.Equal(0.2 + 0.8 * con["Em_Vl_E1"][i] / 20, coef[i], 2);
                Assert.Equal(coef[i], con["Dc_Dt_D2"][i], 2);
            }
            Assert.Equal(con["Em_Vl_E1"], Columna(con, "RO_Vl_"));
        }

        /// <summary>
        /// Indicador PES/UTE: volumen de E1 tipificado con media 10 y desviación 5 de cada mes y
        /// umbrales -1, 0 y 1; curva T1 del índice (0 → 0,2; 1 → 1).
        /// </summary>
        [Fact]
        public void IndicadorPESTipificadoReduceLaDemandaSegunSuIndice()
        {
            string bd = Modelo();
            var proyecto = ModeloPrueba.Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var dialogos = ctx.Render<RadzenDialog>();
            Boton(ctx.Render<EdicionIndicadorAlarma>(), TX.Anadir).Click();
            Elige(dialogos, eIATipoIndicador.CurvaPEconProbabilidad);
            Elige(dialogos, eTipoSerieEnIndicAlarma.Embalse);
            Elige(dialogos, 5);
            var interruptor = dialogos.FindComponent<AcimutSwitch>();
            interruptor.InvokeAsync(() => interruptor.Instance.valueChanged.InvokeAsync(true)).Wait();
            var mensuales = dialogos.FindComponents<InputDecimalPositive<double?>>();
            Assert.Equal(24, mensuales.Count);
            for (int i = 0; i < 24; i++) Escribe<double?>(mensuales[i], i < 12 ? 10 : 5);
            var ute = dialogos.FindComponents<InputDecimal<double?>>();
            Escribe<double?>(ute[0], 0);
            Escribe<double?>(ute[1], 1);
            Escribe<double?>(ute[2], -1);
            Boton(dialogos, "Aceptar").Click();
            var indicador = proyecto.Escenario.ListaElementos.Single(o => o.CodTipoElem == eTipoElemento.IndicadorAlarma);
            RestriccionEnLaDemanda(ctx, dialogos, proyecto, indicador.CodElemento, eIATipoCurva.Interpola1Mes, (0, 0.2), (1, 1));

            var t = Ejecuta(bd);
            var indice = Columna(t, "RO_Vl_");
            for (int i = 0; i < 12; i++)
            {
                double z = (t["Em_Vl_E1"][i] - 10) / 5;
                Assert.Equal(Math.Clamp((1 + z) / 2, 0, 1), indice[i], 2);
                Assert.Equal(0.2 + 0.8 * indice[i], t["Dc_Dt_D2"][i], 2);
            }
        }

        /// <summary>
        /// Indicador doble: al elegir la escala, cada umbral de A (inferiores) y de B (superiores)
        /// tiene un dato por periodo, guardado en el último mes del periodo; con dos umbrales en A y
        /// uno en B hay 3 × 2 estados, nombrados A1B1... con A variando primero.
        /// </summary>
        [Theory]
        [InlineData(eIAEscalaCalculo.Mensual, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 })]
        [InlineData(eIAEscalaCalculo.Trimestral, new[] { 3, 6, 9, 12 })]
        [InlineData(eIAEscalaCalculo.Anual, new[] { 9 })]
        public void IndicadorDobleConUmbralesPorEscalaYNombresDeEstado(eIAEscalaCalculo escala, int[] meses)
        {
            var proyecto = ModeloPrueba.Abrir(Modelo());
            using var ctx = PaginasTests.Contexto(proyecto);
            var dialogos = ctx.Render<RadzenDialog>();
            Boton(ctx.Render<EdicionIndicadorAlarma>(), TX.Anadir).Click();
            Elige(dialogos, eIATipoIndicador.CriterioDoble);
            Elige(dialogos, escala);
            int cod = proyecto.Escenario.ListaElementos.Single(o => o.CodTipoElem == eTipoElemento.IndicadorAlarma).CodElemento;
            List<int> Meses(eTipoValor tipo, int serie) => proyecto.Escenario.XdSeriesMensualMedio
                .Where(o => o.CodElemento == cod && o.TipoDato == tipo && o.Cod2TipoDato == serie).Select(o => o.Mes).OrderBy(m => m).ToList();
            Assert.Equal(meses, Meses(eTipoValor.Inferior, 1));
            Assert.Equal(meses, Meses(eTipoValor.Superior, 1));
            var umbrales = dialogos.FindComponents<DefineUmbralesEscala>();
            Assert.Equal(meses.Length, umbrales[0].FindAll("th").Count);

            // Dos umbrales en A; el primer dato del segundo umbral va a su primer mes
            var nA = umbrales[0].FindComponent<InputIntegerUpDown<int>>();
            Escribe<int>(nA, 2);
            Escribe<double?>(umbrales[0].FindComponents<InputDecimalPositive<double?>>()[meses.Length], 7);
            Assert.Equal(meses, Meses(eTipoValor.Inferior, 2));
            Assert.Equal(7, proyecto.Escenario.XdSeriesMensualMedio.Single(o => o.CodElemento == cod && o.TipoDato == eTipoValor.Inferior && o.Cod2TipoDato == 2 && o.Mes == meses[0]).Valor);

            Boton(dialogos, TX.DescriptoresEstados).Click();
            var estados = Listas.XDIAEstados.Where(o => o.CodIndicador == cod).OrderBy(o => o.IdEstado).Select(o => o.NombreEstado);
            Assert.Equal(new[] { "A1B1", "A2B1", "A3B1", "A1B2", "A2B2", "A3B2" }, estados);
        }

        /// <summary>
        /// Restricción de un indicador doble (A: volumen de E1 con umbral 5 hm3; B: aportación de A1
        /// con umbral 0,3 m3/s): una asignación por estado y periodo, aplicada al caudal mínimo de
        /// C2. En enero el estado es A2B2 (4) y C2 lleva su asignación; al bajar E1 de 5 hm3, A1B2 (3).
        /// </summary>
        [Fact]
        public void RestriccionDeIndicadorDobleAsignaSegunElEstado()
        {
            string bd = Modelo(zip =>
            {
                zip.SaveElementos(Elementos().Append(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "Doble", NumUser = 1 }).ToList());
                zip.SaveXdIndicadoresAlarma(new() { new() { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CriterioDoble, EscalaCalculo = eIAEscalaCalculo.Mensual } });
                zip.SaveXd(new List<XD_IAElementosDto>
                {
                    new() { CodIndicador = 20, CodElementoSuma = 5, TipoElemento = (int)eTipoSerieEnIndicAlarma.Embalse, NumSerie = 1, GrupoEnTipoMixto = 0 },
                    new() { CodIndicador = 20, CodElementoSuma = 3, TipoElemento = (int)eTipoSerieEnIndicAlarma.Aportacion, NumSerie = 1, GrupoEnTipoMixto = 1, MesesAcumula = 1 },
                }, ArchivoZip.csvXDIAElementos);
                zip.SaveXDSeriesMensualMedio(Demanda()
                    .Concat(Enumerable.Range(1, 12).Select(m => new XDSeriesMensualMedio { CodElemento = 20, TipoDato = eTipoValor.Inferior, Cod2TipoDato = 1, Mes = m, Valor = 5 }))
                    .Concat(Enumerable.Range(1, 12).Select(m => new XDSeriesMensualMedio { CodElemento = 20, TipoDato = eTipoValor.Superior, Cod2TipoDato = 1, Mes = m, Valor = 0.3 })).ToList());
                zip.SaveXd(new[] { "A1B1", "A2B1", "A1B2", "A2B2" }.Select((n, i) => new XD_IAEstados { CodIndicador = 20, IdEstado = i, NombreEstado = n }).ToList(), ArchivoZip.csvXDIAEstados);
                zip.SaveXdConducciones(new() { new() { CodElemento = 9, DefCaudalMinimo = true, TipoCaudalMinimo = eTipoDatoSerie.Ctte, PrioridadCaudalMinimo = 1 } });
                zip.SaveXDSeriesCttes(new()
                {
                    new() { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Valor = 0.5 },
                    new() { CodElemento = 5, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 10 },
                    new() { CodElemento = 9, TipoDato = eTipoValor.CaudalMinimo, Valor = 0 },
                });
            });
            var proyecto = ModeloPrueba.Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var dialogos = ctx.Render<RadzenDialog>();
            Boton(ctx.Render<EdicionIndicadorRestriccion>(), TX.Anadir).Click();
            Elige<int?>(dialogos, 20);
            // Una fila por estado, con su nombre; asignación de 0,1 × estado hm3 cada mes
            var filas = dialogos.FindAll("tbody tr");
            Assert.Equal(new[] { "A1B1", "A2B1", "A1B2", "A2B2" }, filas.Select(f => f.Children[0].TextContent));
            var asignaciones = dialogos.FindComponent<DefineUmbralesEscala>().FindComponents<InputDecimalPositive<double?>>();
            for (int i = 0; i < 48; i++) Escribe<double?>(asignaciones[i], 0.1 * (i / 12 + 1));
            Boton(dialogos, "Aceptar").Click();
            int restriccion = proyecto.Escenario.ListaElementos.Single(o => o.CodTipoElem == eTipoElemento.IndicadorRestriccion).CodElemento;

            // Ficha de C2 ▸ criterios de gestión: regla sobre su caudal mínimo
            var criterios = ctx.Render<MiraRa.Webview.Pages.Fichas.Conduccion.FichaConduccionCriteriosGestion>(p => p.Add(x => x.Conduccion, proyecto.Escenario.XdConducciones.Single()));
            Elige<int?>(criterios.FindComponent<SelectorIndicRestriccion>(), restriccion);
            var opcion = criterios.FindComponent<RadzenRadioButtonList<eIAAplicaConduccion?>>();
            opcion.InvokeAsync(() => opcion.Instance.ValueChanged.InvokeAsync(eIAAplicaConduccion.CaudalMinimo)).Wait();
            proyecto.CSVGuardar();

            var t = Ejecuta(bd);
            var estado = Columna(t, "RO_Es_");
            Assert.Equal(4, estado[0]);
            Assert.Equal(0.5, Columna(t, "RO_VlB_")[0], 3);
            for (int i = 0; i < 12; i++)
            {
                Assert.Equal(t["Em_Vl_E1"][i] > 5 ? 4 : 3, estado[i]);
                // Lo que falta de la asignación del estado se fuerza en C2, un 10 % más
                Assert.Equal(0.1 * estado[i] * 1.1 / 2.592, t["Tr_Ql_C2"][i], 2);
            }
        }

        /// <summary>
        /// Indicador ▸ Serie datos para indicador: lista y crea series de datos (no indicadores), que
        /// la suma de series ofrece como serie propia.
        /// </summary>
        [Fact]
        public void SeriesDeDatosDelIndicadorSeOfrecenEnLaSumaDeSeries()
        {
            string bd = Modelo(zip => zip.SaveElementos(Elementos()
                .Append(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "Indicador", NumUser = 1 })
                .Append(new() { CodElemento = 30, CodTipoElem = eTipoElemento.SerieXD_IA, NomElem = "Serie propia", NumUser = 1 }).ToList()));
            var proyecto = ModeloPrueba.Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var dialogos = ctx.Render<RadzenDialog>();
            var series = ctx.Render<EdicionSerieDatosIndicadorAlarma>();
            Assert.Equal(new[] { "30" }, series.FindAll("tbody td[align=center]").Select(c => c.TextContent.Trim()).Where(c => c != "").ToArray());
            series.FindAll("button").Single(b => b.TextContent.Contains("add_circle_outline")).Click();
            var nueva = proyecto.Escenario.ListaElementos.Single(o => o.NomElem == "Nueva serie");
            Assert.Equal(eTipoElemento.SerieXD_IA, nueva.CodTipoElem);
            Assert.NotNull(dialogos.FindComponent<MiraRa.Webview.Pages.Fichas.Aportacion.FichaAportacion>());

            var ficha = ctx.Render<FichaIndicadorAlarma>(p => p.Add(x => x.Elemento, proyecto.Escenario.ListaElementos.Single(o => o.CodElemento == 20)));
            Elige(ficha, eIATipoIndicador.CurvaGenerica);
            Elige(ficha, eTipoSerieEnIndicAlarma.SerieXD_IA);
            var propias = (IEnumerable<XDElemento>)ficha.FindComponent<RadzenDropDown<int>>().Instance.Data;
            Assert.Equal(new[] { 30, nueva.CodElemento }, propias.Select(o => o.CodElemento));

            // Cerrada su ficha, la siguiente serie lleva el número que sigue
            var dialogo = ctx.Services.GetRequiredService<Radzen.DialogService>();
            dialogos.InvokeAsync(() => dialogo.Close());
            series.FindAll("button").Single(b => b.TextContent.Contains("add_circle_outline")).Click();
            Assert.Equal(new int?[] { 1, 1, 2 }, proyecto.Escenario.ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.SerieXD_IA).Select(o => o.NumUser));
            // En un modelo sin elementos la lista se abre vacía
            proyecto.Escenario.ListaElementos.Clear();
            Assert.Empty(ctx.Render<EdicionSerieDatosIndicadorAlarma>().FindAll("td[align=center]"));
        }

        /// <summary>
        /// Un indicador trimestral sin umbrales guardados se abre con un umbral de cuatro datos; al
        /// pedir dos queda un segundo umbral, sin repetir el primero.
        /// </summary>
        [Fact]
        public void UmbralesDeUnIndicadorSinDatosEmpiezanConUno()
        {
            var proyecto = ModeloPrueba.Abrir(Modelo());
            using var ctx = PaginasTests.Contexto(proyecto);
            var ia = new XDIndicAlarma { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CriterioDoble, EscalaCalculo = eIAEscalaCalculo.Trimestral };
            var umbrales = ctx.Render<DefineUmbralesEscala>(p => p.Add(x => x.Indicador, ia).Add(x => x.Indice, 0));
            var n = umbrales.FindComponent<InputIntegerUpDown<int>>();
            Assert.Equal(1, n.Instance.Value);
            Assert.Equal(4, umbrales.FindComponents<InputDecimalPositive<double?>>().Count);
            Escribe<int>(n, 2);
            var filas = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == 20 && o.TipoDato == eTipoValor.Inferior).ToList();
            Assert.Equal(new[] { 4, 4 }, filas.GroupBy(o => o.Cod2TipoDato).OrderBy(g => g.Key).Select(g => g.Count()));
        }

        /// <summary>
        /// Las listas de indicadores y de restricciones borran, tras confirmar, el elemento y su
        /// registro; el selector de la ficha de restricción abre la ficha de su indicador o crea uno
        /// nuevo y abre la suya.
        /// </summary>
        [Fact]
        public void ListasBorranYElSelectorCreaIndicadores()
        {
            string bd = Modelo(zip =>
            {
                zip.SaveElementos(Elementos()
                    .Append(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "Reserva", NumUser = 1 })
                    .Append(new() { CodElemento = 21, CodTipoElem = eTipoElemento.IndicadorRestriccion, NomElem = "Recorte", NumUser = 1 }).ToList());
                zip.SaveXdIndicadoresAlarma(new() { new() { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CurvaGenerica } });
                zip.SaveXd(new List<XD_IARestricciones> { new() { CodCorreccion = 21, CodIndicador = 20 } }, ArchivoZip.csvXDIARestricciones);
            });
            var proyecto = ModeloPrueba.Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var dialogos = ctx.Render<RadzenDialog>();

            // La ficha de la restricción muestra su indicador; Nuevo... crea otro y abre su ficha
            var restricciones = ctx.Render<EdicionIndicadorRestriccion>();
            Boton(restricciones, TX.Editar).Click();
            var selector = dialogos.FindComponent<SelectorIndicAlarma>();
            Assert.Equal(20, selector.FindComponent<RadzenDropDown<int?>>().Instance.Value);
            selector.Find("button").Click();
            dialogos.WaitForAssertion(() => Assert.Equal(20, dialogos.FindComponent<FichaIndicadorAlarma>().Instance.Elemento.CodElemento));
            selector.FindAll("li").Single(l => l.TextContent.Contains("Nuevo")).Click();
            Assert.Equal(2, proyecto.Escenario.ListaIndicadoresAlarma().Count());
            dialogos.WaitForAssertion(() => Assert.Equal(2, dialogos.FindComponents<FichaIndicadorAlarma>().Count));
            for (int i = 0; i < 3; i++) ctx.Services.GetRequiredService<Radzen.DialogService>().Close();

            Boton(restricciones, TX.Eliminar).Click();
            Confirma(dialogos);
            Assert.DoesNotContain(proyecto.Escenario.ListaElementos, o => o.CodElemento == 21);
            Assert.Empty(proyecto.Escenario.XDIARestricciones);
            var alarmas = ctx.Render<EdicionIndicadorAlarma>();
            Boton(alarmas, TX.Eliminar).Click();
            Confirma(dialogos);
            Assert.DoesNotContain(proyecto.Escenario.ListaElementos, o => o.CodElemento == 20);
            Assert.DoesNotContain(proyecto.Escenario.XDIndicadoresAlarma, o => o.CodIndicador == 20);
        }

        /// <summary>
        /// Curva de corrección por meses (T2): cada punto se guarda con el mes elegido; el botón de
        /// la fila lo quita.
        /// </summary>
        [Fact]
        public void CurvaDeCorreccionPorMeses()
        {
            var proyecto = ModeloPrueba.Abrir(Modelo());
            proyecto.Escenario.ListaElementos.Add(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "PES" });
            proyecto.Escenario.XDIndicadoresAlarma.Add(new() { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CurvaPES });
            var restriccion = new XDElemento { CodElemento = 21, CodTipoElem = eTipoElemento.IndicadorRestriccion, NomElem = "R" };
            using var ctx = PaginasTests.Contexto(proyecto);
            var ficha = ctx.Render<FichaIndicadorRestriccion>(p => p.Add(x => x.Elemento, restriccion));
            Elige<int?>(ficha, 20);
            Elige(ficha, eIATipoCurva.Interpola1MesPorMeses);
            Elige<int?>(ficha, 3, 1);
            Punto(ficha, 50, 0.7);
            Assert.Equal((21, 3, 50.0, 0.7), proyecto.Escenario.XDIAVolCoefs.Select(o => (o.CodCorreccion, o.Mes.Value, o.Volumen, o.Coeficiente)).Single());
            ficha.FindAll("button").Single(b => b.TextContent.Contains("remove_circle_outline")).Click();
            Assert.Empty(proyecto.Escenario.XDIAVolCoefs);
        }

        /// <summary>Un indicador sin restricciones se simula y da su serie de resultados.</summary>
        [Fact]
        public void IndicadorSinRestriccionSeSimula()
        {
            var t = Ejecuta(Modelo(zip =>
            {
                zip.SaveElementos(Elementos().Append(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "Reserva", NumUser = 1 }).ToList());
                zip.SaveXdIndicadoresAlarma(new() { new() { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CurvaGenerica } });
                zip.SaveXd(new List<XD_IAElementosDto> { new() { CodIndicador = 20, CodElementoSuma = 5, TipoElemento = (int)eTipoSerieEnIndicAlarma.Embalse, NumSerie = 1 } }, ArchivoZip.csvXDIAElementos);
            }));
            Assert.Equal(t["Em_Vl_E1"], t["RO_Vl_Reserva"]);
        }

        /// <summary>
        /// Suma de aportaciones guardada con 3 meses acumulados: la ficha muestra 3, y al poner 1 lo
        /// guarda en cada serie.
        /// </summary>
        [Fact]
        public void MesesAcumuladosDeLaSumaDeAportaciones()
        {
            var proyecto = ModeloPrueba.Abrir(Modelo(zip =>
            {
                zip.SaveElementos(Elementos().Append(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "Aportaciones", NumUser = 1 }).ToList());
                zip.SaveXdIndicadoresAlarma(new() { new() { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CurvaGenerica } });
                zip.SaveXd(new List<XD_IAElementosDto> { new() { CodIndicador = 20, CodElementoSuma = 3, TipoElemento = (int)eTipoSerieEnIndicAlarma.AportacionIntermedia, MesesAcumula = 3 } }, ArchivoZip.csvXDIAElementos);
            }));
            using var ctx = PaginasTests.Contexto(proyecto);
            var ficha = ctx.Render<FichaIndicadorAlarma>(p => p.Add(x => x.Elemento, proyecto.Escenario.ListaElementos.Single(o => o.CodElemento == 20)));
            var meses = ficha.FindComponent<InputDecimal<int>>();
            Assert.Equal(3, meses.Instance.Value);
            Escribe<int>(meses, 1);
            Assert.Equal(1, proyecto.Escenario.XDIAElementos.Single().MesesAcumula);
        }

        /// <summary>
        /// Una restricción con coeficiente 0,5 sobre la demanda D2 la reduce a la mitad, dada la
        /// demanda como un valor por mes o como valor único.
        /// </summary>
        [Theory]
        [InlineData(eTipoDatoSerie.MensualMedio)]
        [InlineData(eTipoDatoSerie.Ctte)]
        public void RestriccionSobreLaDemandaSegunSuFuente(eTipoDatoSerie fuente)
        {
            var t = Ejecuta(Modelo(zip =>
            {
                zip.SaveElementos(Elementos()
                    .Append(new() { CodElemento = 20, CodTipoElem = eTipoElemento.IndicadorAlarma, NomElem = "Reserva", NumUser = 1 })
                    .Append(new() { CodElemento = 21, CodTipoElem = eTipoElemento.IndicadorRestriccion, NomElem = "Recorte", NumUser = 1 }).ToList());
                zip.SaveXdIndicadoresAlarma(new() { new() { CodIndicador = 20, TipoCalculo = eIATipoIndicador.CurvaGenerica } });
                zip.SaveXd(new List<XD_IAElementosDto> { new() { CodIndicador = 20, CodElementoSuma = 5, TipoElemento = (int)eTipoSerieEnIndicAlarma.Embalse, NumSerie = 1 } }, ArchivoZip.csvXDIAElementos);
                zip.SaveXd(new List<XD_IARestricciones> { new() { CodCorreccion = 21, CodIndicador = 20, Calculo = eIATipoCurva.Interpola1Mes } }, ArchivoZip.csvXDIARestricciones);
                zip.SaveXd(new List<XD_IAVolCoef> { new() { CodCorreccion = 21, Volumen = 0, Coeficiente = 0.5 }, new() { CodCorreccion = 21, Volumen = 1000, Coeficiente = 0.5 } }, ArchivoZip.csvXDIAVolCoefs);
                zip.SaveXdDemandas(new List<XDDemanda> { new() { CodElemento = 11, TipoDemandaBruta = fuente, CoefConsumoEfAplicacion = 1, ReglaOperacionID = 21 } });
                if (fuente == eTipoDatoSerie.Ctte)
                {
                    zip.SaveXDSeriesMensualMedio(new());
                    zip.SaveXDSeriesCttes(new()
                    {
                        new() { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Valor = 0.5 },
                        new() { CodElemento = 5, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 10 },
                        new() { CodElemento = 11, TipoDato = eTipoValor.Demanda, Valor = 1 },
                    });
                }
            }));
            Assert.All(t["Dc_Dt_D2"], v => Assert.Equal(0.5, v, 3));
        }
    }
}
