/*
 * Gives access to the model's Access database and packs its exported table files into one
 * compressed archive. Open only builds an OleDb connection for the chosen file and records it,
 * optionally with a scenario code, and DameListaEscenarios later queries through that connection,
 * so Open must come first. MigracionBda works separately from the connection. It takes the CSV
 * files lying beside the database, moves each into a zip named after the database with the
 * mirara extension, and asks the user before replacing an existing archive.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using MiraRa.CSV;
using System.IO.Compression;
using System.Windows.Forms;
using Dapper;
using System.Linq;

namespace MiraRa.Compartido.Database
{
    public class Bda
    {
        /// <summary>
        /// Extension given to the packed archive, replacing the database's own extension.
        /// </summary>
        private const string csvMiraRa = "mirara";
        public string filename { get; private set; }
        public OleDbConnection connection { get; set; }
        public int CodEscenario { get;private set; }
        public bool IsOpen { get; set; } = false;

        /// <summary>
        /// The connection is created but not opened here; Dapper opens a closed connection itself
        /// for each query. On an exception, such as one raised by a malformed connection string,
        /// the method returns null with IsOpen false.
        /// </summary>
        public OleDbConnection Open(string filename)
        {
            try
            {
                this.filename = filename;

                connection = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" +
                 filename + ";Persist Security Info=True;");

                // IsOpen only tells that a connection object was built, not that the database file
                // could be reached.
                IsOpen = true;

                return connection;
            }
            catch (Exception e)
            {
                IsOpen = false;
                return null;
            }
        }
        /// <summary>
        /// The only way CodEscenario gets set; the one-argument Open leaves it unchanged.
        /// </summary>
        public OleDbConnection Open(string filename,int CodEscenario)
        {
            this.filename = filename;
            this.CodEscenario = CodEscenario;
            return Open(filename);
        }

        public bool MigracionBda(string filename)
        {
            try
            {
                string ruta = Path.GetDirectoryName(filename);
                // For a database at C:\m\modelo.mdb this gives C:\m\modelo.mirara, and the
                // CSV files are read from C:\m.
                string nombre_db = Path.ChangeExtension(filename, csvMiraRa);
                string Base = Path.GetFileName(Path.ChangeExtension(filename, "mdb"));
                // Answering No returns false and keeps the old archive; Yes deletes it first,
                // because ZipArchiveMode.Create cannot open a file that already exists. Where
                // WinForms is absent the prompt throws, and the old archive is kept as with No.
                if (File.Exists(nombre_db))
                {
                    if (PreguntaSobreescribir(nombre_db))
                    {
                        File.Delete(nombre_db);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Any exception while creating the archive makes the method return false. Files
                // missing from the folder are skipped, so true is returned even when only some of
                // the tables were packed.
                using (ZipArchive archive = ZipFile.Open(nombre_db, ZipArchiveMode.Create))
                {
                    CopiaAZip(archive, ruta, "XDVersion.csv");
                    CopiaAZip(archive, ruta, "GIS_Elementos.csv");
                    CopiaAZip(archive, ruta, "GIS_Puntos.csv");
                    CopiaAZip(archive, ruta, "XD_AcuifAccElem.csv");
                    CopiaAZip(archive, ruta, "XD_AcuifAlfas.csv");
                    CopiaAZip(archive, ruta, "XD_AcuifMatrizCoef.csv");
                    CopiaAZip(archive, ruta, "XD_AcuifParCont.csv");
                    CopiaAZip(archive, ruta, "XD_IAElementos.csv");
                    CopiaAZip(archive, ruta, "XDAcuiferos.csv");
                    CopiaAZip(archive, ruta, "XDConducciones.csv");
                    CopiaAZip(archive, ruta, "XDElementos.csv");
                    CopiaAZip(archive, ruta, "XDEmbalses.csv");
                    CopiaAZip(archive, ruta, "XD_EmbGeom.csv");
                    CopiaAZip(archive, ruta, "XDEscenario.csv");
                    CopiaAZip(archive, ruta, "XDIndicAlarma.csv");
                    CopiaAZip(archive, ruta, "XD_IARestricciones.csv");
                    CopiaAZip(archive, ruta, "XD_IAVolCoef.csv");
                    CopiaAZip(archive, ruta, "XDSeriesMensualMedio.csv");
                    CopiaAZip(archive, ruta, "XDSeriesCttes.csv");
                    CopiaAZip(archive, ruta, "XDSeriesMensualTemporal.csv");
                    CopiaAZip(archive, ruta, "XDDemanda.csv");
                    CopiaAZip(archive, ruta, "XD_CoducDemNiveles.csv");
                    CopiaAZip(archive, ruta, "XD_DemandaToma.csv");
                    CopiaAZip(archive, ruta, "XD_Bombeo.csv");
                    CopiaAZip(archive, ruta, "XDAportacion.csv");
                    CopiaAZip(archive, ruta, "XDCentralHidro.csv");
                    CopiaAZip(archive, ruta, "XDSeriesTiempo.csv");
                    CopiaAZip(archive, ruta, "Q_Contaminantes.csv");
                    CopiaAZip(archive, ruta, "Q_Escenario.csv");
                    CopiaAZip(archive, ruta, "Q_Coeficientes.csv");
                    CopiaAZip(archive, ruta, "Q_Apo.csv");
                    CopiaAZip(archive, ruta, "Q_XdSeriesDistribucion.csv");
                    CopiaAZip(archive, ruta, "Q_Emb.csv");
                    CopiaAZip(archive, ruta, "Q_Conducc.csv");
                    CopiaAZip(archive, ruta, "Q_Arb.csv");
                    CopiaAZip(archive, ruta, "Q_OD.csv");
                    CopiaAZip(archive, ruta, "Q_Depu.csv");
                    CopiaAZip(archive, ruta, "S_DatosHistoricos.csv");
                    CopiaAZip(archive, ruta, "S_DatosHistoricosId.csv");
                    CopiaAZip(archive, ruta, "S_DatosHistoricosElementos.csv");
                    CopiaAZip(archive, ruta, "S_ModeloGeneracionSeries.csv");
                    CopiaAZip(archive, ruta, "RK_Estadisticas.csv");


                }
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The WinForms prompt sits in its own method so MigracionBda itself runs without WinForms.
        /// </summary>
        private static bool PreguntaSobreescribir(string nombre_db)
        {
            return MessageBox.Show("Ya existe un archivo llamado " + nombre_db + ". ¿Desea sobreescribirlo?", "MiraRa", MessageBoxButtons.YesNo) == DialogResult.Yes;
        }
        /// <summary>
        /// Moves one file into the archive under its bare name, so entries sit at the archive root.
        /// A missing file is skipped, and errors are swallowed. If adding fails the file stays in
        /// the folder; if only the delete fails, the file is both packed and left behind.
        /// </summary>
        private void CopiaAZip(ZipArchive archive, string ruta, string f)
        {
            if (File.Exists(Path.Combine(ruta, f)))
            {
                try
                {
                    archive.CreateEntryFromFile(Path.Combine(ruta, f), f);
                    // Deleting only after the entry is written keeps the file on disk whenever
                    // packing it fails.
                    File.Delete(Path.Combine(ruta, f));
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Dapper maps the Escenario columns onto EscenarioRow properties by name. This needs a
        /// prior Open, since connection is null until then.
        /// </summary>
        public List<EscenarioRow> DameListaEscenarios()
        {
            return connection.Query<EscenarioRow>("SELECT * from Escenario").ToList();
        }
    }
}
