/*
 * Saved-run record: a description, its storage location, time mode and scale. The subclass adds a
 * list Id, a flag for runs stored in the zip, and the derived path of the series file.
 */
namespace MiraRa.CSV.resultados
{
    public class Rs_SimulacionesPreviasGuardadas
    {
        public string Descripcion { get; set; }
        public string ArchivoCopiaBD { get; set; }
        public int CodTiempo { get; set; }
        public int Escala { get; set; }
    }

    public class Rs_SimulacionesPreviasGuardadas2 : Rs_SimulacionesPreviasGuardadas
    {
        /// <summary>
        /// Ignored by CsvHelper, as are EnZip and ArchSeries, so only the four base columns are
        /// read and written.
        /// </summary>
        [CsvHelper.Configuration.Attributes.Ignore]
        public int Id { get; set; }

        [CsvHelper.Configuration.Attributes.Ignore]
        public bool EnZip { get; set; }
        /// <summary>
        /// Inside the zip the path is joined with '/', the separator of zip entry names; on disk
        /// Path.Combine uses the platform separator. Either way the file is aqtBDCaudal.csv.
        /// </summary>
        [CsvHelper.Configuration.Attributes.Ignore]
        public string ArchSeries { get=> EnZip?ArchivoCopiaBD + "/aqtBDCaudal.csv" : Path.Combine(ArchivoCopiaBD, "aqtBDCaudal.csv"); }

        /// <summary>
        /// Copies the four base fields; Id stays 0 until the caller sets it.
        /// </summary>
        public Rs_SimulacionesPreviasGuardadas2(Rs_SimulacionesPreviasGuardadas rs,bool enzip)
        {
            EnZip = enzip;
            Descripcion = rs.Descripcion;
            ArchivoCopiaBD = rs.ArchivoCopiaBD;
            CodTiempo = rs.CodTiempo;
            Escala = rs.Escala;
        }


        public Rs_SimulacionesPreviasGuardadas2() 
        { }

        /// <summary>
        /// Copy constructor: Id is not copied and resets to 0.
        /// </summary>
        public Rs_SimulacionesPreviasGuardadas2(Rs_SimulacionesPreviasGuardadas2 rs) 
        { 
            EnZip=rs.EnZip;
            Descripcion = rs.Descripcion;
            ArchivoCopiaBD = rs.ArchivoCopiaBD;
            CodTiempo = rs.CodTiempo;
            Escala = rs.Escala;
        }
    }
}
