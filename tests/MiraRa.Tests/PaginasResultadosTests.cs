/*
 * Pruebas de los resultados en las páginas (bunit): archivos del menú Resultados del mapa,
 * gráficos de ComparaGraficos, gráficos de un elemento, mapa en GeoJSON, tabla de datos y
 * publicación, tras ejecutar modelos hechos como lo hace VentanaEjecucion.
 */
using System.IO.Compression;
using AngleSharp.Dom;
using aqtOptimizador;
using Bunit;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using MiraRa.Webview.Pages;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Componentes.OpcionesVarias;
using MiraRa.Webview.Pages.FichasResultados;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class PaginasResultadosTests
    {
        /// <summary>
        /// El modelo mínimo (aportación A1 de 1,5 m3/s al nudo 1, conducción C1 a la salida) con la
        /// demanda D1 (5) de 1 m3/s servida desde el nudo 1 por la toma T1 (6).
        /// </summary>
        static string ModeloDemanda(ECodModelo modelo = ECodModelo.AQT_SIM)
        {
            var bd = ModeloPrueba.Minimo(modelo);
            ModeloPrueba.ConDemanda(bd, 1);
            return bd;
        }

        /// <summary>Abre el modelo como el anfitrión y lo ejecuta como VentanaEjecucion.</summary>
        static Proyecto Ejecuta(string bd)
        {
            var proyecto = ModeloPrueba.Abrir(bd);
            ModeloPrueba.Ejecuta(proyecto);
            return proyecto;
        }

        static IElement Boton(IRenderedComponent<IComponent> cut, string texto) =>
            cut.FindAll("button").First(b => b.TextContent.Trim() == texto);

        /// <summary>Elige en la lista desplegable de nombre dado (o en la última) la entrada de ese texto.</summary>
        static void Elige(IRenderedComponent<IComponent> cut, string lista, string texto)
        {
            var listas = cut.FindAll(".rz-dropdown");
            var dd = lista == null ? listas.Last() : listas.First(d => d.QuerySelector("input")?.GetAttribute("name") == lista);
            dd.QuerySelectorAll("li.rz-dropdown-item").First(li => li.TextContent.Trim() == texto).Click();
        }

        static void Abre(IRenderedComponent<IComponent> cut, string apartado) =>
            cut.InvokeAsync(() => cut.FindAll(".rz-accordion-header a").First(a => a.TextContent.Trim() == apartado).Click()).Wait();

        /// <summary>
        /// Pinta ComparaGraficos y espera a que acabe su OnInitializedAsync: entonces la
        /// configuración tiene sus listas. Deja abierto el apartado dado.
        /// </summary>
        static IRenderedComponent<ComparaGraficos> Graficos(BunitContext ctx, string apartado = "Visor de gráficos")
        {
            var cg = ctx.Render<ComparaGraficos>();
            Abre(cg, "Configurar la salida de gráficos");
            for (int i = 0; i < 250 && !cg.FindAll("li.rz-dropdown-item").Any(); i++)
            {
                Thread.Sleep(20);
                cg.Render();
            }
            if (apartado != "Configurar la salida de gráficos")
                Abre(cg, apartado);
            return cg;
        }

        /// <summary>Pulsa la opción de menú del mapa con ese texto.</summary>
        static void Menu(IRenderedComponent<IComponent> mapa, string texto) =>
            mapa.FindAll("li.rz-navigation-item").First(li => li.QuerySelector(".rz-navigation-item-text")?.TextContent.Trim() == texto).Click();

        static List<RsGraficoLineas> Grafico(IRenderedComponent<IComponent> cut) => cut.FindComponent<GraficoLineas>().Instance.Series;

        /// <summary>Abre la ficha del elemento, pulsa su botón de gráficos y pinta el diálogo que pide.</summary>
        static IRenderedComponent<IComponent> GraficosDelElemento(BunitContext ctx, int codElemento, out Type pagina)
        {
            Type abierta = null;
            Dictionary<string, object> parametros = null;
            ctx.Services.GetRequiredService<DialogService>().OnOpen += (t, tipo, pars, o) => { abierta = tipo; parametros = pars; };
            var ficha = ctx.Render<PropiedadesElemento>(p => p.Add(x => x.XdElemento, Listas.ListaElementos.First(e => e.CodElemento == codElemento)));
            Boton(ficha, "Gráfico de resultados").Click();
            pagina = abierta;
            return ctx.Render(b => { b.OpenComponent(0, abierta); b.AddMultipleAttributes(1, parametros); b.CloseComponent(); });
        }

        [Fact]
        public void MenuResultadosAbreCadaTablaConElExplorador()
        {
            var proyecto = Ejecuta(ModeloDemanda());
            // Sustituto de explorer.exe que anota lo que se le pide abrir
            string programas = Directory.CreateTempSubdirectory("programas").FullName, abiertos = Path.Combine(programas, "abiertos.txt");
            File.WriteAllText(Path.Combine(programas, "explorer.exe"), $"#!/bin/sh\necho \"$1\" >> '{abiertos}'\n");
            File.SetUnixFileMode(Path.Combine(programas, "explorer.exe"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", programas + Path.PathSeparator + path);
            try
            {
                using var ctx = PaginasTests.Contexto(proyecto);
                var mapa = ctx.Render<Mapa>();
                var tablas = new[] { "Informe resumen", "Eco de datos", "Tabla de garantías", "Tabla de balances", "Tabla anual", "Tabla mensual", "Tabla diaria" };
                foreach (var t in tablas)
                    Menu(mapa, t);
                for (int i = 0; i < 500 && (!File.Exists(abiertos) || File.ReadAllLines(abiertos).Length < tablas.Length); i++)
                    Thread.Sleep(20);
                Assert.Equal(new[] { "ResumenMensual.txt", "EcoDatos.txt", "GarantiaDemandas.csv", "aqtTablaBalan.csv",
                    "aqtTablaAnual.csv", "aqtTablaVolumen.csv", "aqtTablaCaudal.csv" }, File.ReadAllLines(abiertos));
                // Sin calidad en el escenario no se ofrecen sus resultados
                Assert.DoesNotContain(mapa.FindAll(".rz-navigation-item-text"), e => e.TextContent.Trim() == "Resultados de la simulación de calidad");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>
        /// Las tablas se ofrecen si existen (sin demandas no hay tabla de garantías); la de calidad
        /// se ofrece si el escenario la pide, y sin archivo avisa en vez de abrir nada.
        /// </summary>
        [Fact]
        public void MenuResultadosOfreceLoQueHay()
        {
            var proyecto = Ejecuta(ModeloPrueba.Minimo());
            Listas.XdEscenario.AqtCal = true;
            using var ctx = PaginasTests.Contexto(proyecto);
            var mapa = ctx.Render<Mapa>();
            var opciones = mapa.FindAll(".rz-navigation-item-text").Select(e => e.TextContent.Trim()).ToList();
            Assert.DoesNotContain("Tabla de garantías", opciones);
            Assert.Contains("Tabla de balances", opciones);
            Menu(mapa, "Resultados de la simulación de calidad");
            mapa.WaitForAssertion(() => Assert.Contains("Sin datos", mapa.Markup));
        }

        [Fact]
        public void GraficoNuevoSuperpuestoYCopiado()
        {
            var proyecto = Ejecuta(ModeloDemanda());
            using var ctx = PaginasTests.Contexto(proyecto);
            var cg = Graficos(ctx);

            Elige(cg, "DropDownTipo", "Aportación intermedia");
            Elige(cg, "DropDownNombre", "A1");
            Elige(cg, "DropDownResult", "Caudal");
            Boton(cg, "Nuevo gráfico").Click();
            Assert.Equal(Enumerable.Repeat(1.5m, 12), Grafico(cg).Select(p => p.Y));
            Assert.Equal(new DateTime(2000, 12, 1), Grafico(cg).Last().Xt);

            Elige(cg, "DropDownTipo", "Demanda consuntiva");
            Elige(cg, "DropDownNombre", "D1");
            Elige(cg, "DropDownResult", "Suministro");
            Boton(cg, "Añadir al gráfico").Click();
            Assert.Equal(new[] { "A1: Caudal", "Minimo:D1: Suministro" }, Grafico(cg).Select(p => p.Nombre).Distinct());
            Assert.Equal(Enumerable.Repeat(1m, 12), Grafico(cg).Skip(12).Select(p => p.Y));

            Boton(cg, "Copiar").Click();
            cg.WaitForAssertion(() => Assert.Single(ctx.JSInterop.Invocations["navigator.clipboard.writeText"]));
            var csv = ((string)ctx.JSInterop.Invocations["navigator.clipboard.writeText"].Single().Arguments[0]).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(1 + 24, csv.Length);
        }

        /// <summary>
        /// Se guarda una simulación del modelo sin demandas (no deja tabla de garantías), se vuelve
        /// a simular con otra aportación y se comparan: la guardada y la actual dan cada una lo suyo.
        /// </summary>
        [Fact]
        public async Task GuardaLaSimulacionYLaComparaConLaActual()
        {
            var bd = ModeloPrueba.Minimo();
            var proyecto = Ejecuta(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var cg = Graficos(ctx, "Comparar con otras simulaciones");
            cg.Find("input.rz-textbox").Change("Base");
            Boton(cg, "Guardar").Click();
            Assert.Contains("Simulación guardada", cg.Markup);

            new ArchivoZip(bd).SaveXdSeriesTiempos(Enumerable.Range(1, 12).Select(p =>
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = 3m }).ToList());
            proyecto = Ejecuta(bd);
            using var ctx2 = PaginasTests.Contexto(proyecto);
            cg = Graficos(ctx2);
            decimal[] Caudal()
            {
                if (!cg.FindAll("button").Any(b => b.TextContent.Trim() == "Nuevo gráfico"))
                    Abre(cg, "Visor de gráficos");
                Boton(cg, "Nuevo gráfico").Click();
                return Grafico(cg).Select(p => p.Y).Distinct().ToArray();
            }
            Assert.Equal(new[] { 3m }, Caudal());
            Abre(cg, "Comparar con otras simulaciones");
            // La simulación actual ya está cargada
            Assert.True(Boton(cg, "Archivo de resultados cargado").HasAttribute("disabled"));
            Elige(cg, "DropDownSimPrevia", "Base");
            await Boton(cg, "Cargar archivo de resultados").ClickAsync(new());
            Assert.Equal(new[] { 1.5m }, Caudal());
            Abre(cg, "Comparar con otras simulaciones");
            Elige(cg, "DropDownSimPrevia", "Minimo");
            Assert.Equal(new[] { 3m }, Caudal());
        }

        /// <summary>Cada tipo de resultado se ofrece una vez, aunque tenga varios nombres.</summary>
        [Fact]
        public void TiposDeResultadoSinRepetir()
        {
            var proyecto = Ejecuta(ModeloPrueba.Minimo());
            using var ctx = PaginasTests.Contexto(proyecto);
            var cg = Graficos(ctx, "Configurar la salida de gráficos");
            var tipos = cg.FindAll(".rz-dropdown").First(d => d.QuerySelector("input")?.GetAttribute("name") == "DropDownTiposResultados")
                .QuerySelectorAll("li.rz-dropdown-item").Select(li => li.TextContent.Trim()).ToList();
            Assert.Single(tipos, "Embalse: Volumen");
            Assert.Single(tipos, "Conducción: Caudal");
        }

        /// <summary>
        /// Un elemento añadido a la selección de gráficos sin marcar deja de escribirse en los
        /// resultados de la siguiente simulación, una vez guardado el modelo.
        /// </summary>
        [Fact]
        public void EligeLosElementosQueSeGrafican()
        {
            var bd = ModeloPrueba.Minimo();
            var proyecto = Ejecuta(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var cg = Graficos(ctx, "Configurar la salida de gráficos");
            Elige(cg, null, "C1");
            cg.FindAll("button.rz-button-xs").Last().Click();
            Assert.Contains(Listas.Rs_SeleccionGraficosElementos, s => s.CodElemento == 4 && !s.Ver);
            proyecto.CSVGuardar();

            Ejecuta(bd);
            var filas = File.ReadAllLines("aqtBDCaudal.csv");
            Assert.Contains(filas, l => l.Contains(";3;A1;"));
            Assert.DoesNotContain(filas, l => l.Contains(";4;C1;"));
        }

        [Fact]
        public void GraficoDeGestionDeUnElemento()
        {
            var proyecto = Ejecuta(ModeloDemanda());
            using var ctx = PaginasTests.Contexto(proyecto);
            var cut = GraficosDelElemento(ctx, 3, out var pagina);
            Assert.Equal(typeof(GestorGraficos), pagina);
            Assert.Equal("Simulación de gestión", cut.Find(".rz-tabview-nav li").TextContent.Trim());
            Assert.Equal(Enumerable.Repeat(1.5m, 12), Grafico(cut).Select(p => p.Y));
        }

        [Fact]
        public void GraficoDeProbabilidadTrasElRiesgo()
        {
            var bd = ModeloDemanda(ECodModelo.AQT_RISK);
            var zip = new ArchivoZip(bd);
            var esc = zip.DameXdEscenario();
            esc.RKNumeroSimulaciones = 3;
            esc.RKGenSeriesSincrona = false;
            zip.SaveXdEscenario(esc);
            zip.SaveXd(new List<RK_Estadisticas> { new() { CodElemento = 5, TipoDato = 703, Valor = 50 } }, ArchivoZip.csvRKEstadisticas);
            // Tres series de la aportación: 0,5, 1 y 1,5 m3/s
            Directory.SetCurrentDirectory(Path.GetDirectoryName(bd));
            for (int k = 1; k <= 3; k++)
                ArchivosCSVExtenos.SaveXdSeriesTiempos(Enumerable.Range(1, 12).Select(p =>
                    new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = 0.5m * k }).ToList(), $"SeriesAleatorias.{k}.csv");
            var proyecto = Ejecuta(bd);
            using var ctx = PaginasTests.Contexto(proyecto);
            var cut = GraficosDelElemento(ctx, 5, out var pagina);
            Assert.Equal(typeof(GestorGraficos), pagina);
            cut.FindAll(".rz-tabview-nav li a").First(a => a.TextContent.Trim() == "Resultados de la simulación probabilística").Click();
            cut.FindAll(".rz-radio-btn").First(r => r.TextContent.Contains("Probabilidad de fallo de nivel")).Click();
            var serie = Grafico(cut);
            // Una línea por nivel pedido (50 %), con un punto por paso
            Assert.Equal(12, serie.Count);
            Assert.Single(serie.Select(p => p.Nombre).Distinct());
        }

        /// <summary>Publica una copia del modelo con la simulación guardada "Base"; devuelve la copia.</summary>
        static string Publica(Proyecto proyecto, out string simulaciones)
        {
            new GestorResultados(proyecto.ArchivoZip).AddExterna(new Rs_SimulacionesPreviasGuardadas { Descripcion = "Base" });
            using var ctx = PaginasTests.Contexto(proyecto);
            var pub = ctx.Render<MenuPublicarResultados>();
            Boton(pub, "Ver simulaciones").Click();
            simulaciones = pub.Find("table").TextContent;
            Boton(pub, "Exportar datos").Click();
            return Path.GetFullPath("PublicacionWeb.mirara");
        }

        [Fact]
        public void PublicaElModeloConSusSimulacionesGuardadas()
        {
            var proyecto = Ejecuta(ModeloPrueba.Minimo());
            var copia = Publica(proyecto, out var simulaciones);
            Assert.Contains("Base", simulaciones);
            string guardada = File.ReadAllLines("Rs_SimulacionesPrevias.csv")[1].Split(';')[1];
            using var zip = ZipFile.OpenRead(copia);
            var entradas = zip.Entries.Select(e => e.FullName).ToList();
            Assert.Contains("XDElementos.csv", entradas);
            Assert.Contains("Rs_SimulacionesPrevias.csv", entradas);
            Assert.Contains(guardada + "/aqtBDCaudal.csv", entradas);
        }

        /// <summary>En el modelo publicado, el gráfico de un elemento compara sus simulaciones guardadas.</summary>
        [Fact]
        public void GraficoDeEscenariosEnElModeloPublicado()
        {
            var copia = Publica(Ejecuta(ModeloPrueba.Minimo()), out _);
            var proyecto = ModeloPrueba.Abrir(copia);
            using var ctx = PaginasTests.Contexto(proyecto);
            var cut = GraficosDelElemento(ctx, 3, out var pagina);
            Assert.Equal(typeof(GraficoEscenarios), pagina);
            Assert.All(Grafico(cut), p => Assert.Equal("Base", p.Nombre));
            Assert.Equal(Enumerable.Repeat(1.5m, 12), Grafico(cut).Select(p => p.Y));
        }

        [Fact]
        public void VistaTablasDatosMuestraYRenombraLosElementos()
        {
            var proyecto = ModeloPrueba.Abrir(ModeloPrueba.Minimo());
            using var ctx = PaginasTests.Contexto(proyecto);
            var vista = ctx.Render<VistaTablasDatos>();
            Assert.Equal(new[] { "N1", "Salida", "A1", "C1" }, vista.FindAll(".rz-data-row td:nth-child(2)").Select(c => c.TextContent.Trim()));
            vista.FindAll("input.rz-textbox")[2].Change("Rio");
            Assert.Equal("Rio", Listas.ListaElementos[2].NomElem);
        }
    }
}
