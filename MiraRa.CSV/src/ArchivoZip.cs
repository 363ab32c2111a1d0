/*
 * Reads and writes every table of a water-resources project held in one zip archive beside the
 * project file, found by swapping that file's extension for mirara. Each Dame method opens
 * the archive read-only, parses one named CSV entry with CsvHelper and closes it again. When an
 * entry is absent or cannot be read, it falls back to an empty list or a default object, and most
 * failures also raise ErrorCarga. Each Save method opens the archive for update, deletes the old
 * entry and writes a fresh one, often mapping through an AutoMapper Dto first. The constructor
 * must run first, because the version it reads picks the culture used by nearly every other call.
 */
using AutoMapper;
using CsvHelper;
using CsvHelper.Configuration;
using MiraRa.CSV.resultados;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace MiraRa.CSV
{
    /// <summary>
    /// Holds only a project path and a format version, with no open archive between calls. Every
    /// method reopens the zip file, so two instances on the same path see each other's saved
    /// changes on their next read.
    /// </summary>
    public class ArchivoZip
    {

        /// <summary>
        /// Shared by all instances and replaced whenever any instance is constructed. Every
        /// construction registers the same maps, so the replacement is harmless. It stays null
        /// until the first ArchivoZip is built.
        /// </summary>
        public static IMapper mapper;
        /// <summary>
        /// Format version of this archive, read once by the constructor and replaced by
        /// SaveXdVersion. Cultura.CulturaInfo(XdVersion) derives the CSV culture from it for nearly
        /// every read and write, so it must be set before any table is touched.
        /// </summary>
        XDVersion XdVersion;

        /// <summary>
        /// FileNameDB must be non-null, because RutaBD is used straight away and its Length check
        /// needs a string.
        /// </summary>
        public ArchivoZip(string FileNameDB)
        {
            this.FileNameDB = FileNameDB;
            // Changes the process-wide current directory to the project folder when the path has
            // one. For example, modelos/rio.db gives modelos, while a bare rio.db gives an empty
            // folder and leaves the directory as it was. The relative paths used by
            // DameListaSeriesResultados, ExtraeConfigAQT and SaveXdExterno resolve against this
            // directory for the rest of the process.
            if (RutaBD.Length > 0)
                Directory.SetCurrentDirectory(RutaBD);

            // Each pair maps a stored model type onto the Dto type that a Save method writes as
            // CSV. A Dto used by a Save method must have its pair registered here, or the Map call
            // throws inside that method's catch.
            var config = new MapperConfiguration
           (cfg =>
           {
               cfg.CreateMap<XDAcuiferos, XDAcuiferosDto>();
               cfg.CreateMap<XDAportacion, XDAportacionDto>();
               cfg.CreateMap<XDCentralHidro, XDCentralHidroDto>();
               cfg.CreateMap<XDConduccion, XDConduccionDto>();
               cfg.CreateMap<XDDemanda, XDDemandaDto>();
               cfg.CreateMap<XDElemento, XDElementoDto>();
               cfg.CreateMap<XDEmbalses, XDEmbalsesDto>();
               cfg.CreateMap<XDEscenario, XDEscenarioDto>();
               cfg.CreateMap<XDIndicAlarma, XDIndicAlarmaDto>();
               cfg.CreateMap<XD_AcuifMatrizCoef, XD_AcuifMatrizCoefDto>();
               cfg.CreateMap<XD_IAElementos, XD_IAElementosDto>();
               cfg.CreateMap<XD_DemandaToma, XD_DemandaTomaDto>();
               cfg.CreateMap<XDSeriesTiempo, XDSeriesTiempoDto>();
               cfg.CreateMap<XDSeriesMensualMedio, XDSeriesMensualMedioDto>();
               cfg.CreateMap<XDSeriesMedio, XDSeriesMedioDto>();
               cfg.CreateMap<XDSeriesCtte, XDSeriesCtteDto>();
               cfg.CreateMap<aqtcal.Q_Apo, aqtcal.Q_ApoDto>();
               cfg.CreateMap<seguimiento.SG_SeriesAforo, seguimiento.SG_SeriesAforoDto>();
               cfg.CreateMap<seguimiento.SG_Cambios, seguimiento.SG_CambiosDto>();
           });
            // Stored in the static field, so the instance built last supplies the mapper used by
            // every instance.
            mapper = config.CreateMapper();
            // Reads the version before any table, so the culture chosen from it is in place for
            // later reads; the same value also goes to Listas.XdVersion. A load error here raises
            // ErrorCarga before any caller can have subscribed, so it shows only as the fallback
            // version 1.
            XdVersion = Listas.XdVersion = this.DameXdVersion();
        }

        /// <summary>
        /// Project file path. Only its folder and, through Path.ChangeExtension, its stem are used,
        /// so what matters is the sibling .mirara archive rather than the file itself.
        /// </summary>
        public string FileNameDB { get; }
        /// <summary>
        /// Folder part of FileNameDB. Path.GetDirectoryName returns an empty string for a bare file
        /// name and null for a root path.
        /// </summary>
        public string RutaBD
        {
            get
            {
                return Path.GetDirectoryName(this.FileNameDB);
            }
        }

        /// <summary>
        /// Raised by most readers with a label and the exception message, just before they fall
        /// back to an empty result. The label is a short table name in the XD readers and the entry
        /// file name in the Q, S and SG readers. DameConfigAQT, DameXDIsop, DameXdIAEstados and the
        /// RK and RS readers never raise it.
        /// </summary>
        public event EscenarioEventHandler? ErrorCarga;

        /// <summary>
        /// Entry names inside the archive. Each Dame and Save pair uses the same constant, so
        /// changing one constant moves both the read and the write. Archives stored under the old
        /// name would then read back as empty tables.
        /// </summary>
        public const string csvXDVersion = "XDVersion.csv";
        public const string csvGisCoordenadas = "GisCoordenadas.csv";
        public const string csvGisElementos = "GIS_Elementos.csv";
        public const string csvGisPuntos = "GIS_Puntos.csv";
        public const string csvXDAcuifAccElem = "XD_AcuifAccElem.csv";
        public const string csvXDAcuifAlfas = "XD_AcuifAlfas.csv";
        public const string csvXDAcuifMatrizCoef = "XD_AcuifMatrizCoef.csv";
        public const string csvXDAcuifParCont = "XD_AcuifParCont.csv";
        public const string csvXDEmbGeom = "XD_EmbGeom.csv";
        public const string csvXDAcuiferos = "XDAcuiferos.csv";
        public const string csvXDAportaciones = "XDAportacion.csv";
        public const string csvXDDemandas = "XDDemanda.csv";
        public const string csvXDTomas = "XD_DemandaToma.csv";
        public const string csvXDIsop = "XD_Isop.csv";
        public const string csvXDTomasDeEmbalse = "XD_TomaDeEmbalse.csv";
        public const string csvXDBombeos = "XD_Bombeo.csv";
        public const string csvXDCostos = "XD_Costos.csv";
        public const string csvXDCentralHidros = "XDCentralHidro.csv";
        public const string csvXDCoducDemNiveles = "XD_CoducDemNiveles.csv";
        public const string csvXDConducciones = "XDConducciones.csv";
        public const string csvXDConducQGen = "XD_Concuc_QGen.csv";
        public const string csvXDElementos = "XDElementos.csv";
        public const string csvXDEmbalses = "XDEmbalses.csv";
        public const string csvXDEscenario = "XDEscenario.csv";
        public const string csvXDIndicAlarma = "XDIndicAlarma.csv";
        public const string csvXDIAElementos = "XD_IAElementos.csv";
        public const string csvXDIAVolCoefs = "XD_IAVolCoef.csv";
        public const string csvXDIAEstados = "XD_IAEstados.csv";
        public const string csvXDIAEstadosUmbrales = "XD_IAEstadosUmbrales.csv";
        public const string csvXDIARestricciones = "XD_IARestricciones.csv";
        public const string csvXDSeriesMensualMedio = "XDSeriesMensualMedio.csv";
        public const string csvXDSeriesTiempo = "XDSeriesTiempo.csv";
        public const string csvXDSeriesTiempoMensual = "XDSeriesMensualTemporal.csv";
        public const string csvXDSeriesMedio = "XDSeriesMedio.csv";
        public const string csvXDSeriesCttes = "XDSeriesCttes.csv";

        public const string csvAquival = "XDAquival.csv";
        public const string csvCarpetaAquival = "CarpetaAquival/";

        /// <summary>
        /// Used as the archive's file extension through Path.ChangeExtension, not as an entry name.
        /// For example, rio.db becomes rio.mirara in the same folder, and ChangeExtension
        /// supplies the dot.
        /// </summary>
        public const string csvMiraRa = "mirara";
        public const string csvRKEstadisticas = "RK_Estadisticas.csv";
        public const string csvRKElementos = "RK_Elementos.csv";

        public const string csvRSGraficosElementos = "RS_SelecGrafsElemento.csv";
        public const string csvRSGraficosTipos = "Rs_SelecGrafTipo.csv";

        /// <summary>
        /// Result file names. rsBDCaudal is looked up inside each saved simulation's folder in the
        /// archive, as folder/aqtBDCaudal.csv. rsListaSeries is read as a loose file from the
        /// current directory.
        /// </summary>
        public const string rsTablaCaudal = "aqtTablaCaudal.csv";
        public const string rsResumenMensual = "ResumenMensual.txt";
        public const string rsEcoDatos = "EcoDatos.txt";
        public const string rsListaSeries = "ListaSeriesresultados.csv";
        public const string rsInfoUltSimulacion = "InfoUltimaSimulacion.csv";
        public const string rsTablaMensual = "aqtTablaVolumen.csv";
        public const string rsTablaAnual = "aqtTablaAnual.csv";
        public const string rsTablaBalan = "aqtTablaBalan.csv";
        public const string rsGarantias = "GarantiaDemandas.csv";
        public const string rsBDCaudal = "aqtBDCaudal.csv";
        public const string rsBDMensual = "aqtBDVolumen.csv";
        public const string rsBDRisk = "aqtBDRisk.csv";
        public const string rsSimulacionesPrevias = "Rs_SimulacionesPrevias.csv";


        /// <summary>
        /// Water-quality tables read by the DameQ methods. Several share record types with the XD
        /// series readers; for example, Q_xdSeriesTiempo.csv is parsed as XDSeriesTiempo.
        /// </summary>
        public const string csvQContaminantes = "Q_Contaminantes.csv";
        public const string csvQCoeficientes = "Q_Coeficientes.csv";
        public const string csvQFuenteApoCal = "Q_Apo.csv";
        public const string csvQDepuracion = "Q_Depu.csv";
        public const string csvQSeriesCttes = "Q_XdSeriesCttes.csv";
        public const string csvQCurvasMensual = "Q_xdCurvasMensual.csv";
        public const string csvQSeriesMedio = "Q_xdSeriesMedio.csv";
        public const string csvQSeriesTiempo = "Q_xdSeriesTiempo.csv";
        public const string csvQSeriesDistribucion = "Q_XdSeriesDistribucion.csv";
        public const string csvQArb = "Q_Arb.csv";
        public const string csvQOD = "Q_OD.csv";
        public const string csvQEmbalses = "Q_Emb.csv";
        public const string csvQConducciones = "Q_Conducc.csv";
        public const string csvQEscenario = "Q_Escenario.csv";
        public const string csvQSResultadosCalidad = "QS_Calidad.csv";

        public const string csvSeriesExternas = "ArchivosSeriesExternas.csv";

        public const string csvAquivalInfo = "Aqv-Geo.csv";
        public const string csvSModelosGeneracionSeries = "S_ModeloGeneracionSeries.csv";
        public const string csvSDatosHistoricos = "S_DatosHistoricos.csv";
        public const string csvSDatosHistoricosId = "S_DatosHistoricosId.csv";
        public const string csvSDatosHistoricosElems = "S_DatosHistoricosElementos.csv";

        public const string csvSSeriesAleatorias = "SeriesAleatorias.";

        /// <summary>
        /// Configuration entry at the archive root. DameConfigAQT and SaveConfigAQT match it by
        /// exact FullName, and ExtraeConfigAQT also uses the same text as a file path relative to
        /// the current directory.
        /// </summary>
        public const string ArchivoCONFIG = "config.aqt";

        /// <summary>
        /// Monitoring tables read by the DameSG methods; SG_SeriesAforo and SG_Cambios also have
        /// Dto maps registered in the constructor.
        /// </summary>
        public const string csvSGElementos = "SG_Elementos.csv";
        public const string csvSGSeries = "SG_SeriesAforo.csv";
        public const string csvSGCambios = "SG_Cambios.csv";

        public const string PublicacionWeb = "PublicacionWeb.MiraRa";


        /// <summary>
        /// Returns version 1 both when the archive has no XDVersion.csv and when opening or parsing
        /// fails, so an archive without the entry is handled as version 1.
        /// </summary>
        public XDVersion DameXdVersion()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                // OpenRead holds the file only for the length of this call; nothing stays open or
                // cached afterwards.
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry0 = archive.GetEntry(csvXDVersion);
                    if (entry0 == null)
                    {
                        return new XDVersion() { Version = 1 };
                    }
                    // Parsed with the invariant culture, unlike the other tables, because their
                    // culture is derived from the version stored here; SaveXdVersion writes it the
                    // same way. An entry with a header but no rows makes FirstOrDefault return
                    // null, and the constructor then stores that null.
                    using (StreamReader reader = new StreamReader(entry0.Open()))
                    using (CsvReader csv0 = new CsvReader(reader, CultureInfo.InvariantCulture, false))
                        return csv0.GetRecords<XDVersion>().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // Raised under the label XdVersion. When this runs from the constructor, no
                // handler can be attached yet.
                ErrorCarga?.Invoke("XdVersion", ex.Message);
                return new XDVersion() { Version = 1 };
            }
        }
        /// <summary>
        /// Returns the first scenario row, or null when the entry has a header but no rows. If the
        /// archive cannot be opened or the entry is absent, the catch branch reports under
        /// XdEscenario and returns a default XDEscenario. For an absent entry, GetEntry returns
        /// null and the Open call on it throws.
        /// </summary>
        public XDEscenario DameXdEscenario()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    // Header validation and missing-field checks are turned off, so a scenario
                    // file with fewer or differently named columns still loads. Properties whose
                    // column is absent keep their default values.
                    var config = new CsvConfiguration(Cultura.CulturaInfo(XdVersion))
                    {
                        HeaderValidated = null,
                        MissingFieldFound = null
                    };
                    ZipArchiveEntry? entry = archive.GetEntry(csvXDEscenario);
                    using (StreamReader reader = new StreamReader(entry.Open()))
                    using (CsvReader csv = new CsvReader(reader, config, false))
                        return csv.GetRecords<XDEscenario>().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdEscenario", ex.Message);
                return new XDEscenario();
            }
        }
        /// <summary>
        /// Collects every entry whose full name ends in .aqv, at any folder depth, and keeps its
        /// whole text. The element code comes from the last path segment, so 17.aqv and sub/17.aqv
        /// both give CodElemento 17. A name that is not an integer, such as a.aqv, makes int.Parse
        /// throw, and the whole list is then replaced by an empty one.
        /// </summary>
        public List<XDAquival> DameXdAquival()
        {
            try
            {
                List<XDAquival> lista = new List<XDAquival>();
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    var entries = archive.Entries.Where(o => o.FullName.EndsWith(".aqv")).ToList();
                    foreach (var entry in entries)
                    {
                        using (var reader = new StreamReader(entry.Open()))
                        {
                            var item = new XDAquival() { CodElemento = int.Parse(Path.GetFileNameWithoutExtension(entry.Name)), Archivo = reader.ReadToEnd() };
                            lista.Add(item);
                        }
                    }
                    return lista;
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAquival", ex.Message);
                return new List<XDAquival>();
            }
        }

        /// <summary>
        /// Returns the raw text of the root config.aqt entry, or an empty string when it is absent
        /// or anything fails, without raising ErrorCarga. Only an entry whose FullName is exactly
        /// config.aqt counts, so a copy inside a folder is ignored. If several entries match, the
        /// first one in archive order is used.
        /// </summary>
        public string DameConfigAQT()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    var entries = archive.Entries.Where(o => o.FullName == ArchivoCONFIG).ToList();
                    if (entries.Count > 0)
                    {
                        using (var reader = new StreamReader(entries[0].Open()))
                        {
                            return reader.ReadToEnd();

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// The archivo parameter lets this reader parse any entry laid out as XDSeriesTiempo rows;
        /// its default has the same text as csvXDSeriesTiempo. A missing entry gives an empty list
        /// without ErrorCarga, while an open or parse failure gives an empty list after one.
        /// </summary>
        public List<XDSeriesTiempo> DameXdSeriesTiempo(string archivo = "XDSeriesTiempo.csv")
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                // Nothing is cached between calls, so each call sees the archive exactly as the
                // last save left it.
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(archivo);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                        {
                            // GetRecords streams rows lazily, so ToList has to run while the
                            // reader and the archive are still open. Returning the bare enumerable
                            // would leave it reading from streams that the using blocks have
                            // already disposed.
                            return csv.GetRecords<XDSeriesTiempo>().ToList();
                        }
                    }
                    else
                    {
                        return new List<XDSeriesTiempo>();
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdSeriesTiempo", ex.Message);
                return new List<XDSeriesTiempo>();
            }
        }

        /// <summary>
        /// Reads what SaveXdConducciones writes through XDConduccionDto. CsvHelper matches columns
        /// by header name, so only properties with the same names in both types carry values back.
        /// </summary>
        public List<XDConduccion> DameXdConducciones()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDConducciones);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDConduccion>().ToList();
                    }
                    else
                    {
                        return new List<XDConduccion>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdConducciones", ex.Message);
                return new List<XDConduccion>();
            }
        }

        /// <summary>
        /// Reads XD_Concuc_QGen.csv into XD_Concuc_QGen rows. No typed Save method in this class
        /// writes it, but SaveXd with csvXDConducQGen writes the same entry. Failures are reported
        /// under the type name XD_Concuc_QGen.
        /// </summary>
        public List<XD_Concuc_QGen> DameXdConducQGen()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDConducQGen);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_Concuc_QGen>().ToList();
                    }
                    else
                    {
                        return new List<XD_Concuc_QGen>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XD_Concuc_QGen", ex.Message);
                return new List<XD_Concuc_QGen>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXdAportaciones, which writes the rows as XDAportacionDto. An archive
        /// that has never saved this table returns an empty list without raising ErrorCarga.
        /// </summary>
        public List<XDAportacion> DameXdAportaciones()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDAportaciones);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDAportacion>().ToList();
                    }
                    else
                    {
                        return new List<XDAportacion>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAportaciones", ex.Message);
                return new List<XDAportacion>();
            }
        }
        /// <summary>
        /// Counterpart of SaveXdDemandas, which also writes through a Dto type. The header names
        /// shared by XDDemanda and XDDemandaDto decide which values load back.
        /// </summary>
        public List<XDDemanda> DameXdDemandas()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDDemandas);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDDemanda>().ToList();
                    }
                    else
                    {
                        return new List<XDDemanda>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdDemandas", ex.Message);
                return new List<XDDemanda>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXdTomas, which writes XD_DemandaToma rows directly rather than
        /// through XD_DemandaTomaDto, so the read and the write use the same column set.
        /// </summary>
        public List<XD_DemandaToma> DameXdTomas()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDTomas);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_DemandaToma>().ToList();
                    }
                    else
                    {
                        return new List<XD_DemandaToma>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdTomas", ex.Message);
                return new List<XD_DemandaToma>();
            }
        }

        /// <summary>
        /// Reads XD_TomaDeEmbalse.csv. No typed Save method for it is defined in this class; SaveXd
        /// with csvXDTomasDeEmbalse writes the same entry.
        /// </summary>
        public List<XD_TomaDeEmbalse> DameXdTomasDeEmbalse()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDTomasDeEmbalse);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_TomaDeEmbalse>().ToList();
                    }
                    else
                    {
                        return new List<XD_TomaDeEmbalse>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdTomasDeEmbalse", ex.Message);
                return new List<XD_TomaDeEmbalse>();
            }
        }

        /// <summary>
        /// Unlike most readers, it returns null rather than an empty list, both when the entry is
        /// missing and when reading fails, so callers must test for null. It never raises
        /// ErrorCarga, and it parses with Cultura.culturaInfo instead of the version-based culture.
        /// </summary>
        public List<XD_Isop>? DameXDIsop()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDIsop);
                    if (entry0 != null)
                    {
                        using (StreamReader reader = new StreamReader(entry0.Open()))
                        using (CsvReader csv0 = new CsvReader(reader, Cultura.culturaInfo, false))
                            return csv0.GetRecords<XD_Isop>().OrderBy(o => o.NGrupo).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads XD_Bombeo.csv with the version-based culture. A missing entry and a failure both
        /// end as an empty list, but only a failure reports, under the label XdBombeos.
        /// </summary>
        public List<XD_Bombeo> DameXdBombeos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDBombeos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_Bombeo>().ToList();
                    }
                    else
                    {
                        return new List<XD_Bombeo>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdBombeos", ex.Message);
                return new List<XD_Bombeo>();
            }
        }


        /// <summary>
        /// Reads XD_Costos.csv, the cost entries the engine's CargaCostos applies; written with
        /// SaveXd and csvXDCostos. A missing entry gives an empty list.
        /// </summary>
        public List<XD_Costos> DameXdCostos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDCostos);
                    if (entry == null) return new List<XD_Costos>();
                    using (StreamReader reader = new StreamReader(entry.Open()))
                    using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                        return csv.GetRecords<XD_Costos>().ToList();
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdCostos", ex.Message);
                return new List<XD_Costos>();
            }
        }

        /// <summary>
        /// XDCentralHidro has a Dto map registered in the constructor, but no typed Save for it
        /// appears here. SaveXd with csvXDCentralHidros is how this class can write the entry.
        /// </summary>
        public List<XDCentralHidro> DameXdCentralHidros()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDCentralHidros);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDCentralHidro>().ToList();
                    }
                    else
                    {
                        return new List<XDCentralHidro>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdCentralHidros", ex.Message);
                return new List<XDCentralHidro>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXdCoducDemNiveles, which writes XD_CoducDemNiveles rows directly with
        /// the same version-based culture.
        /// </summary>
        public List<XD_CoducDemNiveles> DameXdCoducDemNiveles()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDCoducDemNiveles);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_CoducDemNiveles>().ToList();
                    }
                    else
                    {
                        return new List<XD_CoducDemNiveles>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdCoducDemNiveles", ex.Message);
                return new List<XD_CoducDemNiveles>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXdEmbalses, which writes XDEmbalsesDto rows. Reservoir geometry is
        /// kept separately in XD_EmbGeom.csv and read by DameXD_EmbGeometrias.
        /// </summary>
        public List<XDEmbalses> DameXdEmbalses()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDEmbalses);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDEmbalses>().ToList();
                    }
                    else
                    {
                        return new List<XDEmbalses>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdEmbalses", ex.Message);
                return new List<XDEmbalses>();
            }
        }
        /// <summary>
        /// Counterpart of SaveXd_EmbGeometrias, which writes XD_EmbGeom rows without a Dto;
        /// failures are reported under XD_EmbGeometrias.
        /// </summary>
        public List<XD_EmbGeom> DameXD_EmbGeometrias()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDEmbGeom);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_EmbGeom>().ToList();
                    }
                    else
                    {
                        return new List<XD_EmbGeom>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XD_EmbGeometrias", ex.Message);
                return new List<XD_EmbGeom>();
            }
        }
        /// <summary>
        /// Counterpart of SaveXdIndicadoresAlarma, which writes XDIndicAlarmaDto rows. The related
        /// alarm tables for elements, volume coefficients, states and restrictions are separate
        /// entries read by the DameXdIA methods below.
        /// </summary>
        public List<XDIndicAlarma> DameXdIndicadoresAlarma()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDIndicAlarma);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDIndicAlarma>().ToList();
                    }
                    else
                    {
                        return new List<XDIndicAlarma>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdIndicadoresAlarma", ex.Message);
                return new List<XDIndicAlarma>();
            }
        }
        /// <summary>
        /// The only reader here that registers a CsvHelper class map. XD_IAElementosMap, rather
        /// than plain header-name matching, decides how columns bind to XD_IAElementos.
        /// </summary>
        public List<XD_IAElementos> DameXdIAElementos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDIAElementos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                        {
                            // The map must be registered before GetRecords is enumerated, because
                            // CsvHelper resolves the mapping when it reads the header row.
                            csv.Context.RegisterClassMap<XD_IAElementosMap>();
                            return csv.GetRecords<XD_IAElementos>().ToList();
                        }
                    }
                    else
                    {
                        return new List<XD_IAElementos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdIAElementos", ex.Message);
                return new List<XD_IAElementos>();
            }
        }

        /// <summary>
        /// Reads the alarm restriction rows with the version-based culture; on failure it reports
        /// under XdIARestricciones and returns an empty list.
        /// </summary>
        public List<XD_IARestricciones> DameXdIARestricciones()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDIARestricciones);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_IARestricciones>().ToList();
                    }
                    else
                    {
                        return new List<XD_IARestricciones>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdIARestricciones", ex.Message);
                return new List<XD_IARestricciones>();
            }
        }
        /// <summary>
        /// Reads the volume coefficient rows for the alarms. No typed Save exists for this entry in
        /// this class, so SaveXd with csvXDIAVolCoefs is the write path here.
        /// </summary>
        public List<XD_IAVolCoef> DameXdIAVolCoefs()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDIAVolCoefs);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_IAVolCoef>().ToList();
                    }
                    else
                    {
                        return new List<XD_IAVolCoef>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdIAVolCoefs", ex.Message);
                return new List<XD_IAVolCoef>();
            }
        }

        /// <summary>
        /// Returns an empty list both for a missing entry and for any failure, without ErrorCarga,
        /// so the two cases look the same to the caller.
        /// </summary>
        public List<XD_IAEstados> DameXdIAEstados()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDIAEstados);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_IAEstados>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<XD_IAEstados>();
        }

        /// <summary>
        /// Counterpart of SaveXDSeriesMensualMedio, which writes the same XDSeriesMensualMedio type
        /// directly. DameQSeriesMensualMedio parses a quality entry into this same type.
        /// </summary>
        public List<XDSeriesMensualMedio> DameXdSeriesMensualMedio()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDSeriesMensualMedio);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesMensualMedio>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesMensualMedio>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdSeriesMensualMedio", ex.Message);
                return new List<XDSeriesMensualMedio>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXDSeriesMedio. The quality table Q_xdSeriesMedio.csv is read into the
        /// same XDSeriesMedio type by DameQSeriesMedio.
        /// </summary>
        public List<XDSeriesMedio> DameXdSeriesMedio()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDSeriesMedio);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesMedio>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesMedio>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdSeriesMedio", ex.Message);
                return new List<XDSeriesMedio>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXDSeriesCttes. Here a failure also gives an empty list but raises no
        /// ErrorCarga, unlike the neighbouring series readers.
        /// </summary>
        public List<XDSeriesCtte> DameXdSeriesCttes()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDSeriesCttes);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesCtte>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesCtte>();
                    }
                }
            }
            catch (Exception ex)
            {
                return new List<XDSeriesCtte>();
            }
        }

        /// <summary>
        /// Counterpart of SaveGisCoordenadas. Coordinates, element geometries and points are three
        /// independent entries, each read and written as a whole.
        /// </summary>
        public List<GisCoordenadas> DameGisCoordenadas()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvGisCoordenadas);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<GisCoordenadas>().ToList();
                    }
                    else
                    {
                        return new List<GisCoordenadas>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("GisCoordenadas", ex.Message);
                return new List<GisCoordenadas>();
            }
        }

        /// <summary>
        /// Counterpart of SaveGisElementos; the whole GIS_Elementos.csv is loaded into memory in
        /// one call.
        /// </summary>
        public List<GisElementos> DameGisElementos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvGisElementos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<GisElementos>().ToList();
                    }
                    else
                    {
                        return new List<GisElementos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("GisElementos", ex.Message);
                return new List<GisElementos>();
            }
        }

        /// <summary>
        /// Counterpart of SaveGisPuntos. Both use the version-based culture, so the decimal
        /// separators in point values match on the way in and on the way out.
        /// </summary>
        public List<GisPuntos> DameGisPuntos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvGisPuntos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<GisPuntos>().ToList();
                    }
                    else
                    {
                        return new List<GisPuntos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("GisPuntos", ex.Message);
                return new List<GisPuntos>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXdAcuiferos, which writes XDAcuiferosDto rows. The XD_Acuif detail
        /// tables are separate entries, each with its own reader below.
        /// </summary>
        public List<XDAcuiferos> DameXdAcuiferos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDAcuiferos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDAcuiferos>().ToList();
                    }
                    else
                    {
                        return new List<XDAcuiferos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAcuiferos", ex.Message);
                return new List<XDAcuiferos>();
            }
        }

        /// <summary>
        /// Counterpart of SaveXdAcuifAccElem, which writes XD_AcuifAccElem rows without a Dto.
        /// </summary>
        public List<XD_AcuifAccElem> DameXdAcuifAccElem()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDAcuifAccElem);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_AcuifAccElem>().ToList();
                    }
                    else
                    {
                        return new List<XD_AcuifAccElem>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAcuifAccElem", ex.Message);
                return new List<XD_AcuifAccElem>();
            }
        }
        /// <summary>
        /// Counterpart of SaveXdAcuifAlfas. An absent entry gives an empty list with no report; a
        /// parse error gives one after ErrorCarga under XdAcuifAlfas.
        /// </summary>
        public List<XD_AcuifAlfas> DameXdAcuifAlfas()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDAcuifAlfas);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_AcuifAlfas>().ToList();
                    }
                    else
                    {
                        return new List<XD_AcuifAlfas>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAcuifAlfas", ex.Message);
                return new List<XD_AcuifAlfas>();
            }
        }
        /// <summary>
        /// Counterpart of SaveXdAcuifMatrizCoef, the only aquifer detail writer that goes through a
        /// Dto type, XD_AcuifMatrizCoefDto.
        /// </summary>
        public List<XD_AcuifMatrizCoef> DameXdAcuifMatrizCoef()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDAcuifMatrizCoef);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_AcuifMatrizCoef>().ToList();
                    }
                    else
                    {
                        return new List<XD_AcuifMatrizCoef>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAcuifMatrizCoef", ex.Message);
                return new List<XD_AcuifMatrizCoef>();
            }
        }
        /// <summary>
        /// Counterpart of SaveXdAcuifParCont, which writes XD_AcuifParCont rows directly.
        /// </summary>
        public List<XD_AcuifParCont> DameXdAcuifParCont()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDAcuifParCont);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XD_AcuifParCont>().ToList();
                    }
                    else
                    {
                        return new List<XD_AcuifParCont>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("XdAcuifParCont", ex.Message);
                return new List<XD_AcuifParCont>();
            }
        }

        /// <summary>
        /// Reads the element list in explicit RFC4180 mode, the same mode SaveElementos writes
        /// with. Quoted fields holding delimiters, quotes or line breaks therefore parse back as
        /// single fields. Failures are reported under Elementos.
        /// </summary>
        public List<XDElemento> DameElementos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvXDElementos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        {
                            // Built from the version-based culture, so the delimiter and number
                            // format still follow XdVersion; only the parsing mode is set
                            // explicitly.
                            var config = new CsvConfiguration(Cultura.CulturaInfo(XdVersion))
                            {
                                Mode=CsvMode.RFC4180

                            };

                            using (CsvReader csv = new CsvReader(reader, config, false))
                                return csv.GetRecords<XDElemento>().ToList();
                        }
                    }
                    else
                    {
                        return new List<XDElemento>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("Elementos", ex.Message);
                return new List<XDElemento>();
            }
        }

        /// <summary>
        /// Reads RK_Estadisticas.csv with the version-based culture, as it is
        /// written. A missing entry or any failure gives an empty list and raises
        /// nothing.
        /// </summary>
        public List<RK_Estadisticas> DameRKEstadisticas()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry = archive.GetEntry(csvRKEstadisticas);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<RK_Estadisticas>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<RK_Estadisticas>();
        }
        /// <summary>
        /// Same handling as DameRKEstadisticas, applied to RK_Elementos.csv: version-based culture, an
        /// empty list on absence or error, and no ErrorCarga.
        /// </summary>
        public List<RK_Elementos> DameRKElementos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry = archive.GetEntry(csvRKElementos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<RK_Elementos>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<RK_Elementos>();
        }

        /// <summary>
        /// Reads the saved per-element chart selection; an absent entry and an unreadable one both
        /// give an empty list.
        /// </summary>
        public List<MiraRa.CSV.resultados.RS_SeleccionGraficosElemento> DameRSSelecGrafElementos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry = archive.GetEntry(csvRSGraficosElementos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.resultados.RS_SeleccionGraficosElemento>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<MiraRa.CSV.resultados.RS_SeleccionGraficosElemento>();
        }
        /// <summary>
        /// Reads the chart-type selection from Rs_SelecGrafTipo.csv. ZipArchive.GetEntry compares
        /// names ordinally, so the capitalisation of this constant must match the stored entry
        /// exactly.
        /// </summary>
        public List<MiraRa.CSV.resultados.RS_SeleccionGraficosTipo> DameRSSelecGrafTipo()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry = archive.GetEntry(csvRSGraficosTipos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.resultados.RS_SeleccionGraficosTipo>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<MiraRa.CSV.resultados.RS_SeleccionGraficosTipo>();
        }


        /// <summary>
        /// Reads ListaSeriesresultados.csv as a loose file from the current directory, not from the
        /// archive. It finds the project's copy only when the constructor has set the current
        /// directory to RutaBD. Any failure, including a missing file, gives an empty list.
        /// </summary>
        public List<MiraRa.CSV.resultados.ListaSeriesResultados> DameListaSeriesResultados()
        {
            try
            {
                using (StreamReader reader = new StreamReader(rsListaSeries))
                using (CsvReader csv = new CsvReader(reader, Cultura.culturaInfo, false))
                    return csv.GetRecords<MiraRa.CSV.resultados.ListaSeriesResultados>().ToList();
            }
            catch (Exception ex)
            {
                return new List<MiraRa.CSV.resultados.ListaSeriesResultados>();
            }
        }

        /// <summary>
        /// Reads the pollutant table; the absent and the failing cases both return an empty list
        /// with no ErrorCarga.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Contaminantes> DameQContaminantes()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQContaminantes);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Contaminantes>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.aqtcal.Q_Contaminantes>();
                    }
                }
            }
            catch (Exception ex)
            {
                return new List<MiraRa.CSV.aqtcal.Q_Contaminantes>();
            }
        }

        /// <summary>
        /// Like DameXdEscenario, it turns off header validation and missing-field checks.
        /// Coefficient rows therefore load even when the file lacks some Q_Coeficientes columns,
        /// and those properties keep their default values.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Coeficientes> DameQCoeficientes()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    var config = new CsvConfiguration(Cultura.CulturaInfo(XdVersion))
                    {
                        HeaderValidated = null,
                        MissingFieldFound = null
                    };
                    ZipArchiveEntry? entry = archive.GetEntry(csvQCoeficientes);
                    if (entry != null)
                    {
                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, config, false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Coeficientes>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.aqtcal.Q_Coeficientes>();
                    }
                }
            }
            catch (Exception ex)
            {
                return new List<MiraRa.CSV.aqtcal.Q_Coeficientes>();
            }
        }
        /// <summary>
        /// Reads Q_Apo.csv with the version-based culture; absent and unreadable entries both
        /// give an empty list without ErrorCarga.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Apo> DameQFuenteApoCal()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry = archive.GetEntry(csvQFuenteApoCal);
                    if (entry != null)
                    {
                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Apo>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<MiraRa.CSV.aqtcal.Q_Apo>();
        }

        /// <summary>
        /// Parses the quality time series into the same XDSeriesTiempo type as the quantity series.
        /// On failure, ErrorCarga gets the entry file name as its label.
        /// </summary>
        public List<XDSeriesTiempo> DameQSeriesTiempo()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry? entry = archive.GetEntry(csvQSeriesTiempo);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesTiempo>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesTiempo>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQSeriesTiempo, ex.Message);
                return new List<XDSeriesTiempo>();
            }
        }

        /// <summary>
        /// Quality counterpart of DameXdSeriesMedio, sharing XDSeriesMedio and the version-based
        /// culture.
        /// </summary>
        public List<XDSeriesMedio> DameQSeriesMedio()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQSeriesMedio);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesMedio>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesMedio>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQSeriesMedio, ex.Message);
                return new List<XDSeriesMedio>();
            }
        }

        /// <summary>
        /// Quality counterpart of DameXdSeriesCttes; like it, a failure returns an empty list
        /// without ErrorCarga.
        /// </summary>
        public List<XDSeriesCtte> DameQSeriesCttes()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQSeriesCttes);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesCtte>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesCtte>();
                    }
                }
            }
            catch (Exception ex)
            {
                return new List<XDSeriesCtte>();
            }
        }

        /// <summary>
        /// Reads Q_xdCurvasMensual.csv into XDSeriesMensualMedio rows, so this entry must carry
        /// that type's column headers. Errors are reported under the entry's file name.
        /// </summary>
        public List<XDSeriesMensualMedio> DameQSeriesMensualMedio()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQCurvasMensual);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<XDSeriesMensualMedio>().ToList();
                    }
                    else
                    {
                        return new List<XDSeriesMensualMedio>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQCurvasMensual, ex.Message);
                return new List<XDSeriesMensualMedio>();
            }
        }

        /// <summary>
        /// Parses the quality distribution entry into a type from the GenerarSeries namespace;
        /// errors are reported under the entry's file name.
        /// </summary>
        public List<MiraRa.CSV.GenerarSeries.Q_XdSeriesDistribucion> DameQSeriesDistribucion()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQSeriesDistribucion);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.GenerarSeries.Q_XdSeriesDistribucion>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.GenerarSeries.Q_XdSeriesDistribucion>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQSeriesDistribucion, ex.Message);
                return new List<MiraRa.CSV.GenerarSeries.Q_XdSeriesDistribucion>();
            }
        }

        /// <summary>
        /// Reads Q_Arb.csv. A missing entry yields an empty list with no report; a failure yields
        /// one after ErrorCarga with the file name.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Arb> DameQArb()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQArb);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Arb>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.aqtcal.Q_Arb>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQArb, ex.Message);
                return new List<MiraRa.CSV.aqtcal.Q_Arb>();
            }
        }

        public List<MiraRa.CSV.aqtcal.Q_OD> DameQOD()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQOD);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_OD>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.aqtcal.Q_OD>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQOD, ex.Message);
                return new List<MiraRa.CSV.aqtcal.Q_OD>();
            }
        }
        /// <summary>
        /// Quality reservoir data is kept apart from XDEmbalses.csv, in Q_Emb.csv, and parsed into
        /// aqtcal.Q_Emb.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Emb> DameQEmbalses()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQEmbalses);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Emb>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.aqtcal.Q_Emb>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQEmbalses, ex.Message);
                return new List<MiraRa.CSV.aqtcal.Q_Emb>();
            }
        }
        /// <summary>
        /// Quality conduit data is kept apart from XDConducciones.csv, in Q_Conducc.csv, and parsed
        /// into aqtcal.Q_Conducc.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Conducc> DameQConducciones()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQConducciones);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Conducc>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.aqtcal.Q_Conducc>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvQConducciones, ex.Message);
                return new List<MiraRa.CSV.aqtcal.Q_Conducc>();
            }
        }
        /// <summary>
        /// Reads Q_Depu.csv with the version-based culture; absence and failure both give an empty list
        /// with no ErrorCarga.
        /// </summary>
        public List<MiraRa.CSV.aqtcal.Q_Depu> DameQDepuracion()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQDepuracion);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Depu>().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<MiraRa.CSV.aqtcal.Q_Depu>();
        }
        /// <summary>
        /// Returns the first quality scenario row. A missing entry or a failure gives a new default
        /// Q_Escenario, but an entry with only a header gives null from FirstOrDefault, so callers
        /// can still receive null.
        /// </summary>
        public MiraRa.CSV.aqtcal.Q_Escenario DameQEscenario()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvQEscenario);
                    if (entry != null)
                    {

                        using (var reader = new StreamReader(entry.Open()))
                        using (var csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.aqtcal.Q_Escenario>().FirstOrDefault();
                    }
                    else
                    {
                        return new MiraRa.CSV.aqtcal.Q_Escenario();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke("Q_Escenario", ex.Message);
                return new MiraRa.CSV.aqtcal.Q_Escenario();
            }
        }

        /// <summary>
        /// Reads the series-generation models from S_ModeloGeneracionSeries.csv; failures are
        /// reported under that file name.
        /// </summary>
        public List<MiraRa.CSV.GenerarSeries.S_ModeloGeneracionSeries> DameSModelosGeneracion()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSModelosGeneracionSeries);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.GenerarSeries.S_ModeloGeneracionSeries>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.GenerarSeries.S_ModeloGeneracionSeries>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSModelosGeneracionSeries, ex.Message);
                return new List<MiraRa.CSV.GenerarSeries.S_ModeloGeneracionSeries>();
            }
        }

        /// <summary>
        /// Historical data is split across three entries: S_DatosHistoricos, S_DatosHistoricosId
        /// and S_DatosHistoricosElementos. Each has its own reader, so loading all three opens the
        /// archive three times.
        /// </summary>
        public List<MiraRa.CSV.GenerarSeries.S_DatosHistoricos> DameSDatosHistoricos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSDatosHistoricos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.GenerarSeries.S_DatosHistoricos>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSDatosHistoricos, ex.Message);
                return new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricos>();
            }
        }

        public List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosId> DameSDatosHistoricosId()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSDatosHistoricosId);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.GenerarSeries.S_DatosHistoricosId>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosId>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSDatosHistoricosId, ex.Message);
                return new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosId>();
            }
        }

        public List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosElementos> DameSDatosHistoricosElems()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSDatosHistoricosElems);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.GenerarSeries.S_DatosHistoricosElementos>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosElementos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSDatosHistoricosElems, ex.Message);
                return new List<MiraRa.CSV.GenerarSeries.S_DatosHistoricosElementos>();
            }
        }

        /// <summary>
        /// The monitoring readers each take one SG entry with the version-based culture and use the
        /// entry name as their error label.
        /// </summary>
        public List<MiraRa.CSV.seguimiento.SG_Elementos> DameSGElementos()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSGElementos);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.seguimiento.SG_Elementos>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.seguimiento.SG_Elementos>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSGElementos, ex.Message);
                return new List<MiraRa.CSV.seguimiento.SG_Elementos>();
            }
        }
        public List<MiraRa.CSV.seguimiento.SG_SeriesAforo> DameSGSeries()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSGSeries);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.seguimiento.SG_SeriesAforo>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.seguimiento.SG_SeriesAforo>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSGSeries, ex.Message);
                return new List<MiraRa.CSV.seguimiento.SG_SeriesAforo>();
            }
        }
        public List<MiraRa.CSV.seguimiento.SG_Cambios> DameSGCambios()
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(csvSGCambios);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<MiraRa.CSV.seguimiento.SG_Cambios>().ToList();
                    }
                    else
                    {
                        return new List<MiraRa.CSV.seguimiento.SG_Cambios>();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorCarga?.Invoke(csvSGCambios, ex.Message);
                return new List<MiraRa.CSV.seguimiento.SG_Cambios>();
            }
        }

        /// <summary>
        /// Writes the single version row with the invariant culture, mirroring DameXdVersion. It
        /// then adopts the new version for this instance, so later reads and writes here use the
        /// culture derived from it. All errors are discarded.
        /// </summary>
        public void SaveXdVersion(XDVersion xdVersion)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                // OpenOrCreate together with Update mode creates an empty archive when none
                // exists, so the first save of a new project also creates the .mirara file.
                // Changes are committed when the ZipArchive is disposed at the end of the using.
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    // The old entry is deleted first because ZipArchive accepts several entries
                    // with the same name. Without the delete, each save would add another copy,
                    // and GetEntry could go on returning a stale one.
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDVersion);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDVersion);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, CultureInfo.InvariantCulture, false))
                    {
                        csv0.WriteRecords(new List<XDVersion>() { xdVersion });
                        // Assigned after WriteRecords, so a write that throws leaves this instance
                        // using its previous version.
                        XdVersion = xdVersion;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Replaces XDEscenario.csv with a single row mapped to XDEscenarioDto; any error,
        /// including a mapping error, is discarded.
        /// </summary>
        public void SaveXdEscenario(XDEscenario xDEscenario)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDEscenario);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDEscenario);

                    // The Dto decides which columns are written. DameXdEscenario's relaxed header
                    // checks let it read this layout back even when XDEscenario has properties the
                    // Dto lacks.
                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(new List<XDEscenarioDto>() { (XDEscenarioDto)mapper.Map(xDEscenario, typeof(XDEscenario), typeof(XDEscenarioDto)) });

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Always writes to XDSeriesTiempo.csv, whatever entry the list was read from. It returns
        /// the same list instance it was given whether or not the save succeeded, so the return
        /// value says nothing about success.
        /// </summary>
        public List<XDSeriesTiempo> SaveXdSeriesTiempos(List<XDSeriesTiempo> serie)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry1 = archive.GetEntry(csvXDSeriesTiempo);
                    if (entry1 != null)
                        entry1.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDSeriesTiempo);

                    // The list is mapped to XDSeriesTiempoDto before writing; DameXdSeriesTiempo
                    // later binds the columns back onto XDSeriesTiempo by header name.
                    using (StreamWriter writer = new StreamWriter(entry.Open()))
                    using (CsvWriter csv = new CsvWriter(writer, Cultura.CulturaInfo(XdVersion), false))
                        csv.WriteRecords((List<XDSeriesTiempoDto>)mapper.Map(serie, typeof(List<XDSeriesTiempo>), typeof(List<XDSeriesTiempoDto>)));

                }
            }
            catch (Exception ex)
            {
            }
            return serie;
        }

        /// <summary>
        /// Replaces XDAportacion.csv with the items mapped to XDAportacionDto. An empty list still
        /// replaces the entry, and so clears the old rows.
        /// </summary>
        public void SaveXdAportaciones(List < XDAportacion > items)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDAportaciones);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDAportaciones);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((List<XDAportacionDto>)mapper.Map(items, typeof(List<XDAportacion>), typeof(List< XDAportacionDto>)));

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Maps the whole demand list to XDDemandaDto in one Map call, before the first row is
        /// written.
        /// </summary>
        public void SaveXdDemandas(List<XDDemanda> items)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDDemandas);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDDemandas);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((List<XDDemandaDto>)mapper.Map(items, typeof(List<XDDemanda>), typeof(List<XDDemandaDto>)));

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes XD_DemandaToma rows as they are, without the XD_DemandaTomaDto map registered in
        /// the constructor.
        /// </summary>
        public void SaveXdTomas(List<XD_DemandaToma> items)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDTomas);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDTomas);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(items);

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Generic writer for any entry name, using the version-based culture. items must be an
        /// IEnumerable of records, and CsvHelper picks the columns from the runtime type of the
        /// records. Callers supply the entry name, typically one of the constants above, and an
        /// existing entry of that name is replaced.
        /// </summary>
        public void SaveXd(object items, string entryName)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(entryName);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(entryName);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((System.Collections.IEnumerable)items);

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Static, so it needs no instance and never touches the archive. It writes a CSV file at
        /// the path entryName, where a relative name resolves against the current directory, using
        /// the fixed Cultura.culturaInfo. An existing file at that path is overwritten.
        /// </summary>
        public static void SaveXdExterno(object items, string entryName)
        {
            try
            {
                using (StreamWriter writer0 = new StreamWriter(entryName))
                using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.culturaInfo, false))
                    csv0.WriteRecords((System.Collections.IEnumerable)items);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes XD_CoducDemNiveles rows directly, matching the type DameXdCoducDemNiveles reads.
        /// </summary>
        public void SaveXdCoducDemNiveles(List<XD_CoducDemNiveles> items)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDCoducDemNiveles);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDCoducDemNiveles);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(items);

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Maps the conduits to XDConduccionDto before writing, so the Dto's public properties
        /// define the stored columns.
        /// </summary>
        public void SaveXdConducciones(List<XDConduccion> xdConducciones)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDConducciones);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDConducciones);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((List<XDConduccionDto>)mapper.Map(xdConducciones, typeof(List<XDConduccion>), typeof(List<XDConduccionDto>)));

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Maps the reservoirs to XDEmbalsesDto into a local list first and then writes that list;
        /// the original items are not modified.
        /// </summary>
        public void SaveXdEmbalses(List<XDEmbalses> items)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDEmbalses);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDEmbalses);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                    {
                        var itemsO = (List<XDEmbalsesDto>)mapper.Map(items, typeof(List<XDEmbalses>), typeof(List<XDEmbalsesDto>));
                        csv0.WriteRecords(itemsO);
                    }

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XD_EmbGeom rows directly. The geometry entry is independent of XDEmbalses.csv, so
        /// saving one does not rewrite the other's rows.
        /// </summary>
        public void SaveXd_EmbGeometrias(List<XD_EmbGeom> items)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDEmbGeom);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDEmbGeom);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(items);

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XDIndicAlarmaDto rows. The per-element, state, threshold and restriction alarm
        /// entries are separate, and this method leaves them untouched.
        /// </summary>
        public void SaveXdIndicadoresAlarma(List<XDIndicAlarma> xdIndicadores)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDIndicAlarma);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDIndicAlarma);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((List<XDIndicAlarmaDto>)mapper.Map(xdIndicadores, typeof(List<XDIndicAlarma>), typeof(List<XDIndicAlarmaDto>)));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes constant-series rows directly with the version-based culture. Each save opens and
        /// commits the archive on its own, so a failure here does not undo tables saved before it.
        /// </summary>
        public void SaveXDSeriesCttes(List<XDSeriesCtte> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDSeriesCttes);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDSeriesCttes);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XDSeriesMensualMedio rows without a Dto, the same type DameXdSeriesMensualMedio
        /// reads.
        /// </summary>
        public void SaveXDSeriesMensualMedio(List<XDSeriesMensualMedio> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDSeriesMensualMedio);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDSeriesMensualMedio);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XDSeriesMedio rows without a Dto, the same type DameXdSeriesMedio reads.
        /// </summary>
        public void SaveXDSeriesMedio(List<XDSeriesMedio> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDSeriesMedio);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDSeriesMedio);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes GIS coordinate rows directly; only GisCoordenadas.csv is replaced.
        /// </summary>
        public void SaveGisCoordenadas(List<GisCoordenadas> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvGisCoordenadas);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvGisCoordenadas);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps the aquifers to XDAcuiferosDto before writing; the XD_Acuif detail entries are
        /// saved by their own methods.
        /// </summary>
        public void SaveXdAcuiferos(List<XDAcuiferos> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDAcuiferos);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDAcuiferos);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((List<XDAcuiferosDto>)mapper.Map(lista, typeof(List<XDAcuiferos>), typeof(List<XDAcuiferosDto>)));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XD_AcuifAccElem rows directly, replacing only that entry.
        /// </summary>
        public void SaveXdAcuifAccElem(List<XD_AcuifAccElem> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDAcuifAccElem);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDAcuifAccElem);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XD_AcuifAlfas rows directly, replacing only that entry.
        /// </summary>
        public void SaveXdAcuifAlfas(List<XD_AcuifAlfas> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDAcuifAlfas);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDAcuifAlfas);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The only aquifer detail table written through a Dto; the map for XD_AcuifMatrizCoef is
        /// registered in the constructor.
        /// </summary>
        public void SaveXdAcuifMatrizCoef(List<XD_AcuifMatrizCoef> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDAcuifMatrizCoef);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDAcuifMatrizCoef);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords((List<XD_AcuifMatrizCoefDto>)mapper.Map(lista, typeof(List<XD_AcuifMatrizCoef>), typeof(List<XD_AcuifMatrizCoefDto>)));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes XD_AcuifParCont rows directly, replacing only that entry.
        /// </summary>
        public void SaveXdAcuifParCont(List<XD_AcuifParCont> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDAcuifParCont);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDAcuifParCont);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes GIS element rows directly, in the same culture DameGisElementos reads with.
        /// </summary>
        public void SaveGisElementos(List<GisElementos> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvGisElementos);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvGisElementos);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes GIS point rows directly, in the same culture DameGisPuntos reads with.
        /// </summary>
        public void SaveGisPuntos(List<GisPuntos> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvGisPuntos);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvGisPuntos);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    using (CsvWriter csv0 = new CsvWriter(writer0, Cultura.CulturaInfo(XdVersion), false))
                        csv0.WriteRecords(lista);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes the elements through XDElementoDto in RFC4180 mode. Fields containing delimiters,
        /// quotes or line breaks are quoted and escaped the way DameElementos expects to read them.
        /// </summary>
        public void SaveElementos(List<XDElemento> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var fs = new FileStream(xddatosArchive, FileMode.OpenOrCreate))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry entry0 = archive.GetEntry(csvXDElementos);
                    if (entry0 != null)
                        entry0.Delete();

                    ZipArchiveEntry entry = archive.CreateEntry(csvXDElementos);

                    using (StreamWriter writer0 = new StreamWriter(entry.Open()))
                    {

                        var config = new CsvConfiguration(Cultura.CulturaInfo(XdVersion))
                        {
                            Mode = CsvMode.RFC4180

                        };

                        using (CsvWriter csv0 = new CsvWriter(writer0, config, false))
                            csv0.WriteRecords((List<XDElementoDto>)mapper.Map(lista, typeof(List<XDElemento>), typeof(List<XDElementoDto>)));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Replaces every .aqv entry in the archive, at any folder depth, with one root entry per
        /// item named from its CodElemento; for example, CodElemento 17 gives 17.aqv, holding
        /// Archivo as plain text. Two items with the same code produce two entries of the same
        /// name, and DameXdAquival then returns both.
        /// </summary>
        public void SaveXdAquival(List<XDAquival> lista)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                // ZipFile.Open in Update mode also creates the archive when it does not exist yet.
                using (var archive = ZipFile.Open(xddatosArchive, ZipArchiveMode.Update))
                {
                    // The matching entries are copied into a list first, because deleting an entry
                    // while iterating archive.Entries directly would change the collection being
                    // iterated.
                    var entries = archive.Entries.Where(o => o.FullName.EndsWith(".aqv")).ToList();
                    try
                    {
                        foreach (var entry0 in entries)
                        {
                            // A delete that throws is skipped, so the remaining .aqv entries are
                            // still removed and the new ones are still written.
                            try
                            {
                                entry0.Delete();

                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    foreach (var item in lista)
                    {
                        ZipArchiveEntry entry = archive.CreateEntry($"{item.CodElemento}.aqv");
                        using (var writer0 = new StreamWriter(entry.Open()))
                        {
                            writer0.Write(item.Archivo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Replaces the root config.aqt entry with the given text. An empty string still writes an
        /// empty entry, which DameConfigAQT then returns as an empty string. Errors are discarded.
        /// </summary>
        public void SaveConfigAQT(string sConfigAqt)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (var archive = ZipFile.Open(xddatosArchive, ZipArchiveMode.Update))
                {
                    var entries = archive.Entries.Where(o => o.FullName == ArchivoCONFIG).ToList();
                    if (entries.Count > 0)
                    {
                        try
                        {
                            entries[0].Delete();

                        }
                        catch (Exception)
                        {
                        }
                    }
                    ZipArchiveEntry entry = archive.CreateEntry(ArchivoCONFIG);
                    using (var writer0 = new StreamWriter(entry.Open()))
                    {
                        writer0.Write(sConfigAqt);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Copies the archived configuration out to config.aqt in the current directory, which the
        /// constructor may have set to the project folder. Only text longer than 10 characters is
        /// written; 10 characters or fewer return false and leave any existing file alone. Write
        /// errors are not caught here and reach the caller.
        /// </summary>
        public bool ExtraeConfigAQT()
        {
            string sConfig = DameConfigAQT();
            if (sConfig.Length > 10)
            {
                using (var writer0 = new StreamWriter(ArchivoCONFIG))
                    writer0.Write(sConfig);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// With the default -1, or any negative code, it only checks whether any saved simulation
        /// exists. With a code, it opens each simulation's aqtBDCaudal.csv in turn and stops at the
        /// first that holds a row for that element. For example, with two saved runs where only the
        /// second has element 5, the first check returns false and the second returns true.
        /// </summary>
        public bool DimeSiTengoResultadosAlmacenados(int codElemento = -1)
        {
            if (this.ListaSimulacionesPrevias.Count > 0)
            {
                if (codElemento < 0) return true;
                foreach (var item in ListaSimulacionesPrevias)
                {
                    if (DimeSiTengoResultadosElemento(item.ArchivoCopiaBD, codElemento))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Backing store for the lazily loaded list; null means it has not been loaded yet.
        /// </summary>
        private List<Rs_SimulacionesPreviasGuardadas>? _listaSimulacionesPrevias { get; set; }

        /// <summary>
        /// Loads the saved-simulation list on first use and keeps it for the lifetime of the
        /// instance. Simulations saved after that first access are not seen by this instance.
        /// </summary>
        private List<Rs_SimulacionesPreviasGuardadas> ListaSimulacionesPrevias
        {
            get
            {
                if (_listaSimulacionesPrevias == null)
                    _listaSimulacionesPrevias = ArchivosCSVExtenos.DameListaSimulacionesPreviasGuardadasZip(this.FileNameDB);
                return _listaSimulacionesPrevias;
            }
        }
        /// <summary>
        /// Looks for any result row of the element in ruta/aqtBDCaudal.csv inside the archive; for
        /// example, ruta run1 gives run1/aqtBDCaudal.csv. Any stops reading at the first match, so
        /// a large file is read only as far as needed. A missing entry or any error gives false.
        /// </summary>
        private bool DimeSiTengoResultadosElemento(string ruta, int codElemento)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    // Zip entry names use forward slashes, which is why the path is joined with /
                    // rather than with Path.Combine.
                    ZipArchiveEntry entry = archive.GetEntry($"{ruta}/{rsBDCaudal}");
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<TablaResultados>().Any(o => o.CodElemento == codElemento);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// dame todos los tipos de resultados con los que cuento de un elemento: aqtBDCaudal
        /// </summary>
        public List<eTipoResultado> DameListaTiposResultadosZip(int codElemento)
        {
            // Collects the result types found for the element in every saved simulation and
            // removes duplicates. For example, run A with types T1 and T2 and run B with T2 and T3
            // give T1, T2 and T3. A simulation whose file is missing or unreadable adds nothing.
            List<eTipoResultado> lista = new List<eTipoResultado>();
            foreach (var sims in ListaSimulacionesPrevias)
            {
                // Passes the entry path of that run's aqtBDCaudal.csv to the private overload.
                var tresultados = DameListaTiposResultadosZip(sims.ArchivoCopiaBD + "/" + rsBDCaudal, codElemento);
                foreach (var item in tresultados)
                {
                    lista.Add(item);
                }
            }
            return lista.Distinct().ToList();
        }
        /// <summary>
        /// dame  los tipos de resultados de un elemento en un archivo: aqtBDCaudal
        /// </summary>
        private List<eTipoResultado> DameListaTiposResultadosZip(string rutaarchivo, int codElemento)
        {
            // Filters the rows to the element and keeps each CodTipoResultado once. The archive is
            // opened separately for every simulation checked, and any failure gives an empty list.
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(rutaarchivo);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<TablaResultados>().Where(o => o.CodElemento == codElemento).Select(o => o.CodTipoResultado).Distinct().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new List<eTipoResultado>();
        }

        /// <summary>
        /// Gathers chart lines of one result type for one element from all saved simulations,
        /// naming each line after its simulation's Descripcion so runs can be told apart. Results
        /// are read only when Listas.XdEscenario.CodTiempo is 0; for any other value the list stays
        /// empty. Read errors from a result file are rethrown below and reach the caller.
        /// </summary>
        public List<RsGraficoLineas> DameTodosResultadosDeTipo(int codElemento, eTipoResultado tipo)
        {
            List<RsGraficoLineas> lista = new List<RsGraficoLineas>();
            foreach (var sims in ListaSimulacionesPrevias)
            {
                if (Listas.XdEscenario.CodTiempo == 0)
                {
                    List<TablaResultadosPaso> listaResultadosPaso = DameResultadosPasoDeTipo(sims.ArchivoCopiaBD + "/" + rsBDCaudal, codElemento, tipo);
                    // RsGraficoLineasList.Set builds the line objects from the step rows and the
                    // type; the loop below then overwrites each Nombre with the simulation's
                    // description.
                    var lista0 = MiraRa.CSV.resultados.RsGraficoLineasList.Set(listaResultadosPaso, tipo);
                    foreach (var item in lista0)
                    {
                        item.Nombre = sims.Descripcion;
                        lista.Add(item);
                    }
                }
            }
            return lista;
        }
        /// <summary>
        /// Returns the rows for one element and one result type from the given entry path; a
        /// missing entry gives an empty list.
        /// </summary>
        private List<TablaResultadosPaso> DameResultadosPasoDeTipo(string rutaarchivo, int codElemento, eTipoResultado tipo)
        {
            try
            {
                string xddatosArchive = Path.ChangeExtension(this.FileNameDB, csvMiraRa);
                using (ZipArchive archive = ZipFile.OpenRead(xddatosArchive))
                {
                    ZipArchiveEntry entry = archive.GetEntry(rutaarchivo);
                    if (entry != null)
                    {

                        using (StreamReader reader = new StreamReader(entry.Open()))
                        using (CsvReader csv = new CsvReader(reader, Cultura.CulturaInfo(XdVersion), false))
                            return csv.GetRecords<TablaResultadosPaso>().Where(o => o.CodElemento == codElemento && o.CodTipoResultado == tipo).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the original stack trace. Unlike the other readers, an unreadable
                // result file therefore surfaces to DameTodosResultadosDeTipo and its caller
                // instead of turning into an empty list.
                throw;
            }
            return new List<TablaResultadosPaso>();
        }
    }
}
