/*
 * Pruebas del archivo de proyecto (.mirara): las tablas escritas con los métodos Save* de
 * ArchivoZip se leen de nuevo con los Dame*, y los decimales siguen la cultura de XDVersion.
 */
using System.IO.Compression;
using MiraRa.CSV;
using Xunit;

namespace MiraRa.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so they can share the process's
    /// working directory.
    /// </summary>
    [Collection("DirectorioDeTrabajo")]
    public class ArchivoZipTests
    {
        /// <summary>
        /// Each call makes its own temporary folder, so a fresh modelo.mirara holds only the
        /// version table before the test writes to it.
        /// </summary>
        static string ArchivoNuevo(XDVersion version)
        {
            string dir = Directory.CreateTempSubdirectory("mirara").FullName;
            string bd = Path.Combine(dir, "modelo.mirara");
            new ArchivoZip(bd).SaveXdVersion(version);
            return bd;
        }

        /// <summary>
        /// The raw CSV text of one zip entry is read, so the test can check the separators actually
        /// written.
        /// </summary>
        static string Texto(string bd, string entrada)
        {
            using var zip = ZipFile.OpenRead(bd);
            using var r = new StreamReader(zip.GetEntry(entrada).Open());
            return r.ReadToEnd();
        }

        /// <summary>
        /// The version string is "version|decimal separator|list separator". The third case
        /// overrides the separators that version 1.7 would otherwise give.
        /// </summary>
        [Theory]
        [InlineData("1", ',', ';')]
        [InlineData("1.7", '.', ';')]
        [InlineData("1.7|,|#", ',', '#')]
        public void TablasGuardadasSeLeenIgualConLaCulturaDeLaVersion(string version, char decimales, char lista)
        {
            var partes = version.Split('|');
            // The version is parsed with the invariant culture, so "1.7" means 1.7 whatever the
            // culture of the test run.
            var v = new XDVersion { Version = decimal.Parse(partes[0], System.Globalization.CultureInfo.InvariantCulture) };
            if (partes.Length > 1) { v.FormatoCSV_NumberDecimalSeparator = partes[1]; v.FormatoCSV_ListSeparator = partes[2]; }
            string bd = ArchivoNuevo(v);

            var zip = new ArchivoZip(bd);
            zip.SaveXdSeriesTiempos(new List<XDSeriesTiempo>
            {
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = 1, Valor = 1.5m },
                new XDSeriesTiempo { CodElemento = 3, TipoDato = eTipoValor.Aportacion, Annio = 2000, Paso = 2, Valor = 2.25m },
            });
            zip.SaveXdEscenario(new XDEscenario { Titulo = "Prueba", AnyoIni = 2000, AnyoFin = 2001 });

            var leido = new ArchivoZip(bd);
            // Opening the file loads its version into the shared Listas.XdVersion, which the Dame*
            // readers then use.
            Assert.Equal(v.Version, Listas.XdVersion.Version);
            var serie = leido.DameXdSeriesTiempo();
            Assert.Equal(new decimal?[] { 1.5m, 2.25m }, serie.Select(s => s.Valor).ToArray());
            Assert.Equal(new int?[] { 1, 2 }, serie.Select(s => s.Paso).ToArray());
            Assert.Equal("Prueba", leido.DameXdEscenario().Titulo);

            string csv = Texto(bd, "XDSeriesTiempo.csv");
            // For example, 1.5m is stored as "1,5" for version 1 and as "1.5" for version 1.7.
            Assert.Contains($"1{decimales}5", csv);
            Assert.Contains($"CodElemento{lista}", csv);
        }
    }
}
