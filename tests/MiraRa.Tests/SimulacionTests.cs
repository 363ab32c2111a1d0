/*
 * Pruebas de los trabajos de simulación y optimización (Sistema0, como lo llama VentanaEjecucion)
 * sobre un modelo con embalse, aportación, dos demandas y conducciones guardado con ArchivoZip, y
 * de las series externas sueltas en la carpeta del escenario.
 */
using System.Globalization;
using aqtOptimizador;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class SimulacionTests
    {
        /// <summary>hm3 de 1 m3/s en un paso mensual (30 días).</summary>
        const double Hm3Mes = 2.592;

        /// <summary>
        /// Aportación A1 (3) al embalse E1 (5, 100 hm3, volumen inicial 10 hm3), conducción C1 del
        /// embalse al nudo N1, tomas T1/T2 a la demanda urbana D1 (8; 1 m3/s de julio a diciembre) y a
        /// la demanda D2 (11; 1 m3/s todo el año) y conducción C2 de N1 a la salida. A1 da 0,5 m3/s de
        /// enero a junio y nada después.
        /// </summary>
        static string Modelo(ECodModelo modelo = ECodModelo.AQT_SIM, int? ventana = null, bool externas = false,
            eTipoDatoSerie? tipoVolIni = eTipoDatoSerie.V, Action<ArchivoZip> mas = null)
        {
            var zip = ModeloPrueba.Nuevo("modelo", "modelo.mirara", out string bd);
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2000,
                CodModelo = modelo, NumPOpt = ventana, NumPSalto = ventana, SeriesExternas = externas, Titulo = "Embalse" });
            zip.SaveElementos(new List<XDElemento>
            {
                new() { CodElemento = 1, CodTipoElem = eTipoElemento.teNudo, NomElem = "N1", NumUser = 1 },
                new() { CodElemento = 2, CodTipoElem = eTipoElemento.teNudo, NomElem = "Salida", NumUser = 0 },
                new() { CodElemento = 3, CodTipoElem = eTipoElemento.teAportacionesIntermedias, NomElem = "A1", NudoDestino = 5 },
                new() { CodElemento = 5, CodTipoElem = eTipoElemento.teEmbalse, NomElem = "E1" },
                new() { CodElemento = 6, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C1", NudoOrigen = 5, NudoDestino = 1 },
                new() { CodElemento = 7, CodTipoElem = eTipoElemento.teTomaDemanda, NomElem = "T1", NudoOrigen = 1, NudoDestino = 8 },
                new() { CodElemento = 8, CodTipoElem = eTipoElemento.teDemandaUrbana, NomElem = "D1" },
                new() { CodElemento = 10, CodTipoElem = eTipoElemento.teTomaDemanda, NomElem = "T2", NudoOrigen = 1, NudoDestino = 11 },
                new() { CodElemento = 11, CodTipoElem = eTipoElemento.teDemandaConsuntiva, NomElem = "D2" },
                new() { CodElemento = 9, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C2", NudoOrigen = 1, NudoDestino = 2 },
            });
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.SerieTemporal } });
            zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 5, Capacidad = 100, Prioridad = 1, TipoVolumenInicial = tipoVolIni } });
            zip.SaveXdDemandas(new List<XDDemanda>
            {
                new() { CodElemento = 8, TipoDemandaBruta = eTipoDatoSerie.SerieTemporal, CoefConsumoEfAplicacion = 1 },
                new() { CodElemento = 11, TipoDemandaBruta = eTipoDatoSerie.Ctte, CoefConsumoEfAplicacion = 1 },
            });
            zip.SaveXdTomas(new List<XD_DemandaToma> { new() { CodElemento = 7, Prioridad = 1 }, new() { CodElemento = 10, Prioridad = 1 } });
            var cttes = new List<XDSeriesCtte> { new() { CodElemento = 11, TipoDato = eTipoValor.Demanda, Valor = 1 } };
            var tiempos = Enumerable.Range(1, 12).SelectMany(p => new[] {
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = p <= 6 ? 0.5m : 0m },
                new XDSeriesTiempo { CodElemento = 8, TipoDato = eTipoValor.Demanda, Annio = 2000, Paso = p, Valor = p <= 6 ? 0m : 1m } }).ToList();
            if (tipoVolIni == eTipoDatoSerie.V)
                cttes.Add(new() { CodElemento = 5, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 10 });
            else if (tipoVolIni == eTipoDatoSerie.S)
                tiempos.Add(new() { CodElemento = 5, TipoDato = eTipoValor.EmbalseVolumenInicial, Annio = 2000, Paso = 1, Valor = 10 });
            zip.SaveXDSeriesCttes(cttes);
            zip.SaveXdSeriesTiempos(tiempos);
            mas?.Invoke(zip);
            return bd;
        }

        /// <summary>Abre el modelo como el anfitrión y lo ejecuta como VentanaEjecucion; devuelve la carpeta.</summary>
        static string Ejecuta(string bd)
        {
            Assert.Equal(0, ModeloPrueba.Ejecuta(ModeloPrueba.Abrir(bd)));
            return Path.GetDirectoryName(bd);
        }

        [Fact]
        public void SimulacionEmbalseCuadraLosBalances()
        {
            string dir = Ejecuta(Modelo());
            foreach (var a in new[] { "aqtTablaCaudal.csv", "ListaSeriesresultados.csv", "GarantiaDemandas.csv", "ResumenMensual.txt", "EcoDatos.txt", "InfoUltimaSimulacion.csv" })
                Assert.True(File.Exists(Path.Combine(dir, a)), a);
            var t = ModeloPrueba.TablaCaudal(dir);
            // Una columna por serie de ListaSeriesresultados, sin títulos repetidos
            Assert.Equal(File.ReadAllLines(Path.Combine(dir, "ListaSeriesresultados.csv")).Count(l => l.Trim().Length > 0) - 1, t.Count);
            // La aportación sale en m3/s, como entra
            Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.5, 0.5, 0.5, 0, 0, 0, 0, 0, 0 }, t["Ap_Ap_A1"]);
            double v0 = 10;
            for (int i = 0; i < 12; i++)
            {
                // El embalse cambia en lo que entra menos lo que sale; el nudo N1 reparte lo que le llega
                Assert.Equal(v0 + (t["Em_En_E1"][i] - t["Em_Sl_E1"][i]) * Hm3Mes, t["Em_Vl_E1"][i], 2);
                v0 = t["Em_Vl_E1"][i];
                Assert.Equal(t["Tr_Ql_C1"][i], t["Dc_Tm_T1"][i] + t["Dc_Tm_T2"][i] + t["Tr_Ql_C2"][i], 3);
                Assert.Equal(t["Dc_Dt_D2"][i], t["Dc_Sm_D2"][i] + t["Dc_Df_D2"][i], 3);
            }
            // Con 10 hm3 y sin previsión, D2 se sirve de enero a junio y a D1 le queda el resto
            Assert.Equal(1, t["Dc_Sm_D2"][0]);
            Assert.Equal((10 + 6 * (0.5 - 1) * Hm3Mes) / Hm3Mes, t["Dc_Sm_D1"][6], 2);
            var garantias = File.ReadAllLines(Path.Combine(dir, "GarantiaDemandas.csv"));
            Assert.Contains(garantias, l => l.StartsWith("D1;"));
            Assert.Contains(garantias, l => l.StartsWith("D2;"));
            // En la tabla de balances, el año da para un volumen la media de sus meses
            var balances = File.ReadAllLines(Path.Combine(dir, "aqtTablaBalan.csv")).Select(l => l.Split(';')).ToList();
            int col = Array.IndexOf(balances[0], "\"Em_Vl_E1\"");
            Assert.Equal(balances.Skip(1).Take(12).Average(c => double.Parse(c[col], Cultura.culturaInfo)),
                double.Parse(balances.Single(c => c[0] == "Anu")[col], Cultura.culturaInfo), 3);

            // Un embalse con filtración (y sin evaporación) sale en la tabla de filtraciones del resumen
            string conFiltracion = Ejecuta(Modelo(mas: zip => zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 5, Capacidad = 100, Prioridad = 1,
                TipoVolumenInicial = eTipoDatoSerie.V, DefFiltracion = true, FiltracionCoeficienteA = 0, FiltracionCoeficienteB = 0, FiltracionCoeficienteC = 0 } })));
            Assert.Contains($"{Textos.TX.filtracion} [", File.ReadAllText(Path.Combine(conFiltracion, "ResumenMensual.txt")));

            // Un escenario que acaba antes de empezar no se simula con el calendario de la simulación anterior
            string mal = Modelo(mas: zip => zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 6, AnyoIni = 2000, PasoFin = 3, AnyoFin = 2000,
                CodModelo = ECodModelo.AQT_SIM, Titulo = "Embalse" }));
            Assert.ThrowsAny<Exception>(() => ModeloPrueba.Ejecuta(ModeloPrueba.Abrir(mal)));
        }

        [Fact]
        public void OptimizacionConVentanaGuardaAguaParaLaDemandaUrbana()
        {
            double[] sim = ModeloPrueba.TablaCaudal(Ejecuta(Modelo()))["Dc_Sm_D1"];
            double[] opt = ModeloPrueba.TablaCaudal(Ejecuta(Modelo(ECodModelo.AQT_OPT, 12)))["Dc_Sm_D1"];
            // Con la ventana de 12 pasos el agua del embalse se reserva para D1 (urbana)
            Assert.True(opt.Sum() > sim.Sum() + 1, $"{opt.Sum()} frente a {sim.Sum()}");
        }

        [Fact]
        public void SeriesExternasSustituyenLaSerieDelElemento()
        {
            string bd = Modelo(externas: true);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(bd));
            ArchivosCSVExtenos.SaveXdSeriesTiempos(Enumerable.Range(1, 12).Select(p =>
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = 2m }).ToList(), "AportacionExterna.csv");
            ArchivosCSVExtenos.SaveListaArchivosSeriesExternas(new() { new ArchivoSeriesExternas { Archivo = "AportacionExterna.csv", TipoDatos = eTipoDatoSerie.TIME } });
            Assert.All(ModeloPrueba.TablaCaudal(Ejecuta(bd))["Ap_Ap_A1"], v => Assert.Equal(2, v));
        }

        /// <summary>
        /// Volumen inicial del embalse (fuente Historia): del tipo que marca TipoVolumenInicial, en hm3;
        /// sin dato, 0.
        /// </summary>
        [Theory]
        [InlineData(eTipoDatoSerie.V, 10)]
        [InlineData(eTipoDatoSerie.S, 10)]
        [InlineData(null, 0)]
        public void VolumenInicialDelEmbalse(eTipoDatoSerie? tipo, double v0)
        {
            var t = ModeloPrueba.TablaCaudal(Ejecuta(Modelo(tipoVolIni: tipo)));
            Assert.Equal(v0, t["Em_Vl_E1"][0] - (t["Em_En_E1"][0] - t["Em_Sl_E1"][0]) * Hm3Mes, 2);
        }

        /// <summary>
        /// Optimización en ventanas de tres pasos más cortos que el mes: la demanda mensual de D2 (el
        /// número del mes, en m3/s) da a cada paso la de su mes, con pasos de diez días del año (36) y
        /// con pasos de diez días de calendario que pasan de diciembre a enero.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { 1, 1, 1, 2, 2, 2 })]
        [InlineData(true, new[] { 11, 11, 11, 12, 12, 12, 12, 1, 1 })]
        public void DemandaMensualEnPasosMasCortosQueElMes(bool calendario, int[] meses)
        {
            var t = ModeloPrueba.TablaCaudal(Ejecuta(Modelo(ECodModelo.AQT_OPT, 3, mas: zip =>
            {
                zip.SaveXdEscenario(calendario
                    ? new XDEscenario { Escala = 10, CodTiempo = 1, FechaIni = new DateTime(2000, 11, 1), FechaFin = new DateTime(2001, 1, 29), CodModelo = ECodModelo.AQT_OPT, NumPOpt = 3, NumPSalto = 3, Titulo = "Embalse" }
                    : new XDEscenario { Escala = 36, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 36, AnyoFin = 2000, CodModelo = ECodModelo.AQT_OPT, NumPOpt = 3, NumPSalto = 3, Titulo = "Embalse" });
                zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.Ctte } });
                zip.SaveXdDemandas(new List<XDDemanda>
                {
                    new() { CodElemento = 8, TipoDemandaBruta = eTipoDatoSerie.Ctte, CoefConsumoEfAplicacion = 1 },
                    new() { CodElemento = 11, TipoDemandaBruta = eTipoDatoSerie.MensualMedio, CoefConsumoEfAplicacion = 1 },
                });
                zip.SaveXDSeriesCttes(new List<XDSeriesCtte>
                {
                    new() { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Valor = 0.5 },
                    new() { CodElemento = 8, TipoDato = eTipoValor.Demanda, Valor = 0 },
                    new() { CodElemento = 5, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 10 },
                });
                zip.SaveXDSeriesMensualMedio(Enumerable.Range(1, 12).Select(m => new XDSeriesMensualMedio { CodElemento = 11, TipoDato = eTipoValor.Demanda, Mes = m, Valor = m }).ToList());
            })));
            Assert.Equal(meses.Select(m => (double)m), t["Dc_Dt_D2"].Take(meses.Length));
        }

        [Fact]
        public void OpcionSeriesDatosSinSeriesExternasLeeLasSeriesDelModelo()
        {
            try
            {
                var t = ModeloPrueba.TablaCaudal(Ejecuta(Modelo(mas: z => z.SaveConfigAQT("<OpcionSeriesDatos> 1\n"))));
                Assert.Equal(0.5, t["Ap_Ap_A1"][0]);
            }
            finally
            {
                aqtComunes.Comm.OpcionSeriesDatos = 0;
            }
        }

        [Fact]
        public void CostesDelModeloCambianElReparto()
        {
            // Con más valor para la dotación de D2, el agua que queda en julio va a D2 y no a D1
            var t = ModeloPrueba.TablaCaudal(Ejecuta(Modelo(mas: z => z.SaveXd(new List<XD_Costos> { new() { CodElemento = 11, IdCosto = "DOTACION", Valor = -20000 } }, ArchivoZip.csvXDCostos))));
            Assert.Equal(0, t["Dc_Sm_D1"][6]);
            Assert.True(t["Dc_Sm_D2"][6] > 0.5);
        }
    }
}
