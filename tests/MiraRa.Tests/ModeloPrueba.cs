/*
 * Modelos hechos para las pruebas: se escriben como archivo .mirara con los métodos Save* de
 * ArchivoZip, como los guardan las páginas, y se abren con Proyecto como los abre el anfitrión.
 */
using System.Globalization;
using aqtOptimizador;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using Xunit;

// Las ejecuciones cambian el directorio de trabajo y comparten estado estático (Listas, Fechas, Comm).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MiraRa.Tests
{
    public static class ModeloPrueba
    {
        /// <summary>
        /// Un .mirara nuevo en una carpeta temporal, con la versión actual de la base de datos.
        /// </summary>
        public static ArchivoZip Nuevo(string carpeta, string archivo, out string bd)
        {
            bd = Path.Combine(Directory.CreateTempSubdirectory(carpeta).FullName, archivo);
            new ArchivoZip(bd).SaveXdVersion(new XDVersion { Version = XDVersion.VersionActualBaseDatos });
            return new ArchivoZip(bd);
        }

        /// <summary>
        /// Nudo 1 con una aportación (3) de 1,5 m3/s en los doce pasos de 2000 y una conducción (4)
        /// hasta el nudo final 2.
        /// </summary>
        public static string Minimo(ECodModelo modelo = ECodModelo.AQT_SIM)
        {
            var zip = Nuevo("modelo", "modelo.mirara", out string bd);
            zip.SaveXdEscenario(new XDEscenario { Escala = 12, CodTiempo = 0, PasoIni = 1, AnyoIni = 2000, PasoFin = 12, AnyoFin = 2000, CodModelo = modelo, Titulo = "Minimo" });
            zip.SaveElementos(new List<XDElemento>
            {
                new() { CodElemento = 1, CodTipoElem = eTipoElemento.teNudo, NomElem = "N1", NumUser = 1 },
                new() { CodElemento = 2, CodTipoElem = eTipoElemento.teNudo, NomElem = "Salida", NumUser = 0 },
                new() { CodElemento = 3, CodTipoElem = eTipoElemento.teAportacionesIntermedias, NomElem = "A1", NudoDestino = 1 },
                new() { CodElemento = 4, CodTipoElem = eTipoElemento.teConduccion, NomElem = "C1", NudoOrigen = 1, NudoDestino = 2 },
            });
            zip.SaveXdAportaciones(new List<XDAportacion> { new() { CodElemento = 3, TipoDatoAportacion = eTipoDatoSerie.SerieTemporal } });
            zip.SaveXdSeriesTiempos(Enumerable.Range(1, 12).Select(p =>
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = p, Valor = 1.5m }).ToList());
            zip.SaveGisCoordenadas(new List<GisCoordenadas> { new() { multX = 1, multY = 1 } });
            zip.SaveGisElementos(new List<GisElementos>
            {
                new() { CodElemento = 1, Lat = 39.47, Lng = -0.38 },
                new() { CodElemento = 2, Lat = 39.40, Lng = -0.33 },
                new() { CodElemento = 3, Lat = 39.52, Lng = -0.42 },
            });
            zip.SaveGisPuntos(new List<GisPuntos> { new() { CodElemento = 3, Orden = 1, Lat = 39.52m, Lng = -0.42m } });
            return bd;
        }

        /// <summary>
        /// Añade al modelo una demanda (5) de valor constante servida desde el nudo 1 por una toma (6).
        /// </summary>
        public static void ConDemanda(string bd, double valor)
        {
            var zip = new ArchivoZip(bd);
            var elems = zip.DameElementos();
            elems.Add(new() { CodElemento = 5, CodTipoElem = eTipoElemento.Demanda, NomElem = "D1" });
            elems.Add(new() { CodElemento = 6, CodTipoElem = eTipoElemento.TomaDemanda, NomElem = "T1", NudoOrigen = 1, NudoDestino = 5 });
            zip.SaveElementos(elems);
            zip.SaveXdDemandas(new List<XDDemanda> { new() { CodElemento = 5, TipoDemandaBruta = eTipoDatoSerie.Ctte, CoefConsumoEfAplicacion = 1 } });
            zip.SaveXdTomas(new List<XD_DemandaToma> { new() { CodElemento = 6, Prioridad = 1 } });
            zip.SaveXDSeriesCttes(new List<XDSeriesCtte> { new() { CodElemento = 5, TipoDato = eTipoValor.Demanda, Valor = valor } });
        }

        /// <summary>
        /// Abre el modelo como AbrirModelo: Escenario, ArchivoZip y CSVCargar.
        /// </summary>
        public static Proyecto Abrir(string bd)
        {
            Listas.NewListas();
            var proyecto = new Proyecto { MRU = new() };
            proyecto.Escenario = new Escenario(bd);
            proyecto.ArchivoZip = new ArchivoZip(bd);
            proyecto.CSVCargar();
            return proyecto;
        }

        /// <summary>Como VentanaEjecucion: carpeta del escenario y Sistema0 con el modelo del escenario.</summary>
        public static int Ejecuta(Proyecto proyecto)
        {
            Directory.SetCurrentDirectory(Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);
            return new Sistema0(proyecto.Escenario.XdEscenario.CodModelo ?? ECodModelo.AQT_SIM, proyecto.Escenario.FileNameDB, string.Empty, true).ProcesoCompleto();
        }

        /// <summary>aqtTablaCaudal.csv de la carpeta por columnas, con el título de cada una.</summary>
        public static Dictionary<string, double[]> TablaCaudal(string dir)
        {
            var filas = File.ReadAllLines(Path.Combine(dir, "aqtTablaCaudal.csv")).Select(l => l.TrimStart('\uFEFF').Split(';')).ToList();
            Assert.All(filas, f => Assert.Equal(filas[0].Length, f.Length));
            return filas[0].Select((t, i) => (t.Trim('"'), i)).Skip(1).ToDictionary(c => c.Item1,
                c => filas.Skip(1).Select(f => double.Parse(f[c.i], CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
