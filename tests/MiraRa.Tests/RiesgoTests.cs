/*
 * Pruebas de riesgo (AQT-RISK), seguimiento y generación de series, llamados como los llama
 * VentanaEjecucion, sobre modelos guardados con ArchivoZip como los guardan las páginas.
 */
using System.Globalization;
using aqt.GeneradorSeries;
using aqtOptimizador;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using MiraRa.CSV.seguimiento;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class RiesgoTests
    {
        /// <summary>Como VentanaEjecucion: carpeta del escenario y Sistema0 con el modelo del escenario.</summary>
        static string Ejecuta(string bd)
        {
            ModeloPrueba.Ejecuta(ModeloPrueba.Abrir(bd));
            return Directory.GetCurrentDirectory();
        }

        /// <summary>Como VentanaEjecucion con GENERA_SERIES.</summary>
        static string Genera(string bd)
        {
            var proyecto = ModeloPrueba.Abrir(bd);
            Directory.SetCurrentDirectory(Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);
            new GestorSeries(proyecto.ArchivoZip, "esquema.mirara").ProcesoCompleto();
            return Directory.GetCurrentDirectory();
        }

        static void CambiaEscenario(string bd, Action<XDEscenario> cambio)
        {
            var zip = new ArchivoZip(bd);
            var esc = zip.DameXdEscenario();
            cambio(esc);
            zip.SaveXdEscenario(esc);
        }

        /// <summary>
        /// El modelo mínimo con una demanda (5) de 3 m3/s servida desde el nudo 1 por la toma 6,
        /// con las estadísticas de déficit (703, 704) pedidas para ella.
        /// </summary>
        static string ModeloRiesgo(ECodModelo modelo, bool sincrona)
        {
            var bd = ModeloPrueba.Minimo(modelo);
            CambiaEscenario(bd, e => { e.RKNumeroSimulaciones = 3; e.RKGenSeriesSincrona = sincrona; });
            ModeloPrueba.ConDemanda(bd, 3);
            var zip = new ArchivoZip(bd);
            zip.SaveXd(new List<RK_Estadisticas> { new() { CodElemento = 5, TipoDato = 703, Valor = 50 }, new() { CodElemento = 5, TipoDato = 704, Valor = 50 } }, ArchivoZip.csvRKEstadisticas);
            return bd;
        }

        /// <summary>
        /// Modelo de generación de la aportación 3 e historia mensual de 1990 a 1999: el caudal de
        /// cada dato es valor(año 1..10, mes 1..12); cv, el coeficiente de variación.
        /// </summary>
        static void GuardaHistoria(string bd, eModeloGenerarSeries modelo, Func<int, int, float> valor, decimal cv = 0.2m)
        {
            var zip = new ArchivoZip(bd);
            zip.SaveXd(new List<S_ModeloGeneracionSeries> { new() { CodElemento = 3, TipoValor = eTipoValor.Aportacion, OpcionTipoModelo = modelo } }, ArchivoZip.csvSModelosGeneracionSeries);
            zip.SaveXd(new List<S_DatosHistoricosId> { new() { CodDato = 1, Nombre = "Hist", Descriptor = "x" } }, ArchivoZip.csvSDatosHistoricosId);
            zip.SaveXd(Enumerable.Range(0, 120).Select(m => new S_DatosHistoricos { CodDato = 1, Fecha = new DateTime(1990, 1, 1).AddMonths(m), Valor = valor(m / 12 + 1, m % 12 + 1) }).ToList(), ArchivoZip.csvSDatosHistoricos);
            zip.SaveXd(new List<S_DatosHistoricosElementos> { new() { CodDato = 1, CodElemento = 3, TipoValor = eTipoValor.Aportacion, CoeficienteVariacion = cv } }, ArchivoZip.csvSDatosHistoricosElems);
        }

        /// <summary>FDistrib.csv: por nivel de probabilidad, el valor de cada paso.</summary>
        static List<decimal[]> LeeFDistrib(string dir)
        {
            var lineas = File.ReadAllLines(Path.Combine(dir, "FDistrib.csv")).Skip(1).Where(l => l.Length > 0);
            return lineas.Select(l => l.Split(';').Skip(1).Select(v => decimal.Parse(v, CultureInfo.CurrentCulture)).ToArray()).ToList();
        }

        [Fact]
        public void RiesgoSincronoSobreSeriesGeneradas()
        {
            // Julio de 2000 a junio de 2001. Historia: sin caudal en julio, y 0,2·año + 0,01·mes
            // los demás meses, siempre por debajo de la demanda (3 m3/s): el déficit de cada paso
            // dice de qué año y mes salió su caudal.
            var bd = ModeloRiesgo(ECodModelo.AQT_RISK, true);
            CambiaEscenario(bd, e => { e.PasoIni = 7; e.PasoFin = 6; e.AnyoFin = 2001; });
            GuardaHistoria(bd, eModeloGenerarSeries.Punteo, (a, m) => m == 7 ? 0 : 0.2f * a + 0.01f * m);
            var dir = Ejecuta(bd);

            var fd = LeeFDistrib(dir);
            Assert.Equal(3, fd.Count);
            Assert.All(fd, f => Assert.Equal(12, f.Length));
            // El primer paso (julio) es la demanda entera en todas las series: da la unidad.
            decimal demanda = fd[0][0];
            Assert.All(fd, f => { Assert.Equal(demanda, f[0]); Assert.Equal(demanda, f.Max()); });
            for (int j = 1; j < 12; j++)
            {
                int mes = (6 + j) % 12 + 1;
                var annios = fd.Select(f => (3 - 0.01m * mes - 3 * f[j] / demanda) / 0.2m).ToList();
                Assert.All(annios, a => { Assert.InRange(Math.Round(a), 1, 10); Assert.Equal(Math.Round(a), a, 2); });
                Assert.Equal(3, annios.Select(a => Math.Round(a)).Distinct().Count());
            }
            Assert.Equal(12, File.ReadAllLines(Path.Combine(dir, "Estadistic.txt")).Length);
            var bdRisk = File.ReadAllLines(Path.Combine(dir, "aqtBDRisk.csv"));
            Assert.Equal(3 * 12, bdRisk.Count(l => l.Contains(";5;D1;") && l.Contains(";Curva;")));
        }

        /// <summary>
        /// Como en el programa: se generan las series (cuatro SeriesAleatorias.k.csv) y el riesgo
        /// asíncrono las lee. Historia: sin caudal en enero y 0,5 + 0,2·año los demás meses. El
        /// riesgo portátil (código 4) recorre el mismo camino.
        /// </summary>
        [Theory]
        [InlineData(ECodModelo.AQT_RISK)]
        [InlineData(ECodModelo.AQTOPTIMIZADORRISKPORTABLE)]
        public void RiesgoAsincronoSobreSeriesGeneradasAntes(ECodModelo modelo)
        {
            var bd = ModeloRiesgo(modelo, false);
            CambiaEscenario(bd, e => e.RKNumeroSimulaciones = 4);
            GuardaHistoria(bd, eModeloGenerarSeries.Punteo, (a, m) => m == 1 ? 0 : 0.5f + 0.2f * a);
            Genera(bd);
            var dir = Ejecuta(bd);

            var fd = LeeFDistrib(dir);
            Assert.Equal(4, fd.Count);
            // Enero es la demanda entera en todas las series; los demás pasos, la de su año.
            decimal demanda = fd[0][0];
            Assert.All(fd, f => Assert.Equal(demanda, f.Max()));
            var annios = fd.Select(f => (2.5m - 3 * f.Skip(1).Distinct().Single() / demanda) / 0.2m).ToList();
            Assert.All(annios, a => { Assert.InRange(Math.Round(a), 1, 10); Assert.Equal(Math.Round(a), a, 2); });
            Assert.Equal(4, annios.Select(a => Math.Round(a)).Distinct().Count());
            // Las garantías de una sola serie no se escriben en riesgo.
            Assert.False(File.Exists(Path.Combine(dir, "GarantiaDemandas.csv")));
        }

        /// <summary>
        /// Cada serie empieza del volumen inicial del modelo (50 hm3 en el embalse 1), aunque los
        /// archivos de series traigan otro.
        /// </summary>
        [Fact]
        public void RiesgoCadaSerieEmpiezaDelEstadoInicialDelModelo()
        {
            var bd = ModeloPrueba.Minimo(ECodModelo.AQT_RISK);
            CambiaEscenario(bd, e => { e.RKNumeroSimulaciones = 3; e.RKGenSeriesSincrona = false; });
            var zip = new ArchivoZip(bd);
            var elems = zip.DameElementos();
            elems[0].CodTipoElem = eTipoElemento.Embalse;
            zip.SaveElementos(elems);
            zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 1, Capacidad = 1000, TipoVolumenInicial = eTipoDatoSerie.Ctte } });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 1, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 50 } });
            zip.SaveXd(new List<RK_Estadisticas> { new() { CodElemento = 1, TipoDato = 702, Valor = 50 } }, ArchivoZip.csvRKEstadisticas);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(bd));
            for (int k = 1; k <= 3; k++)
                ArchivosCSVExtenos.SaveXdSeriesTiempos(Enumerable.Range(1, 12).Select(p =>
                    new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = 1 })
                    .Append(new XDSeriesTiempo { CodElemento = 1, TipoDato = eTipoValor.EmbalseVolumenInicial, Annio = 2000, Paso = 1, Valor = 0 }).ToList(), $"SeriesAleatorias.{k}.csv");
            var dir = Ejecuta(bd);

            var fd = LeeFDistrib(dir);
            Console.WriteLine(string.Join("\n", fd.Select(f => string.Join(" ", f))));
            Assert.Equal(3, fd.Count);
            Assert.All(fd, f => Assert.Equal(fd[0], f));
        }

        /// <summary>
        /// Seguimiento con fechas (pasos de 30 días desde el 1 de enero de 2000): la toma 6 aforada
        /// a 1 m3/s en los tres primeros pasos y su capacidad cambiada a 0,5 m3/s el 30 de abril
        /// (comienzo del quinto paso).
        /// </summary>
        [Fact]
        public void SeguimientoSigueAforosYCambios()
        {
            var bd = ModeloRiesgo(ECodModelo.seguimiento, true);
            CambiaEscenario(bd, e => { e.CodTiempo = 1; e.Escala = 30; e.FechaIni = new DateTime(2000, 1, 1); e.FechaFin = new DateTime(2000, 6, 28); });
            var zip = new ArchivoZip(bd);
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.Ctte } });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Valor = 10 }, new() { CodElemento = 5, TipoDato = eTipoValor.Demanda, Valor = 3 } });
            zip.SaveXd(new List<SG_Elementos> { new() { CodElemento = 6, SimulaAforo = true, MargenError = 0 } }, ArchivoZip.csvSGElementos);
            zip.SaveXd(Enumerable.Range(0, 3).Select(i => new SG_SeriesAforoDto { CodElemento = 6, TipoDato = (int)eTipoValor.Uso, Fecha = new DateTime(2000, 1, 1).AddDays(30 * i), Valor = 1 }).ToList(), ArchivoZip.csvSGSeries);
            zip.SaveXd(new List<SG_CambiosDto> { new() { CodElemento = 6, IdParametro = (int)eParametroCambia.CapacidadCanal, Fecha = new DateTime(2000, 4, 30), NuevoValor = 0.5m } }, ArchivoZip.csvSGCambios);
            var dir = Ejecuta(bd);

            var filas = File.ReadAllLines(Path.Combine(dir, "aqtBDCaudal.csv")).Select(l => l.Split(';')).Where(c => c.Length > 8 && c[2] == "5").ToList();
            decimal Valor(string tipo, int paso) => decimal.Parse(filas.Where(c => c[7] == tipo).ElementAt(paso)[8], CultureInfo.CurrentCulture);
            var suministro = Enumerable.Range(0, 6).Select(p => Math.Round(Valor("Suministro", p), 3)).ToArray();
            Assert.Equal(new[] { 1m, 1m, 1m, Math.Round(Valor("Dotación", 3), 3), 0.5m, 0.5m }, suministro);
        }

        /// <summary>
        /// Modelo de generación: la aportación 3 sobre la historia 100 + año (constante en cada año),
        /// con variación del 0,2 %; cinco series.
        /// </summary>
        static string ModeloGeneracion(bool fechas, eModeloGenerarSeries modelo)
        {
            var bd = ModeloPrueba.Minimo();
            CambiaEscenario(bd, e =>
            {
                e.RKNumeroSimulaciones = 5;
                if (fechas) { e.CodTiempo = 1; e.Escala = 30; e.FechaIni = new DateTime(2000, 1, 1); e.FechaFin = new DateTime(2000, 12, 26); }
            });
            GuardaHistoria(bd, modelo, (a, m) => 100 + a, 0.002m);
            return bd;
        }

        /// <summary>Las series SeriesAleatorias.1..5.csv: doce pasos seguidos cada una.</summary>
        static List<List<XDSeriesTiempo>> LeeSeriesGeneradas(string dir, bool fechas)
        {
            var series = Enumerable.Range(1, 5).Select(k => ArchivosCSVExtenos.DameXdSeriesTiempo_Externo(Path.Combine(dir, $"SeriesAleatorias.{k}.csv"))).ToList();
            foreach (var s in series)
            {
                Assert.Equal(12, s.Count);
                Assert.All(s, x => Assert.Equal(3, x.CodElemento));
                if (fechas) Assert.Equal(Enumerable.Range(0, 12).Select(i => new DateTime(2000, 1, 1).AddDays(30 * i)), s.Select(x => x.Fecha.Value));
                else Assert.Equal(Enumerable.Range(1, 12), s.Select(x => x.Paso.Value));
            }
            return series;
        }

        /// <summary>
        /// Cada serie es un año entero de la historia (el punteo exacto, su variación a menos de
        /// 1,2), y cada una de un año distinto.
        /// </summary>
        static void CadaSerieEsUnAnnioHistorico(List<List<XDSeriesTiempo>> series, decimal variacion)
        {
            var annios = series.Select(s => Math.Round(s.Average(x => x.Valor.Value)) - 100).ToList();
            for (int k = 0; k < series.Count; k++)
            {
                Assert.InRange(annios[k], 1, 10);
                Assert.All(series[k], x => Assert.InRange(x.Valor.Value - 100 - annios[k], -variacion, variacion));
            }
            Assert.Equal(series.Count, annios.Distinct().Count());
        }

        [Fact]
        public void GeneracionSeriesPorPunteo()
        {
            var dir = Genera(ModeloGeneracion(false, eModeloGenerarSeries.Punteo));
            CadaSerieEsUnAnnioHistorico(LeeSeriesGeneradas(dir, false), 0);
        }

        /// <summary>
        /// La generación sigue la historia con pasos de días, con variación aleatoria y tras otra
        /// ejecución en el mismo proceso (optimización de ventana 3, riesgo síncrono).
        /// </summary>
        [Theory]
        [InlineData(true, eModeloGenerarSeries.Punteo, ECodModelo.None)]
        [InlineData(false, eModeloGenerarSeries.Punteo_variacion, ECodModelo.None)]
        [InlineData(false, eModeloGenerarSeries.Punteo, ECodModelo.AQT_OPT)]
        [InlineData(false, eModeloGenerarSeries.Punteo, ECodModelo.AQT_RISK)]
        public void GeneracionSigueLaHistoria(bool fechas, eModeloGenerarSeries modelo, ECodModelo previo)
        {
            var bd = ModeloGeneracion(fechas, modelo);
            if (previo == ECodModelo.AQT_OPT)
            {
                // El mismo modelo optimizado antes con ventana de tres pasos; acabe o no, la
                // optimización deja su programa y su ventana.
                CambiaEscenario(bd, e => { e.CodModelo = previo; e.NumPOpt = 3; e.NumPSalto = 1; });
                try { Ejecuta(bd); } catch (Exception) { }
            }
            else if (previo == ECodModelo.AQT_RISK)
            {
                var rk = ModeloRiesgo(ECodModelo.AQT_RISK, true);
                GuardaHistoria(rk, eModeloGenerarSeries.Punteo, (a, m) => 0.2f * a);
                Ejecuta(rk);
            }
            var dir = Genera(bd);
            CadaSerieEsUnAnnioHistorico(LeeSeriesGeneradas(dir, fechas), modelo == eModeloGenerarSeries.Punteo ? 0 : 1.2m);
        }

        /// <summary>
        /// Calidad por modelo estadístico lognormal: sin desviación, el valor aleatorio es la media,
        /// también por debajo de 1.
        /// </summary>
        [Fact]
        public void LognormalSinDesviacionDaLaMedia()
        {
            Listas.QSeriesDistribucion = new() { new() { CodElemento = 1, CodigoContaminante = 10, Distrib = eFuncionDistribucion.Lognormal, Med = 0.5, Desv = 0 } };
            var valor = Task.Run(() => new GestorSeries().DameAleatorioCalidad(1, 10));

            Assert.True(valor.Wait(5000));
            Assert.Equal(0.5, valor.Result, 4);
        }
    }
}
