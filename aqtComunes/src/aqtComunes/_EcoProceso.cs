/*
 * Provides two static logging paths. ecoProceso stamps a session file with start and end times and
 * routes level-filtered messages to miConsola, which appends each message to its log file and also
 * echoes it to the console when aPantalla is set. Both types refuse to start once fh, today's date
 * taken at type initialization, is later than ff; they then print and throw the text of message
 * 126. Setting MiArchivoLog or constructing a miConsola deletes the existing log first.
 */
using Textos;

namespace aqtComunes // base
{
    [Obsolete]
    public static class ecoProceso
    {
        public static bool porPantalla = false;
        public static string file = "aqtsim.eco";
        static bool iniciado;
        public static bool EcoDebug = true;
        // valor 0= normal para usuarios
        // valor 1= mas
        // valor 2= lis para programadores
        // valor 3= muy lis para programadores
        static int ecoDetalle = 4;
        public static DateTime fh=DateTime.Today;
        public static DateTime ff=new DateTime(2025,10,1);

        /// <summary>
        /// Overwrites the session file with the current time, or appends to it when append is true.
        /// If opening fails, the error is printed and iniciado stays false. The date check runs
        /// afterwards in every case, so it throws even after a successful write.
        /// </summary>
        public static void inicia(bool append=false)
        {
            try
            {
                StreamWriter F = new StreamWriter(file, append);
                F.WriteLine(DateTime.Now.ToString());
                F.Close();
                iniciado = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                iniciado = false;
            }
            if (!estabien()){
                Console.WriteLine(Comm.msg(126));
                throw new Exception(Comm.msg(126));
            }

        }
        /// <summary>
        /// Switches the session file name before starting. It always returns 0, because failures
        /// surface as exceptions or as iniciado being false.
        /// </summary>
        public static int inicia(string archivo, bool append = false)
        {
            file = archivo;
            inicia(append);
            return 0;
        }
        /// <summary>
        /// Appends a closing time stamp only if inicia succeeded, then clears iniciado so a second
        /// call writes nothing. Any I/O error is swallowed.
        /// </summary>
        public static void termina()
        {
            try
            {
                if (iniciado)
                {
                    StreamWriter fichero = new StreamWriter(file, true);
                    fichero.WriteLine(DateTime.Now.ToString());
                    fichero.Close();
                    iniciado = false;
                }
            }
            catch (Exception) { };
        }
        /// <summary>
        /// Every message goes to miConsola whatever the level; level filtering happens only in the
        /// numbered wrappers below.
        /// </summary>
        public static void WriteLine(string s = "")
        {
            try
            {
                miConsola.WriteLine(s);
            }
            catch (Exception e) {
                Console.WriteLine(e.ToString());
            }
        }
        public static void Write(string s)
        {
            try
            {
                miConsola.Write(s);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The setter stores one less than the value given, so setting 1 gives level 0, at which
        /// every numbered wrapper is silent. 999 maps to 4, and zero or negative values leave the
        /// level unchanged. Example: EcoDetalle = 3 stores 2, so WriteLine1 and WriteLine2 print
        /// but WriteLine3 does not.
        /// </summary>
        public static int EcoDetalle
        {
            get { return ecoDetalle; }
            set
            {
                if (value > 0) ecoDetalle = value - 1;
                if (value == 999) ecoDetalle = 4;
                EcoDebug = true;
            }
        }
        public static void ecoError(string m)
        {
            WriteLine1( m);
        }
        /// <summary>
        /// A level-n message passes only when the stored level is at least n, so the default of 4
        /// lets all three levels through.
        /// </summary>
        public static void WriteLine1(string atx) { if (ecoDetalle > 0) WriteLine(atx); }
        public static void WriteLine2(string atx) { if (ecoDetalle > 1) WriteLine(atx); }
        public static void WriteLine3(string atx) { if (ecoDetalle > 2) WriteLine(atx); }

        public static void Write1(string atx) { if (ecoDetalle > 0) Write(atx); }
        public static void Write2(string atx) { if (ecoDetalle > 1) Write(atx); }
        public static void Write3(string atx) { if (ecoDetalle > 2) Write(atx); }
        /// <summary>
        /// Returns false once fh, captured when the type was first used, is later than ff, so a
        /// process that keeps running is judged by its start day.
        /// </summary>
        private static  bool estabien()
        {
            if (fh > ff)
            {
                return false;
            }
            else return true;
        }
    }

    public static class OpcionesEspeciales
    {
        public static bool CaudalGenerador { get; set; }
        public static bool UsoROenOpt;
    }
    public class miConsola
    {
        public static bool aPantalla { get; set; } = false;
        internal static string miArchivoLog{ get; set; } = "aqt.log";

        public static DateTime fh=DateTime.Today;
        public static DateTime ff = new DateTime(2025, 10, 1);
        /// <summary>
        /// Opens, writes and closes the log file on every call, so each message reaches disk
        /// immediately at the cost of one file open per message.
        /// </summary>
        public static void WriteLine(string s)
        {
            if (aPantalla)
            {
                Console.WriteLine(s);
            }
            using (StreamWriter fichero = new StreamWriter(miArchivoLog, true))
            {
                fichero.WriteLine(s);
            }

        }
        public static void Write(string s)
        {
            if (aPantalla)
            {
                Console.Write(s);
            }
            using (StreamWriter fichero = new StreamWriter(miArchivoLog, true))
            {
                fichero.Write(s);
            }

        }
        /// <summary>
        /// Clears the log before the date check, so an expired date still leaves the log deleted.
        /// </summary>
        public miConsola()
        {
            borraLog();
            if (!estabien()){
                Console.WriteLine(Comm.msg(126));
                throw new Exception(Comm.msg(126));
            }
        }
        public static string MiArchivoLog
        {
            get => miArchivoLog;
            set
            {
                miArchivoLog = value;
                borraLog();
            }
        }
        /// <summary>
        /// Deletion failures, such as a locked file, are ignored and the old content is then
        /// appended to.
        /// </summary>
        internal static void borraLog()
        {
            try
            {
                File.Delete(miArchivoLog);
            }
            catch (Exception) { };
        }
        /// <summary>
        /// Truncates the log and writes a start header; unlike borraLog, an open failure here
        /// propagates to the caller.
        /// </summary>
        public static void IniciaArchivo()
        {
            StreamWriter fichero;
            fichero = new StreamWriter(miArchivoLog, false);
            fichero.WriteLine(TX.InicioPrograma + "...\n\n");
            fichero.Close();
        }
        public static void WriteTime()
        {
            WriteLine("\n" + DateTime.Now.ToString("F") + "\n");
        }
        private static  bool estabien()
        {
            if (fh > ff)
            {
                return false;
            }
            else return true;
        }
    }
}
