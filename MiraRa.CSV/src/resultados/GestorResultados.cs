/*
 * Builds the catalogue of saved simulation runs, with zip-stored runs first and external runs
 * after, numbered consecutively for display. AddExterna copies the current result files into a
 * timestamped folder and persists the run as a new external entry. CargaArchivoResultados hands a
 * chosen run to ResultadosParaGraficos for charting.
 */
using System.IO.Compression;

namespace MiraRa.CSV.resultados
{
    public class GestorResultados
    {
        List<Rs_SimulacionesPreviasGuardadas> SimulacionesExternas { get; set; }
        List<Rs_SimulacionesPreviasGuardadas> SimulacionesInternas { get; set; }

        public List<Rs_SimulacionesPreviasGuardadas2> Simulaciones { get; set; }
        public List<string> SimulacionesPreviasTitulo { get; set; }

        ArchivoZip Zip { get; set; }

        public GestorResultados(ArchivoZip zip)
        {
            Zip = zip;
            SimulacionesExternas = ArchivosCSVExtenos.DameListaSimulacionesPreviasGuardadas();
            if (SimulacionesExternas.Any())
                foreach(var o in SimulacionesExternas)
                {
                    if (!File.Exists(o.ArchivoCopiaBD))
                    {
                    }
                }
            SimulacionesInternas = ArchivosCSVExtenos.DameListaSimulacionesPreviasGuardadasZip(zip.FileNameDB);
            Simulaciones = new List<Rs_SimulacionesPreviasGuardadas2>();
            // Ids follow list position: zip runs get 0..n-1 and external runs continue from n, so
            // Simulaciones[i].Id equals i.
            int ind=0;
            foreach (var o in SimulacionesInternas)
                Simulaciones.Add(new Rs_SimulacionesPreviasGuardadas2(o, true) { Id=ind++ });
            foreach (var o in SimulacionesExternas)
                Simulaciones.Add(new Rs_SimulacionesPreviasGuardadas2(o, false) { Id = ind++ });
            SimulacionesPreviasTitulo = new List<string>();
            foreach(var o in Simulaciones)
            {
                // Title such as "03. Description". The "00" format pads only values below 10.
                SimulacionesPreviasTitulo.Add(o.Id.ToString("00") + ". "+o.Descripcion);
            }

        }

        public void AddExterna(Rs_SimulacionesPreviasGuardadas Nueva)
        {
            DateTime ahora = DateTime.Now;
            // Relative path, so the folder is created under the current working directory. Date
            // and time parts are concatenated without zero padding, and a numeric suffix is added
            // if the folder already exists.
            string dir = $"RS_{ahora.Year}{ahora.Month}{ahora.Day}_{ahora.Hour}{ahora.Minute}";
            string dirBase = dir;
            int sufijo = 1;
            while (Directory.Exists(dir))
                dir = $"{dirBase}_{sufijo++}";
            Directory.CreateDirectory(dir);
            foreach(var o in ArchivosCSVExtenos.ArchivosResultados)
            {
                try {
                    // Each file keeps its own name inside dir and overwrites an earlier copy; a
                    // file the run did not write is skipped. A failure is rethrown, so no list is
                    // updated for this run.
                    if (File.Exists(o))
                        File.Copy(o, Path.Combine(dir, o), true);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            Nueva.ArchivoCopiaBD =  dir;
            // Time mode and scale come from the current scenario; scale falls back to 12 when
            // unset.
            Nueva.CodTiempo = Listas.XdEscenario.CodTiempo.GetValueOrDefault();
            Nueva.Escala = Listas.XdEscenario.Escala.GetValueOrDefault(12);
            // Id is the count before adding, which keeps Id equal to list position.
            Simulaciones.Add(new Rs_SimulacionesPreviasGuardadas2(Nueva, false) { Id=Simulaciones.Count });
            SimulacionesExternas.Add(Nueva);
            // Only the external list is written back; zip-stored runs are not saved here.
            ArchivosCSVExtenos.SaveListaSimulacionesPreviasGuardadas(SimulacionesExternas);
        }



        /// <summary>
        /// Each call builds a new loader holding that run's results.
        /// </summary>
        public ResultadosParaGraficos CargaArchivoResultados(Rs_SimulacionesPreviasGuardadas2 archivo)
        {
            string arch = archivo.ArchSeries;
            return new ResultadosParaGraficos(Zip, archivo);
        }
    }
}
