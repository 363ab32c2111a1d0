/*
 * Lo que la ventana de escritorio (Main) hace con el proyecto al atender su menú: abrir un modelo
 * con su copia .bak, crear uno nuevo, guardar, cerrar restaurando la copia y la lista de
 * proyectos recientes, que aquí se guarda en un archivo del usuario en lugar de en My.Settings.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;

namespace WebviewHost
{
    public static class Anfitrion
    {
        /// <summary>Carpeta del usuario con los ajustes del anfitrión (proyectos recientes e idioma), creada si falta.</summary>
        public static string CarpetaAjustes => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "MiraRa")).FullName;

        static string ArchivoMRU => Path.Combine(CarpetaAjustes, "mru.txt");

        public static List<string> LeerMRU() =>
            File.Exists(ArchivoMRU) ? File.ReadAllLines(ArchivoMRU).Where(l => l.Length > 0).Take(5).ToList() : new List<string>();

        /// <summary>
        /// Como ActualizarMRU: el archivo abierto pasa al primer lugar de los cinco recientes.
        /// </summary>
        static void ActualizarMRU(Proyecto proyecto, string archivo)
        {
            proyecto.MRU = new[] { archivo }.Concat(proyecto.MRU.Where(m => m != archivo)).Take(5).ToList();
            File.WriteAllLines(ArchivoMRU, proyecto.MRU);
        }

        public static void AbrirAlIniciar(Proyecto proyecto, string archivo)
        {
            var error = AbrirModelo(proyecto, archivo, (f, m) => Console.Error.WriteLine($"Problema cargando {f}. {m}"));
            if (error != null)
                Console.Error.WriteLine(error);
        }

        /// <summary>
        /// Como Main.AbrirModelo para un .mirara: copia .bak, carga, actualiza la versión y las
        /// capas del mapa. Devuelve el mensaje de error, o null si se abrió.
        /// </summary>
        public static string AbrirModelo(Proyecto proyecto, string archivo, EscenarioEventHandler errorCarga)
        {
            if (proyecto.Escenario?.SysFileName == archivo)
                return "El proyecto ya está abierto: " + archivo;
            if (!File.Exists(archivo))
                return "No se ha encontrado el proyecto: " + archivo;
            File.Copy(archivo, archivo + ".bak", overwrite: true);
            try
            {
                proyecto.Escenario = new Escenario(archivo);
                proyecto.ArchivoZip = new ArchivoZip(archivo);
                proyecto.ErrorCarga += errorCarga;
                proyecto.CSVCargar();
                proyecto.ErrorCarga -= errorCarga;
                if (proyecto.Escenario.XdVersion.Version < XDVersion.VersionActualBaseDatos)
                    ControlVersiones.ActualizaVersiones();
                proyecto.Escenario.XdVersion.Version = XDVersion.VersionActualBaseDatos;
                ActualizarMRU(proyecto, archivo);
                proyecto.Escenario.SetEscenario(proyecto.Escenario.PraCodEscenario);
                if (proyecto.Escenario.ListaElementos.Any() && !proyecto.Escenario.CargaFeatures())
                    return "No se ha podido cargar la información GIS";
                proyecto.Escenario.SysFileName = archivo;
                return null;
            }
            catch (Exception ex)
            {
                proyecto.ErrorCarga -= errorCarga;
                proyecto.Escenario = null;
                return ex.Message;
            }
        }

        /// <summary>
        /// Como Main.NuevoProyecto, con la ruta escrita en lugar del diálogo de archivo.
        /// </summary>
        public static string NuevoProyecto(Proyecto proyecto, string archivo)
        {
            if (Path.GetExtension(archivo) != ".mirara")
                archivo += ".mirara";
            if (File.Exists(archivo))
                return "Ya existe el modelo " + archivo;
            Directory.CreateDirectory(Path.GetDirectoryName(archivo));
            proyecto.Escenario = new Escenario(archivo);
            proyecto.ArchivoZip = new ArchivoZip(archivo);
            Listas.NewListas();
            proyecto.Escenario.XdEscenario ??= new XDEscenario
            {
                CodModelo = ECodModelo.MiraRa,
                CodTiempo = 0,
                Escala = 12,
                AnyoIni = 2000,
                PasoIni = 10,
                AnyoFin = 2020,
                PasoFin = 9
            };
            proyecto.CSVGuardar();
            proyecto.Escenario = null;
            return AbrirModelo(proyecto, archivo, null);
        }

        public static void Guardar(Proyecto proyecto)
        {
            if (proyecto.Escenario is null)
                return;
            proyecto.CSVGuardar();
            proyecto.Escenario.SinCambios = true;
        }

        /// <summary>
        /// Como Main.CerrarProyecto una vez respondida la pregunta: guardar borra la copia .bak y
        /// no guardar la restaura.
        /// </summary>
        public static void Cerrar(Proyecto proyecto, bool guardar)
        {
            var archivo = proyecto.Escenario?.SysFileName;
            if (proyecto.Escenario?.SinCambios == false)
            {
                if (guardar)
                    Guardar(proyecto);
                else if (File.Exists(archivo + ".bak"))
                    File.Copy(archivo + ".bak", archivo, overwrite: true);
                if (File.Exists(archivo + ".bak"))
                    File.Delete(archivo + ".bak");
            }
            proyecto.Escenario = null;
            Listas.NewListas();
        }
    }
}
