/*
 * Pruebas de las páginas que editan el modelo (bunit): mapa, fichas de cada tipo de elemento,
 * series, revisión de datos, datos externos y menú del mapa, sobre un modelo hecho con un elemento
 * de cada tipo. Lo editado se comprueba en el .mirara guardado con Proyecto.CSVGuardar (lo que hace
 * el anfitrión con Guardar) y vuelto a abrir.
 */
using AngleSharp.Dom;
using BlazorLeaflet;
using BlazorLeaflet.Models;
using BlazorLeaflet.Models.Events;
using LatLng = BlazorLeaflet.Models.LatLng;
using Bunit;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Componentes.DatosExternos;
using MiraRa.Webview.Pages.FichasResultados;
using Radzen.Blazor;
using Textos;
using Xunit;

namespace MiraRa.Tests
{
    /// <summary>
    /// xUnit runs the test classes of one collection one after another, never in parallel.
    /// PaginasResultadosTests shares this collection and changes the process's current directory,
    /// so these tests must not overlap with it.
    /// </summary>
    [Collection("DirectorioDeTrabajo")]
    public class PaginasModeloTests
    {
        /// <summary>
        /// Un elemento de cada tipo con ficha: nudo 1, nudo final 2, embalse 3 con su aportación 4,
        /// demanda 5 (sin datos: una incidencia para la revisión) con su toma 6 desde el nudo, toma en
        /// embalse 7, conducción 8 al nudo final, acuífero 9 con bombeo 10 y recarga 11, central 12 y
        /// retorno 13. La recarga tiene su registro de bombeo y una serie.
        /// </summary>
        public static string Modelo()
        {
            // ModeloPrueba.Nuevo gives the zip writer for a new model and its path in bd. Each
            // Save call below writes one table into it, and the tests later reopen the model from
            // bd.
            var zip = ModeloPrueba.Nuevo("modelo", "modelo.mirara", out string bd);
            // Twelve steps a year from step 1 of 2000 to step 12 of 2001 is 24 steps. The 24
            // values at the series below match it, and a pasted step 13 falls outside this scale.
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2001, CodModelo = ECodModelo.AQT_SIM, Titulo = "Fichas" });
            // Local factory for element rows. Origin and destination stay null unless given, which
            // is the case for nodes, the reservoir, the demand and the aquifer.
            XDElemento E(int cod, eTipoElemento tipo, string nombre, int? origen = null, int? destino = null) =>
                new() { CodElemento = cod, CodTipoElem = tipo, NomElem = nombre, NudoOrigen = origen, NudoDestino = destino, NumUser = 1 };
            // Codes 1 to 13 are unique, so a newly added element gets a code the tests expect to
            // be 14. The aportación (4) and the retorno (13) name their own code as origin.
            zip.SaveElementos(new List<XDElemento>
            {
                E(1, eTipoElemento.Nudo, "N1"), E(2, eTipoElemento.NudoFinal, "Salida"), E(3, eTipoElemento.Embalse, "E1"),
                E(4, eTipoElemento.Aportacion, "A1", 4, 3), E(5, eTipoElemento.Demanda, "D1"), E(6, eTipoElemento.Toma, "T1", 1, 5),
                E(7, eTipoElemento.TomaEmbalse, "TE1", 3, 1), E(8, eTipoElemento.Conduccion, "C1", 1, 2),
                E(9, eTipoElemento.AcuiferoUnicelular, "AC1"), E(10, eTipoElemento.Bombeo, "B1", 9, 1),
                E(11, eTipoElemento.Recarga, "R1", 1, 9), E(12, eTipoElemento.CentralHidro, "CH1", 3, 1), E(13, eTipoElemento.Retorno, "RT1", 13, 1),
            });
            // Marks the aportación's data as a time series, read from the XdSeriesTiempos rows
            // written next.
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 4, TipoDatoAportacion = eTipoDatoSerie.SerieTemporal } });
            // p runs 0 to 23: the year is 2000 + p / 12 and the step is p % 12 + 1. For example, p
            // = 13 gives 2001, step 2, and p = 11 gives 2000, step 12.
            zip.SaveXdSeriesTiempos(Enumerable.Range(0, 24).Select(p =>
                new XDSeriesTiempo { CodElemento = 4, TipoDato = eTipoValor.Aportacion, Annio = 2000 + p / 12, Paso = p % 12 + 1, Valor = 2.5m }).ToList());
            // Constant series of the recarga (11). The deletion test checks that it leaves the
            // saved model with its element.
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 11, TipoDato = eTipoValor.Aportacion, Valor = 1 } });
            // The recarga's pumping row is written with the generic SaveXd and an explicit file
            // name. Both the Fichas case for 11 and the deletion test read it through XdBombeos.
            zip.SaveXd(new List<XD_Bombeo> { new() { CodElemento = 11, CaudalMaximo = 2, Prioridad = 1 } }, "XD_Bombeo.csv");
            // Capacity 50 is the value the Fichas case for element 3 overwrites with 1.
            zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 3, Capacidad = 50, VolumenMuerto = 2 } });
            // Two geometry points spanning volume 0 to 50, the same range as the capacity above.
            zip.SaveXd_EmbGeometrias(new List<XD_EmbGeom>
            {
                new() { CodElemento = 3, Volumen = 0, Superficie = 0, Cota = 100 },
                new() { CodElemento = 3, Volumen = 50, Superficie = 4, Cota = 130 },
            });
            zip.SaveGisCoordenadas(new List<GisCoordenadas> { new() { multX = 1, multY = 1 } });
            // Single-point positions only for elements 1, 2, 3, 4, 5, 9 and 13. Elements 8, 11 and
            // 12 get vertices in GisPuntos instead.
            var puntos = new (int cod, double lat, double lng)[]
            {
                (1, 39.47, -0.38), (2, 39.40, -0.33), (3, 39.55, -0.45), (4, 39.60, -0.50), (5, 39.45, -0.30),
                (9, 39.50, -0.25), (13, 39.43, -0.42),
            };
            zip.SaveGisElementos(puntos.Select(p => new GisElementos { CodElemento = p.cod, Lat = p.lat, Lng = p.lng }).ToList());
            // Element 8's vertex at (39.44, -0.36) is the one the map test drags. Its saved
            // longitude then becomes -0.35.
            zip.SaveGisPuntos(new List<GisPuntos>
            {
                new() { CodElemento = 8, Orden = 1, Lat = 39.44m, Lng = -0.36m }, new() { CodElemento = 11, Orden = 1, Lat = 39.50m, Lng = -0.32m },
                new() { CodElemento = 12, Orden = 1, Lat = 39.52m, Lng = -0.39m },
            });
            // Only the path is returned. Each test opens its own Proyecto from it, so tests do not
            // share in-memory state through the model.
            return bd;
        }

        /// <summary>Abre el modelo como el anfitrión: carga y capas del mapa.</summary>
        static Proyecto Abrir(string bd)
        {
            // CargaFeatures builds the map features from the opened model. The map test reads
            // proyecto.Escenario.features, and RenderMapa waits for the layer built from them.
            var proyecto = ModeloPrueba.Abrir(bd);
            proyecto.Escenario.CargaFeatures();
            return proyecto;
        }

        /// <summary>Guarda como el menú Guardar y vuelve a abrir el archivo.</summary>
        static Proyecto GuardarYAbrir(Proyecto proyecto, string bd)
        {
            // Writes the in-memory model to the .mirara. Reopening from bd makes the assertions
            // check what was persisted rather than the live objects.
            proyecto.CSVGuardar();
            return Abrir(bd);
        }

        /// <summary>Mapa con el sustituto de BlazorLeaflet: el módulo del navegador responde a las llamadas.</summary>
        static (IRenderedComponent<Mapa> mapa, Map map) RenderMapa(BunitContext ctx)
        {
            // BlazorLeaflet's interop module is answered by bunit's JS substitute. Loose mode
            // returns default results for calls that were not set up, instead of failing the
            // render.
            var modulo = ctx.JSInterop.SetupModule("./_content/BlazorLeaflet/leafletInterop.js");
            modulo.Mode = JSRuntimeMode.Loose;
            var mapa = ctx.Render<Mapa>();
            // The LeafletMap's Map is the object the tests use to raise clicks and drags as if
            // they came from the browser.
            var map = mapa.FindComponent<LeafletMap>().Instance.Map;
            // geoJson is set after the first render. The layer clicks below pass its Id, so they
            // need it non-null.
            mapa.WaitForAssertion(() => Assert.NotNull(mapa.Instance.geoJson));
            return (mapa, map);
        }

        /// <summary>
        /// Builds a layer click whose properties carry the element code and type code, the way a
        /// GeoJSON feature click would. The position is left at its default.
        /// </summary>
        static MouseEvent Pulsa(int cod, int tipo) => new() { properties = new Properties { CodElemento = cod, CodTipoElemento = tipo }, LatLng = new LatLng() };

        /// <summary>
        /// Matches an element-type dropdown item or an action button by trimmed text. First throws
        /// when nothing matches, which fails the test.
        /// </summary>
        static void Opcion(IRenderedComponent<Mapa> mapa, string texto) =>
            mapa.FindAll(".botonera_elementos a.dropdown-item, .botonera_acciones button").First(a => a.TextContent.Trim() == texto).Click();

        [Fact]
        public void EnElMapaSeAnadeYRenombraUnNudoYSeMueveUnVertice()
        {
            string bd = Modelo();
            var proyecto = Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var (mapa, map) = RenderMapa(ctx);
            // One grid row per element of the model: 13.
            Assert.Equal(13, mapa.FindAll(".rz-data-row").Count);

            Opcion(mapa, "Nudo");
            // In Nudo mode, a click on an empty map spot creates the node there. Its latitude
            // 39.60 is checked after saving.
            mapa.InvokeAsync(() => map.NotifyClick(new MouseEvent { LatLng = new LatLng(39.60f, -0.20f) }));
            mapa.WaitForAssertion(() => Assert.Contains(mapa.FindAll(".rz-data-row"), f => f.TextContent.Contains("Nudo nº 2")));

            // The new node is selected, so the properties panel shows its default name.
            mapa.WaitForAssertion(() => Assert.Contains("Nudo nº 2", mapa.Find(".propiedades_elemento input.input-box").GetAttribute("value")));
            mapa.Find(".propiedades_elemento input.input-box").Change("Nudo Norte");
            mapa.Find(".propiedades_elemento .float-right button").Click();
            // The rename is in the features as soon as the panel's button is pressed, before any
            // save. Feature "14" is the node added above.
            Assert.Equal("Nudo Norte", proyecto.Escenario.features.Single(f => f.Id == "14").Properties["Nombre"]);
            // The first position is the destination. The vertex was stored at -0.36, and the saved
            // longitude checked at the end is -0.35.
            mapa.InvokeAsync(() => map.NotifyDragEditMarker(8, new LatLng(39.43f, -0.35f), new LatLng(39.44f, -0.36f), false, 1));
            // En edición, la doble pulsación sobre el embalse abre su ficha
            Opcion(mapa, "Editar");
            // The dialog title checked below is the reservoir's name, E1.
            mapa.InvokeAsync(() => map.NotifyEditarElemento(3));
            mapa.WaitForAssertion(() => Assert.Equal("E1", mapa.Find(".rz-dialog-title").TextContent.Trim()));

            var abierto = GuardarYAbrir(proyecto, bd);
            var nudo = abierto.Escenario.ListaElementos.Single(e => e.CodElemento == 14);
            Assert.Equal(("Nudo Norte", eTipoElemento.Nudo), (nudo.NomElem, nudo.CodTipoElem));
            // The click position travels as float, so the latitude is compared to 2 decimals only.
            Assert.Equal(39.60, abierto.Escenario.GisElementos.Single(g => g.CodElemento == 14).Lat, 2);
            // The vertex longitude is decimal but came through a float, hence the rounding to 2
            // places.
            Assert.Equal(-0.35m, Math.Round(abierto.Escenario.GisPuntos.Single(g => g.CodElemento == 8).Lng, 2));
        }

        /// <summary>
        /// Eliminar una recarga (su ficha es la del bombeo) quita su registro de bombeo y sus series,
        /// y la lista y el panel dejan de mostrarla.
        /// </summary>
        [Fact]
        public void EliminarUnElementoQuitaSusDatosYLoQuitaDeLaLista()
        {
            string bd = Modelo();
            var proyecto = Abrir(bd);
            // C1 como conducción con buffer, con su registro
            proyecto.Escenario.ListaElementos.Single(e => e.CodElemento == 8).CodTipoElem = eTipoElemento.ConduccionBuffer;
            proyecto.Escenario.XdConducciones.Add(new() { CodElemento = 8 });
            using var ctx = PaginasTests.Contexto(proyecto);
            var (mapa, map) = RenderMapa(ctx);

            // In Eliminar mode each layer click opens a confirmation. WaitForAssertion repeats the
            // lookup until the dialog's buttons exist, then presses the first.
            Opcion(mapa, "Eliminar");
            mapa.InvokeAsync(() => map.NotifyLayerClick(mapa.Instance.geoJson.Id, Pulsa(11, 70)));
            mapa.WaitForAssertion(() => mapa.FindAll(".rz-dialog-confirm-buttons button").First().Click());
            mapa.WaitForAssertion(() => Assert.DoesNotContain(mapa.FindAll(".rz-data-row"), f => f.TextContent.Trim() == "R1"));
            mapa.InvokeAsync(() => map.NotifyLayerClick(mapa.Instance.geoJson.Id, Pulsa(8, 51)));
            mapa.WaitForAssertion(() => mapa.FindAll(".rz-dialog-confirm-buttons button").First().Click());
            // Deleting element 8 must also drop the XdConducciones row added above.
            mapa.WaitForAssertion(() => Assert.DoesNotContain(proyecto.Escenario.XdConducciones, c => c.CodElemento == 8));

            mapa.WaitForAssertion(() => Assert.DoesNotContain(mapa.FindAll(".rz-data-row"), f => f.TextContent.Trim() == "R1"));
            // With the deleted elements gone, no properties panel remains open.
            Assert.Empty(mapa.FindAll(".propiedades_elemento"));
            var abierto = GuardarYAbrir(proyecto, bd);
            // After save and reopen, the element, its pumping row and its constant series are all
            // gone.
            Assert.DoesNotContain(abierto.Escenario.ListaElementos, e => e.CodElemento == 11);
            Assert.DoesNotContain(abierto.Escenario.XdBombeos, b => b.CodElemento == 11);
            Assert.DoesNotContain(abierto.Escenario.XdSeriesCttes, s => s.CodElemento == 11);
        }

        /// <summary>El mapa muestra lo que pide y lo que rehúsa: el elemento inicial de una conducción, y borrar un nudo conectado.</summary>
        [Fact]
        public void ElMapaMuestraSusAvisos()
        {
            var proyecto = Abrir(Modelo());
            // As a fixed demand, element 5 gives the second refusal checked at the end.
            proyecto.Escenario.ListaElementos.Single(e => e.CodElemento == 5).CodTipoElem = eTipoElemento.DemandaFija;
            using var ctx = PaginasTests.Contexto(proyecto);
            var (mapa, map) = RenderMapa(ctx);

            Opcion(mapa, "Conducción");
            // A conduction needs its endpoints, so the map first asks for the starting element.
            mapa.WaitForAssertion(() => Assert.Contains("Seleccione el elemento inicial", mapa.Markup));

            Opcion(mapa, "Eliminar");
            // Node 1 is origin or destination of several elements (6, 7, 8, 10, 11, 12, 13).
            // Deletion is refused with a message and the node stays.
            mapa.InvokeAsync(() => map.NotifyLayerClick(mapa.Instance.geoJson.Id, Pulsa(1, 1)));
            mapa.WaitForAssertion(() => mapa.FindAll(".rz-dialog-confirm-buttons button").First().Click());
            mapa.WaitForAssertion(() => Assert.Contains("Debe eliminar primero las conexiones", mapa.Markup));
            Assert.Contains(proyecto.Escenario.ListaElementos, e => e.CodElemento == 1);
            // Tampoco una demanda fija a la que llega su toma
            mapa.InvokeAsync(() => map.NotifyLayerClick(mapa.Instance.geoJson.Id, Pulsa(5, 32)));
            mapa.WaitForAssertion(() => mapa.FindAll(".rz-dialog-confirm-buttons button").First().Click());
            // The dialog closes after confirming, but element 5 is still in the list, since toma 6
            // ends at it.
            mapa.WaitForAssertion(() => Assert.Empty(mapa.FindAll(".rz-dialog-confirm-buttons")));
            Assert.Contains(proyecto.Escenario.ListaElementos, e => e.CodElemento == 5);
        }

        [Fact]
        public void LaListaDelMapaFiltraPorTipo()
        {
            var proyecto = Abrir(Modelo());
            using var ctx = PaginasTests.Contexto(proyecto);

            // The list is rendered alone with the model's elements, without the map.
            var lista = ctx.Render<VerListaElementos>(p => p.Add(x => x.ListaElementos, proyecto.Escenario.ListaElementos));

            foreach (var tipo in new[] { "Embalse", "Demanda" })
                lista.FindAll(".rz-multiselect-item").First(i => i.TextContent.Trim() == tipo).Click();

            // E1 (code 3) comes before D1 (code 5) in the model, so the expected D1, E1 also pins
            // the order the grid shows them in.
            lista.WaitForAssertion(() => Assert.Equal(new[] { "D1", "E1" }, lista.FindAll(".rz-data-row").Select(f => f.TextContent.Trim())));
        }

        [Fact]
        public void ElMenuDelMapaLlegaAlAnfitrion()
        {
            var proyecto = Abrir(Modelo());
            var pedidos = new List<(eFuncionMenus, string)>();
            // Menu requests reach the host through this event. The handler records function and
            // option in the order they are raised.
            proyecto.Menu += (f, o) => pedidos.Add((f, o));
            using var ctx = PaginasTests.Contexto(proyecto);
            var (mapa, _) = RenderMapa(ctx);

            foreach (var texto in new[] { TX.Ingles, TX.AcercaDe, TX.Guardar, TX.Cerrar })
                mapa.FindAll(".rz-navigation-item-wrapper").First(e => e.QuerySelector(".rz-navigation-item-text")?.TextContent == texto).Click();

            // Only the language item carries an option ("en"). The others send an empty string.
            Assert.Equal(new[] { (eFuncionMenus.Idioma, "en"), (eFuncionMenus.AcercaDe, ""), (eFuncionMenus.Guardar, ""), (eFuncionMenus.Cerrar, "") }, pedidos);
        }

        /// <summary>
        /// Cada ficha se abre desde el panel del elemento y el valor cambiado en su primer campo
        /// numérico (o su primer interruptor) está en el .mirara guardado.
        /// </summary>
        public static TheoryData<int, Func<Escenario, decimal?>> Fichas() => new()
        {
            { 3, e => (decimal)e.XdEmbalses.Single(o => o.CodElemento == 3).Capacidad },
            { 4, e => e.XdSeriesTiempos.First(o => o.CodElemento == 4).Annio },
            { 5, e => (decimal?)e.XdDemandas.Single(o => o.CodElemento == 5).CoefConsumoEfAplicacion },
            { 6, e => e.XdTomas.Single(o => o.CodElemento == 6).CoefRetornoEfDistribucion },
            { 7, e => (decimal?)e.XdTomasDeEmbalse.Single(o => o.CodElemento == 7).Cota0 },
            { 8, e => e.XdConducciones.Single(o => o.CodElemento == 8).DefCriterioGestion == true ? 1 : 0 },
            { 9, e => (decimal)e.AcuifAlfas.Single(o => o.CodElemento == 9 && o.IndiceAutovalor == 1).Valor },
            { 10, e => (decimal)e.XdBombeos.Single(o => o.CodElemento == 10).CaudalMaximo },
            { 11, e => (decimal)e.XdBombeos.Single(o => o.CodElemento == 11).CaudalMaximo },
            { 12, e => e.XdCentralHidro.Single(o => o.CodElemento == 12).CaudalMaximo },
        };

        [Theory]
        [MemberData(nameof(Fichas))]
        public void UnValorEditadoEnLaFichaQuedaEnElModeloGuardado(int cod, Func<Escenario, decimal?> valor)
        {
            string bd = Modelo();
            var proyecto = Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            // Dialogs opened through the DialogService are drawn into this RadzenDialog host, so
            // the ficha's content is found through it.
            var dialogo = ctx.Render<RadzenDialog>();
            var panel = ctx.Render<PropiedadesElemento>(p => p.Add(x => x.XdElemento, proyecto.Escenario.ListaElementos.Single(e => e.CodElemento == cod)));

            panel.FindAll("button").First(b => b.TextContent.Contains(TX.Caracteristicas)).Click();
            // Waits until the ficha shows either a numeric spinner or a switch in its off state.
            dialogo.WaitForAssertion(() => Assert.NotEmpty(dialogo.FindAll(".rz-dialog-content .rz-spinner-input, .rz-dialog-content .ac-switch-off")));
            var numerico = dialogo.FindAll(".rz-dialog-content .rz-spinner-input").FirstOrDefault();
            // For element 8 the ficha has no spinner, so the first switch is turned on. Its
            // DefCriterioGestion then maps to 1. For element 4 the first spinner is the year of
            // the first series row.
            if (numerico != null)
                numerico.Change("1");
            else
                dialogo.Find(".rz-dialog-content .ac-switch-off").Click();

            // Every case reads back 1 from the reopened model.
            Assert.Equal(1m, valor(GuardarYAbrir(proyecto, bd).Escenario));
        }

        /// <summary>
        /// Series pegadas desde el portapapeles (columnas separadas por tabulador, como las copia una
        /// hoja de cálculo): los doce valores mensuales, la serie por año y paso (el último paso del
        /// año incluido) y la serie mensual por años; lo pegado está en el .mirara guardado.
        /// </summary>
        public static TheoryData<eTipoDatoSerie, string, Func<Escenario, List<decimal?>>> Series() => new()
        {
            { eTipoDatoSerie.MensualMedio, string.Join(Environment.NewLine, Enumerable.Range(1, 12)),
                e => e.XdSeriesMensualMedio.Where(o => o.CodElemento == 3).OrderBy(o => o.Mes).Select(o => (decimal?)o.Valor).ToList() },
            { eTipoDatoSerie.TiempoFecha, "2000\t1\t4" + Environment.NewLine + "2000\t12\t7,5",
                e => e.XdSeriesTiempos.Where(o => o.CodElemento == 3).OrderBy(o => o.Paso).Select(o => o.Valor).ToList() },
            { eTipoDatoSerie.TiempoMensual, "2000\t1\t3" + Environment.NewLine + "2001\t12\t5",
                e => Listas.XdSeriesTiempoMensual.Where(o => o.CodElemento == 3).OrderBy(o => o.Annio).Select(o => o.Valor).ToList() },
        };

        /// <summary>La serie (volumen máximo) del embalse 3 con lo pegado desde el portapapeles.</summary>
        static IRenderedComponent<DatosSerie> Pega(BunitContext ctx, Proyecto proyecto, eTipoDatoSerie tipo, string pegado, int? tipoValor2 = null)
        {
            // The ficha reads the clipboard through navigator.clipboard.readText, here answered
            // with the pasted text.
            ctx.JSInterop.Setup<string>("navigator.clipboard.readText").SetResult(pegado);
            var serie = ctx.Render<DatosSerie>(p => p
                .Add(x => x.XdElemento, proyecto.Escenario.ListaElementos.Single(e => e.CodElemento == 3))
                .Add(x => x.TipoDatoSerie, tipo)
                .Add(x => x.TipoValor, eTipoValor.VolMaximo)
                .Add(x => x.TipoValor2, tipoValor2));
            // Pasting is asynchronous, so callers wait before checking the model.
            serie.FindAll("button").First(b => b.TextContent.Contains(TX.Pegar)).Click();
            return serie;
        }

        [Theory]
        [MemberData(nameof(Series))]
        public void UnaSeriePegadaQuedaEnElModeloGuardado(eTipoDatoSerie tipo, string pegado, Func<Escenario, List<decimal?>> valores)
        {
            string bd = Modelo();
            var proyecto = Abrir(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var serie = Pega(ctx, proyecto, tipo, pegado);
            // The value is the last tab column, read with Spanish decimals: "2000\t12\t7,5" gives
            // 7.5. MensualMedio lines have no tab, so the whole line ("1" to "12") is the value.
            var esperado = pegado.Split(Environment.NewLine).Select(l => (decimal?)decimal.Parse(l.Split('\t').Last(), new System.Globalization.CultureInfo("es-ES"))).ToList();
            // Checked first in memory once the paste lands, then again after save and reopen.
            serie.WaitForAssertion(() => Assert.Equal(esperado, valores(proyecto.Escenario)));

            Assert.Equal(esperado, valores(GuardarYAbrir(proyecto, bd).Escenario));
        }

        /// <summary>Lo pegado en una subserie (TipoValor2) queda en ella y deja las demás subseries.</summary>
        [Fact]
        public void LoPegadoEnUnaSubserieDejaLasDemas()
        {
            var proyecto = Abrir(Modelo());
            // An existing row in subseries 1 (value 9) must survive a paste into subseries 2.
            proyecto.Escenario.XdSeriesTiempos.Add(new() { CodElemento = 3, TipoDato = eTipoValor.VolMaximo, Cod2TipoDato = 1, Annio = 2000, Paso = 1, Valor = 9 });
            using var ctx = PaginasTests.Contexto(proyecto);
            var serie = Pega(ctx, proyecto, eTipoDatoSerie.TiempoFecha, "2000\t1\t4", 2);

            // Both subseries codes remain for element 3: 1 from the existing row and 2 from the
            // paste.
            serie.WaitForAssertion(() => Assert.Equal(new int?[] { 1, 2 },
                proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == 3).Select(o => o.Cod2TipoDato).OrderBy(c => c)));
        }

        /// <summary>Un renglón con un paso fuera de la escala no se pega y se avisa; los demás se pegan.</summary>
        [Fact]
        public void UnPasoFueraDeLaEscalaSeAvisaAlPegar()
        {
            var proyecto = Abrir(Modelo());
            using var ctx = PaginasTests.Contexto(proyecto);
            // Step 13 is beyond the scale of 12 steps, so only the second line, (2000, 1, 5), is
            // pasted.
            var serie = Pega(ctx, proyecto, eTipoDatoSerie.TiempoFecha, "2001\t13\t4" + Environment.NewLine + "2000\t1\t5");

            serie.WaitForAssertion(() => Assert.Contains("Dato erróneo paso=13 en año 2001. No pegado.", serie.Markup));
            // Single proves the rejected line left no row for element 3.
            Assert.Equal(5m, proyecto.Escenario.XdSeriesTiempos.Single(o => o.CodElemento == 3).Valor);
        }

        [Fact]
        public void UnaSerieSeVeEnElGraficoYSeCopiaAlPortapapeles()
        {
            var proyecto = Abrir(Modelo());
            using var ctx = PaginasTests.Contexto(proyecto);
            var serie = ctx.Render<DatosSerie>(p => p
                .Add(x => x.XdElemento, proyecto.Escenario.ListaElementos.Single(e => e.CodElemento == 4))
                .Add(x => x.TipoDatoSerie, eTipoDatoSerie.TiempoFecha)
                .Add(x => x.TipoValor, eTipoValor.Aportacion));

            serie.FindAll("button").First(b => b.TextContent.Contains(TX.vergrafico)).Click();
            var grafico = serie.FindComponent<GraficoLineas>();
            grafico.FindAll("button").First(b => b.TextContent.Contains(TX.Copiar)).Click();

            var copiado = (string)ctx.JSInterop.Invocations["navigator.clipboard.writeText"].Single().Arguments[0];
            // The aportación has 24 values, and the copied text has 25 non-empty lines, one more
            // than the values.
            Assert.Equal(25, copiado.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        }

        /// <summary>La revisión de datos de la ficha lista la incidencia de la demanda sin datos.</summary>
        [Fact]
        public void LaRevisionDeLaFichaListaLaIncidenciaDelModelo()
        {
            var proyecto = Abrir(Modelo());
            using var ctx = PaginasTests.Contexto(proyecto);
            // Stays null until the view raises IncidenciasElementoChanged.
            List<string> incidencias = null;

            var vista = ctx.Render<VistaRevisionDatos>(p => p
                .Add(x => x.Elemento, proyecto.Escenario.ListaElementos.Single(e => e.CodElemento == 5))
                .Add(x => x.IncidenciasElementoChanged, l => incidencias = l));

            // Falls back to an empty list, so the wait retries instead of throwing on null.
            vista.WaitForAssertion(() => Assert.NotEmpty(incidencias ?? new()));
            vista.Find(".collapsable .title").Click();
            // The first incidence must appear in the panel once its collapsable is opened.
            Assert.Contains(incidencias[0], vista.Find(".collapsable-panel").TextContent);
        }

        [Fact]
        public void LosDatosExternosSeExportanSeListanYSeGuardan()
        {
            string bd = Modelo();
            var proyecto = Abrir(bd);
            // Listas is static and shared within the process. Clearing ArchivosExternos keeps
            // another test's list out of this one.
            Listas.ArchivosExternos = null;
            using var ctx = PaginasTests.Contexto(proyecto);
            var menu = ctx.Render<MenuDatosExternos>();

            // Ticks the first checkbox before exporting.
            menu.Find(".rz-chkbox-box").Click();
            menu.FindAll("button").First(b => b.TextContent.Contains(TX.ExportarDatos)).Click();

            var carpeta = Path.GetDirectoryName(bd);
            // The export writes XDSeriesTiempo.csv next to the model file.
            menu.WaitForAssertion(() => Assert.True(File.Exists(Path.Combine(carpeta, "XDSeriesTiempo.csv"))));
            menu.FindAll(".collapsable .title").First().Click();
            // The first collapsable lists the external files, one UnDatoExterno per file, and must
            // include the exported series.
            menu.WaitForAssertion(() => Assert.Contains(menu.FindComponents<UnDatoExterno>(), d => d.Instance.ArchivoSeries?.Archivo == "XDSeriesTiempo.csv"));
            var abierto = GuardarYAbrir(proyecto, bd);
            // After save and reopen, the scenario keeps the flag for external series, and the
            // external file list includes the constant series too.
            Assert.True(abierto.Escenario.XdEscenario.SeriesExternas);
            Assert.Contains(ArchivosCSVExtenos.dameArchivosSeriesExternos(), a => a.Archivo == "XDSeriesCttes.csv");
        }
    }
}
