/*
 * Two static loggers echo text to the console when a flag is set and append it to a log file in
 * the working directory. Both open and close the file on every call, so no writer is held between
 * calls. IniciaArchivo overwrites the file with a start banner, so it must run before the first
 * Write if a run should start with a fresh log. FileConsole catches every error and prints it to
 * the console. miConsola lets errors reach the caller and deletes its log file whenever it is
 * constructed or renamed.
 */
using System;
using System.IO;

namespace AqtCal.Comunes
{
    /// <summary>
    /// Clase para la grabación de información. Tanto por pantalla, como en archivos que se irán grabando en el directorio de ejecución
    /// </summary>
    public static class FileConsole
    {
        /// <summary>
        /// Only controls the console echo; file output depends on LogFile alone.
        /// </summary>
        public static bool pantalla { set; get; } = true;
        /// <summary>
        /// An empty name turns off file output in Write and WriteLine, though IniciaArchivo still
        /// tries to open it.
        /// </summary>
        public static string LogFile { set; get; } = "QS_Incidencias.txt";
        public static void IniciaArchivo()
        {
            // Append is false, so any log left by an earlier run is truncated.
            StreamWriter w = new StreamWriter(LogFile, false);
            w.WriteLine(QTX.InicioPrograma + "\n\n");
            w.Close();
        }
        public static void Write(string s)
        {
            try
            {
                if (pantalla) Console.Write(s);
                if (LogFile.Length > 0)
                {
                    // The writer is reopened in append mode and closed on every call, so each
                    // message is on disk when the call returns.
                    StreamWriter w = new StreamWriter(LogFile, true);
                    w.Write(s);
                    w.Close();
                }
            }
            catch (Exception e)
            {
                // Failures are only printed and never thrown, so logging cannot stop the calling
                // calculation.
                Console.WriteLine(e.ToString());
            }
        }
        public static void WriteLine(string s = "")
        {
            try
            {
                if (pantalla) Console.WriteLine(s);
                if (LogFile.Length > 0)
                {
                    StreamWriter w = new StreamWriter(LogFile, true);
                    w.WriteLine(s);
                    w.Close();
                }
            }
            catch (Exception e) 
            {
                Console.WriteLine(e.ToString());
            }
        }
    }

    public class miConsola
    {
        /// <summary>
        /// Off by default, so miConsola writes only to the file until this is set.
        /// </summary>
        public static bool aPantalla { get; set; } = false; 
        internal static string miArchivoLog { get; set; } = "QS_Incidencias.txt";
        public static void WriteLine(string s)
        {
            if (aPantalla)
            {
                Console.WriteLine(s);
            }
            // There is no try here, so an I/O failure propagates to the caller, unlike
            // FileConsole.
            using (StreamWriter sw = new StreamWriter(miArchivoLog, true))
            {
                sw.WriteLine(s);
            }
        }
        public static void Write(string s)
        {

            if (aPantalla)
            {
                Console.Write(s);
            }
            using (StreamWriter sw = new StreamWriter(miArchivoLog, true))
            {
                sw.Write(s);
            }
        }
        public miConsola()
        {
            // Every new instance deletes the shared static log file, even though all the logging
            // members are static.
            borraLog();
        }
        public static string MiArchivoLog
        {
            get { return miArchivoLog; }
            // Assigning a name deletes any existing file at that path, so logging to it starts
            // empty.
            set { miArchivoLog = value; borraLog(); }
        }
        internal static void borraLog()
        {
            try
            {
                // Errors from the delete are ignored.
                File.Delete(miArchivoLog);
            }
            catch (Exception)
            {
            }
        }
        public static void IniciaArchivo()
        {
            StreamWriter w = new StreamWriter(miArchivoLog, false);
            w.WriteLine(QTX.InicioPrograma + "\n\n");
            w.Close();
        }
    }

}
