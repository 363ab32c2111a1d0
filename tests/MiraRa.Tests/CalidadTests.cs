/*
 * Pruebas del cálculo de calidad (AQT-CAL): la simulación y luego Calc, llamados como los llama
 * VentanaEjecucion, sobre modelos hechos con los métodos Save* de ArchivoZip como los guardan las
 * páginas.
 */
using AqtCal.Calculo;
using aqtOptimizador;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class CalidadTests
    {
        // Tramo: 10 km con un punto cada 1 km (11 puntos), velocidad 1 m/s, sin dispersión
        const double Longitud = 10000, DifCalculo = 1000;
        // Degradación en el tramo del contaminante 10, por día (und_k 86400: por segundo)
        const double KTramo = 8.64;

        /// <summary>
        /// Aportación 1 (8 del contaminante 10 y 5 del 11) al embalse 2, lleno, que suelta por el tramo 3
        /// hasta el nudo final 4. En el embalse nada se degrada y su concentración inicial es la
        /// de la aportación; en el tramo el 10 se degrada y el 11 es conservativo.
        /// </summary>
        static string Modelo(int riesgo = 0, bool tramoSinFicha = false)
        {
            var zip = ModeloPrueba.Nuevo("calidad", "calidad.mirara", out string bd);
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2000, CodModelo = ECodModelo.AQT_SIM, Titulo = "Calidad", AqtCal = true });
            zip.SaveElementos(new List<XDElemento>
            {
                new() { CodElemento = 1, CodTipoElem = eTipoElemento.teAportacionesIntermedias, NomElem = "A1", NudoDestino = 2 },
                new() { CodElemento = 2, CodTipoElem = eTipoElemento.teEmbalse, NomElem = "E1", NumUser = 1 },
                new() { CodElemento = 3, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C1", NudoOrigen = tramoSinFicha ? 6 : 2, NudoDestino = 4 },
                new() { CodElemento = 4, CodTipoElem = eTipoElemento.teNudo, NomElem = "Salida", NumUser = 0 },
            }.Concat(tramoSinFicha ? new List<XDElemento>
            {
                new() { CodElemento = 5, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C0", NudoOrigen = 2, NudoDestino = 6 },
                new() { CodElemento = 6, CodTipoElem = eTipoElemento.teNudo, NomElem = "N1", NumUser = 1 },
            } : new()).ToList());
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 1, TipoDatoAportacion = eTipoDatoSerie.SerieTemporal } });
            zip.SaveXdSeriesTiempos(Enumerable.Range(1, 12).Select(p =>
                new XDSeriesTiempo { CodElemento = 1, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = 1.5m }).ToList());
            zip.SaveXdEmbalses(new List<XDEmbalses> { new() { CodElemento = 2, Capacidad = 100, Prioridad = 1, TipoVolumenInicial = eTipoDatoSerie.V } });
            zip.SaveXd_EmbGeometrias(new List<XD_EmbGeom>
            {
                new() { CodElemento = 2, Volumen = 0, Cota = 0, Superficie = 100 },
                new() { CodElemento = 2, Volumen = 50, Cota = 10, Superficie = 200 },
                new() { CodElemento = 2, Volumen = 100, Cota = 20, Superficie = 300 },
            });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte>
            {
                new() { CodElemento = 2, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 100 },
                new() { CodElemento = 1, TipoDato = eTipoValor.CalidadAportacion, Valor = 8, Cod2TipoDato = 10 },
                new() { CodElemento = 1, TipoDato = eTipoValor.CalidadAportacion, Valor = 5, Cod2TipoDato = 11 },
                new() { CodElemento = 2, TipoDato = eTipoValor.ConcContaminanteEmbalse, Valor = 8, Cod2TipoDato = 10 },
                new() { CodElemento = 2, TipoDato = eTipoValor.ConcContaminanteEmbalse, Valor = 5, Cod2TipoDato = 11 },
            });
            zip.SaveXd(new List<Q_Contaminantes>
            {
                new() { CodContaminante = 10, NombreContaminante = "Degradable", Tecta = 1 },
                new() { CodContaminante = 11, NombreContaminante = "Conservativo", Tecta = 1 },
            }, ArchivoZip.csvQContaminantes);
            zip.SaveXd(Coeficientes(("op_res_par", 1), ("op_res_rsk", riesgo)), ArchivoZip.csvQCoeficientes);
            zip.SaveXd(new List<Q_Apo> { new() { CodElemento = 1, Fuente = eTipoDatoSerie.Ctte } }, ArchivoZip.csvQFuenteApoCal);
            zip.SaveXd(new List<Q_Arb>
            {
                new() { CodElemento = 2, CodContaminante = 10 }, new() { CodElemento = 2, CodContaminante = 11 },
                new() { CodElemento = 3, CodContaminante = 10, CteDegr = KTramo }, new() { CodElemento = 3, CodContaminante = 11 },
            }, ArchivoZip.csvQArb);
            zip.SaveXd(new List<Q_Emb> { new() { CodElemento = 2, intTpoCalculo = 4, ResultParciales = true, TipoTemperatura = eTipoDatoSerie.Ctte } }, ArchivoZip.csvQEmbalses);
            zip.SaveXd(new List<Q_Conducc> { Tramo(3) }, ArchivoZip.csvQConducciones);
            return bd;
        }

        /// <summary>Resultados generales, unidades de los constantes por día, esquema aguas arriba (alfa 1, beta 0).</summary>
        static List<Q_Coeficientes> Coeficientes(params (string cod, double valor)[] mas) =>
            new[] { ("op_res_grl", 1d), ("und_v", 1e6), ("und_k", 86400d), ("und_vs", 86400d), ("alfa", 1d), ("beta", 0d) }
                .Concat(mas).Select(c => new Q_Coeficientes { CodCoeficiente = c.Item1, Valor = c.Item2 }).ToList();

        /// <summary>Tramo de cálculo potencial con velocidad 1 m/s y sección 1 m para cualquier caudal.</summary>
        static Q_Conducc Tramo(int cod) => new()
        {
            CodElemento = cod, Simulacion = true, ResultParciales = true, Dispersion = 0, Longitud = Longitud, DifCalculo = DifCalculo,
            TipoHidraulico = eTipoCalculoHidraulico.Potencial, CoefteVeloc_Manning = 1, ExpVeloc_Ancho = 0, CoefteCalado_PteSolera = 1,
            ExpCalado_PteLateral = 0, TipoTemperatura = eTipoDatoSerie.Ctte,
        };

        /// <summary>Como VentanaEjecucion: carpeta del escenario y Sistema0 con el modelo del escenario.</summary>
        static void Simula(Proyecto proyecto)
        {
            Assert.Equal(0, ModeloPrueba.Ejecuta(proyecto));
        }

        /// <summary>Como VentanaEjecucion con AQT_CAL: carpeta del escenario y Calc con el ArchivoZip del proyecto.</summary>
        static void Calcula(Proyecto proyecto)
        {
            Directory.SetCurrentDirectory(Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);
            new Calc().ProcesoCompleto(proyecto.ArchivoZip);
        }

        /// <summary>Filas de QS_Calidad.csv: (fecha, contaminante, elemento, valor).</summary>
        static List<(string fecha, int cont, int elem, double valor)> Calidad() =>
            File.ReadAllLines("QS_Calidad.csv").Skip(1).Select(l => l.Split(';'))
                .Select(c => (c[0], int.Parse(c[1]), int.Parse(c[3]), double.Parse(c[5], Cultura.culturaInfo))).ToList();

        [Fact]
        public void CalidadTrasLaSimulacion()
        {
            var proyecto = ModeloPrueba.Abrir(Modelo());
            // Sin la simulación falta su tabla: el cálculo para y nombra el archivo
            Assert.Contains("aqtTabla.csv", Assert.Throws<Exception>(() => Calcula(proyecto)).Message);
            Simula(proyecto);

            // El índice de la simulación nombra cada columna de su tabla por elemento y resultado
            var claves = File.ReadAllLines("ListaSeriesresultados.csv").Skip(1).Where(l => l.Length > 0)
                .Select(l => l.Split(';')).Select(c => c[5] + "_" + c[6]).ToList();
            Assert.Equal(File.ReadAllLines("aqtTablaCaudal.csv")[1].Split(';').Length - 1, claves.Count);
            Assert.Subset(claves.ToHashSet(), new HashSet<string> { "1_310", "2_322", "2_324", "3_330" });

            Calcula(proyecto);

            var filas = Calidad();
            Assert.Equal(12 * 2 * 2, filas.Count);
            // Nada se degrada en el embalse: sale con la concentración de la aportación
            Assert.All(filas.Where(f => f.elem == 2), f => Assert.Equal(f.cont == 10 ? 8 : 5, f.valor, 6));
            // El conservativo pasa el tramo sin cambio
            Assert.All(filas.Where(f => f.elem == 3 && f.cont == 11), f => Assert.Equal(5, f.valor, 6));
            // Primer orden en el tramo: cada uno de los n = L/Δx + 1 puntos (paso L/n) divide por
            // 1 + k·paso/u (u = 1 m/s); tiende a exp(-k·L/u) con el paso
            int n = 1 + (int)(Longitud / DifCalculo);
            double esperado = 8 * Math.Pow(1 + KTramo / 86400 * Longitud / n, -n);
            Assert.All(filas.Where(f => f.elem == 3 && f.cont == 10), f => Assert.Equal(esperado, f.valor, 6));
            // Perfiles: un renglón por punto del tramo y por subpaso del embalse en cada paso
            Assert.Equal(1 + 12 * n, File.ReadAllLines("QS_conduc.csv").Length);
            Assert.Equal(1 + 12 * 4, File.ReadAllLines("QS_emb.csv").Length);
        }

        /// <summary>
        /// Un tramo C0 entre el embalse y C1 cuya ficha de calidad nunca se abrió (sin Q_Conducc ni
        /// Q_Arb) no se simula, como lo toma la revisión de datos, pero lleva al nudo el agua del
        /// embalse con lo que trae: el cálculo acaba y da lo mismo que con la ficha abierta.
        /// </summary>
        [Fact]
        public void TramoSinFichaDeCalidadNoSeSimula()
        {
            var proyecto = ModeloPrueba.Abrir(Modelo(tramoSinFicha: true));
            Simula(proyecto);
            Calcula(proyecto);
            var sinFicha = File.ReadAllText("QS_Calidad.csv");
            Assert.Equal(12 * 2 * 2, Calidad().Count);
            Assert.All(Calidad().Where(f => f.elem == 3 && f.cont == 11), f => Assert.Equal(5, f.valor, 6));

            // Lo que crea la ficha al abrirse
            Listas.QConducciones.Add(new Q_Conducc { CodElemento = 5 });
            Listas.QArb.AddRange(new Q_Arb[] { new() { CodElemento = 5, CodContaminante = 10 }, new() { CodElemento = 5, CodContaminante = 11 } });
            Calcula(proyecto);

            Assert.Equal(sinFicha, File.ReadAllText("QS_Calidad.csv"));

            // Un tramo que no se simula tampoco degrada, aunque su ficha dé una constante
            Listas.QArb.First(o => o.CodElemento == 5 && o.CodContaminante == 10).CteDegr = KTramo;
            Calcula(proyecto);

            Assert.Equal(sinFicha, File.ReadAllText("QS_Calidad.csv"));
        }

        /// <summary>
        /// Con oxígeno y nitrógeno, el nitrato del tramo gana lo que el amonio pierde al
        /// nitrificarse: amonio más nitrato se conserva en cada paso.
        /// </summary>
        [Fact]
        public void NitratoGanaLoQueNitrificaElAmonio()
        {
            string bd = Modelo();
            var zip = new ArchivoZip(bd);
            var conc = new (int cod, double c)[] { (2, 0), (3, 9), (4, 0), (5, 4), (6, 1) };
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 2, TipoDato = eTipoValor.EmbalseVolumenInicial, Valor = 100 } }
                .Concat(conc.Select(c => new XDSeriesCtte { CodElemento = 1, TipoDato = eTipoValor.CalidadAportacion, Valor = c.c, Cod2TipoDato = c.cod }))
                .Concat(conc.Select(c => new XDSeriesCtte { CodElemento = 2, TipoDato = eTipoValor.ConcContaminanteEmbalse, Valor = c.c, Cod2TipoDato = c.cod })).ToList());
            zip.SaveXd(conc.Select(c => new Q_Contaminantes { CodContaminante = c.cod, NombreContaminante = "C" + c.cod, Tecta = 1 }).ToList(), ArchivoZip.csvQContaminantes);
            zip.SaveXd(new List<Q_OD>
            {
                new() { CodElemento = 2, Ka = 0, Kd = 0, Vsd = 0, Knorg = 0, VsNorg = 0, Knh4 = 0, Kno3 = 0 },
                new() { CodElemento = 3, Ka = 0, Kd = 0, Vsd = 0, Knorg = 0, VsNorg = 0, Knh4 = KTramo, Kno3 = 0 },
            }, ArchivoZip.csvQOD);
            var proyecto = ModeloPrueba.Abrir(bd);
            Simula(proyecto);
            Calcula(proyecto);

            var tramo = Calidad().Where(f => f.elem == 3).ToList();
            Assert.Equal(12 * 5, tramo.Count);
            Assert.All(tramo.Where(f => f.cont == 5), f => Assert.True(f.valor < 4));
            foreach (var paso in tramo.GroupBy(f => f.fecha))
                Assert.Equal(5, paso.Where(f => f.cont is 5 or 6).Sum(f => f.valor), 6);
        }

        /// <summary>
        /// Una aportación con calidad mensual media: cada contaminante lee su propia serie.
        /// </summary>
        [Fact]
        public void CalidadMensualMedioPorContaminante()
        {
            string bd = Modelo();
            var zip = new ArchivoZip(bd);
            zip.SaveXDSeriesMensualMedio(new[] { (10, 8), (11, 5) }.SelectMany(c => Enumerable.Range(1, 12).Select(m =>
                new XDSeriesMensualMedio { CodElemento = 1, TipoDato = eTipoValor.CalidadAportacion, Mes = m, Valor = c.Item2, Cod2TipoDato = c.Item1 })).ToList());
            zip.SaveXd(new List<Q_Apo> { new() { CodElemento = 1, Fuente = eTipoDatoSerie.MensualMedio } }, ArchivoZip.csvQFuenteApoCal);
            var proyecto = ModeloPrueba.Abrir(bd);
            Simula(proyecto);
            Calcula(proyecto);

            Assert.All(Calidad().Where(f => f.elem == 2), f => Assert.Equal(f.cont == 10 ? 8 : 5, f.valor, 6));
        }

        /// <summary>
        /// Una segunda ejecución en el mismo proceso lee otra vez los datos: el cambio que hace la
        /// ficha de calidad del tramo (Listas.QArb) cuenta, y el riesgo reparte cada paso en 100 %.
        /// </summary>
        [Fact]
        public void SegundaEjecucionLeeLosDatosDeNuevo()
        {
            var proyecto = ModeloPrueba.Abrir(Modelo(riesgo: 1));
            Simula(proyecto);
            Calcula(proyecto);
            Assert.All(Calidad().Where(f => f.elem == 3 && f.cont == 10), f => Assert.True(f.valor < 8));

            Listas.QArb.First(o => o.CodElemento == 3 && o.CodContaminante == 10).CteDegr = 0;
            Calcula(proyecto);

            Assert.All(Calidad().Where(f => f.elem == 3 && f.cont == 10), f => Assert.Equal(8, f.valor, 6));
            var porcentajes = File.ReadAllLines("QS_Calidad_rsk.csv").Skip(1).Select(l => l.Split(';'))
                .GroupBy(c => (c[0], c[1], c[3]), c => double.Parse(c[6], Cultura.culturaInfo));
            Assert.Equal(12 * 2 * 2, porcentajes.Count());
            Assert.All(porcentajes, g => Assert.Equal(100, g.Sum(), 6));
        }

        /// <summary>
        /// Un bombeo lleva el agua del acuífero del que sale, con la calidad que guarda la ficha
        /// del acuífero (mensual). La simulación se da hecha: su índice y su tabla de caudales.
        /// </summary>
        [Fact]
        public void BombeoLlevaLaCalidadDelAcuifero()
        {
            var zip = ModeloPrueba.Nuevo("calidad", "calidad.mirara", out string bd);
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2000, CodModelo = ECodModelo.AQT_SIM, Titulo = "Bombeo", AqtCal = true });
            zip.SaveElementos(new List<XDElemento>
            {
                new() { CodElemento = 1, CodTipoElem = eTipoElemento.teAcuiferoDeposito, NomElem = "Acu" },
                new() { CodElemento = 2, CodTipoElem = eTipoElemento.teNudo, NomElem = "N1", NumUser = 1 },
                new() { CodElemento = 3, CodTipoElem = eTipoElemento.teBombeoAdicional, NomElem = "B1", NudoOrigen = 1, NudoDestino = 2 },
                new() { CodElemento = 4, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C1", NudoOrigen = 2, NudoDestino = 5 },
                new() { CodElemento = 5, CodTipoElem = eTipoElemento.teNudo, NomElem = "Salida", NumUser = 0 },
            });
            zip.SaveXDSeriesMensualMedio(Enumerable.Range(1, 12).Select(m =>
                new XDSeriesMensualMedio { CodElemento = 1, TipoDato = eTipoValor.QCRef, Mes = m, Valor = 12, Cod2TipoDato = 10 }).ToList());
            zip.SaveXd(new List<Q_Contaminantes> { new() { CodContaminante = 10, NombreContaminante = "Nitrato", Tecta = 1 } }, ArchivoZip.csvQContaminantes);
            zip.SaveXd(Coeficientes(), ArchivoZip.csvQCoeficientes);
            zip.SaveXd(new List<Q_Arb> { new() { CodElemento = 4, CodContaminante = 10 } }, ArchivoZip.csvQArb);
            zip.SaveXd(new List<Q_Conducc> { Tramo(4) }, ArchivoZip.csvQConducciones);
            var proyecto = ModeloPrueba.Abrir(bd);
            string dir = Path.GetDirectoryName(bd);
            File.WriteAllText(Path.Combine(dir, "ListaSeriesresultados.csv"),
                "Posicion;TipoElemento;Elemento;TipoDato;CodTipoElem;CodElemento;CodTipoDato;Cod2TipoDato\n" +
                "1;Bombeo adicional;B1;Caudal;60;3;400;\n1;Conducción;C1;Caudal;50;4;330;\n");
            File.WriteAllText(Path.Combine(dir, "aqtTablaCaudal.csv"), "\"Fecha\";\"Bo_B1\";\"Tr_Ql_C1\"\n" +
                string.Concat(Enumerable.Range(1, 12).Select(m => $"{m}/2000;2.5;2.5\n")));

            Calcula(proyecto);

            var filas = Calidad();
            Assert.Equal(12, filas.Count);
            Assert.All(filas, f => Assert.Equal(12, f.valor, 6));
        }
    }
}
