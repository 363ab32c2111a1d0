/*
 * Reads the settings file named by ArchivoConfig and copies the values it finds into the shared
 * Comm and OpcionesEspeciales settings, the rounding options reached through RF.OOK, the costs of
 * RF, and EcoFObj. RF must be set before Lee is called, because the rounding and cost steps reach
 * the network through it. Lee does nothing when the file cannot be read. Most values are applied
 * only when they pass a range check, so an absent or out-of-range entry leaves the existing
 * setting in place.
 */
using aqtComunes;
using aqtOptimizador;
using aqtRedFlujo;

namespace aqtOptimizador
{
    public class ConfigAqt
    {
        /// <summary>
        /// The default name is relative, so it resolves against the working directory current when
        /// Lee runs; set ArchivoConfig beforehand to read another file.
        /// </summary>
        private string archDat = "config.aqt";
        public int EcoFObj = -1; // numero paso de tiempo para guardar la última iteración del Optimizador
        public string ArchivoConfig { get => archDat; set => archDat = value; }
        public redflujo RF { get; set; }
        /// <summary>
        /// Read through RF at each use, so it follows whatever network RF holds at that moment and
        /// fails if RF is null.
        /// </summary>
        private Ook OOK { get => RF.OOK; }

        /// <summary>
        /// With enZip true the working-directory and project-file steps are skipped. A non-empty
        /// archivo takes precedence over the project file named in the settings.
        /// </summary>
        public void Lee(bool enZip = false, string archivo = "")
        {
            aqtLeeDatos ArchDat = new aqtLeeDatos(archDat, false);
            if (ArchDat.fOK)
            {
                if (!enZip)
                {
                    // The directory is changed first so that the project file checked below, and
                    // later relative paths such as the result and info files, resolve against it.
                    string dir = ArchDat.get_contenido(173);
                    if (System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.SetCurrentDirectory(dir);
                        aqtComunes.miConsola.WriteLine("Cambiado directorio de trabajo a " + dir);
                    }

                    // In both branches the project file is assigned only if it exists, so a
                    // missing file leaves Comm.ArchivoProyecto unchanged.
                    if (archivo.Length > 0)
                    {
                        if (System.IO.File.Exists(archivo))
                        {
                            aqtComunes.Comm.ArchivoProyecto = archivo;
                            aqtComunes.miConsola.WriteLine("Asignado archivo datos de proyecto: " + archivo);
                        }
                    }
                    else
                    {
                        archivo = ArchDat.get_contenido(177);
                        if (System.IO.File.Exists(archivo))
                        {
                            aqtComunes.Comm.ArchivoProyecto = archivo;
                            aqtComunes.miConsola.WriteLine("Asignado archivo datos de proyecto: " + archivo);
                        }
                    }
                }

                float fV = -1;
                ArchDat.lee1dato(ref fV, 26);
                // Only a positive value replaces Comm.Version.
                if (fV > 0)
                {
                    aqtComunes.Comm.Version = fV;
                }

                int outLinea = 1;
                if (ArchDat.ir_a(83) >= 0) ArchDat.lee1dato(ref outLinea, 83);

                int redondeo = 0;
                ArchDat.lee1dato(ref redondeo, 8);
                // A positive value both sets the rounding and marks the decimal count as
                // user-chosen; zero or less leaves both untouched.
                if (redondeo > 0)
                {
                    OOK.Redondeo = redondeo;
                    OOK.nDecArbitrario = true;
                }

                string cadena = ArchDat.get_contenido(85);

                // An empty string skips cost editing. Otherwise the costs are edited and the
                // reader is reset with ir_a0 before the entries that follow are read.
                if (cadena.Length > 0)
                {
                    aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(38));
                    RF.EditaCostos(cadena);
                    ArchDat.ir_a0();
                    aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(1001));
                }

                ArchDat.lee1dato(ref EcoFObj, 86);

                if (ArchDat.ir_a(172) >= 0)
                {
                    int rk_RKnDatFuncDistrib = -1;
                    ArchDat.lee1dato(ref rk_RKnDatFuncDistrib, 172);
                    // Accepted only from 10 to 200 inclusive; for example, 5 or 250 leave
                    // Comm.RKnDatFuncDistrib unchanged.
                    if (rk_RKnDatFuncDistrib > 9 && rk_RKnDatFuncDistrib < 201)
                        aqtComunes.Comm.RKnDatFuncDistrib = rk_RKnDatFuncDistrib;
                }

                if (ArchDat.ir_a(174) >= 0)
                {
                    int masRapidoRL = ArchDat.lee1dato(ref outLinea, 174);
                    if (masRapidoRL > 0) aqtComunes.Comm.masRapido = true;
                }

                int auxInt = 0;
                ArchDat.lee1dato(ref auxInt, 175);
                if (auxInt == 1) aqtComunes.Comm.OpcionSeriesDatos = 1;

                if (ArchDat.ir_a(176) >= 0)
                {
                    int aux4 = ArchDat.lee1dato(ref outLinea, 176);
                    if (aux4 > 0) aqtComunes.OpcionesEspeciales.UsoROenOpt = true;
                }

                auxInt = 0;
                ArchDat.lee1dato(ref auxInt, 175);
                if (auxInt == 1) aqtComunes.Comm.OpcionSeriesDatos = 1;

                int min_Iteraciones = 0;
                int max_Iteraciones = 0;
                ArchDat.lee1dato(ref min_Iteraciones, 178);
                // MINITER changes only when the value is above 5, and MAXITER only when its value
                // exceeds MINITER as it stands after that step. With 10 and 8, the minimum becomes
                // 10 and the maximum stays as it was.
                if (min_Iteraciones > 5)
                {
                    aqtComunes.Comm.MINITER = min_Iteraciones;
                    aqtComunes.miConsola.WriteLine($"Definido mínimo de iteraciones a {aqtComunes.Comm.MINITER}");
                }
                ArchDat.lee1dato(ref max_Iteraciones, 179);
                if (max_Iteraciones > aqtComunes.Comm.MINITER)
                {
                    aqtComunes.Comm.MAXITER = max_Iteraciones;
                    aqtComunes.miConsola.WriteLine($"Definido máximo de iteraciones a {aqtComunes.Comm.MAXITER}");
                }

                string linea = ArchDat.lee1dato(1001);
                // The comparison is exact and case-sensitive; any other text leaves the option as
                // it was.
                if (linea == "SI") aqtComunes.OpcionesEspeciales.CaudalGenerador = true;
            }
        }
    }
}
