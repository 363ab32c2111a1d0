/*
 * Wraps one scenario: the path constructor opens its database through Bda and builds an AutoMapper
 * mapper from entity types to their Dto types. Most data lists are pass-through properties over a
 * shared Listas object. GisElementos holds one position per element. GisPuntos holds the ordered
 * intermediate vertices of line elements, and GisCoordenadas supplies offset and scale values.
 * GetGeoFeatures2 and GetGeoFeaturesByCodTipoElem turn elements into GeoJSON features, which are
 * cached in features and serialized by GetGeoJson. GuardaElemento writes edited map geometry back
 * into the same GIS lists, so those lists and Listas must be filled before features are built or
 * saved.
 */
using System;
using AutoMapper;
using MiraRa.Compartido.Database;
using MiraRa.CSV;
using MiraRa.CSV.seguimiento;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Texto = Textos.TX;

namespace MiraRa.Compartido.Proyecto
{


    public class Escenario
    {
        /// <summary>
        /// Set only by the path constructor through bda.Open, so it stays null for instances made
        /// with the parameterless constructor.
        /// </summary>
        public OleDbConnection connection { get; internal set; }
        public Bda bda { get; set; } = new Bda();

        public string FileNameDB { get; }

        public int PraCodEscenario { get; }
        /// <summary>
        /// Defaults to 1, and this default is the code the path constructor passes to bda.Open.
        /// </summary>
        public int CodEscenario { get; set; } = 1;



        public Escenario(string fileNameDB)
        {
            FileNameDB = fileNameDB;
            praBaseDatos = fileNameDB;
            CodEscenario = CodEscenario;

            // CodEscenario still holds its default of 1 here, so the connection is opened for that
            // scenario code.
            connection = bda.Open(fileNameDB, CodEscenario);

            // Each map pairs an entity with its Dto type without member rules, so AutoMapper
            // matches members by name.
            var config = new MapperConfiguration(cfg =>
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
                cfg.CreateMap<SG_SeriesAforo, SG_SeriesAforoDto>();
                cfg.CreateMap<SG_Cambios, SG_CambiosDto>();
            });

            // The mapper exists only on instances built through this constructor.
            mapper = config.CreateMapper();
        }
        /// <summary>
        /// Opens no connection and builds no mapper, so connection and mapper stay null; only the
        /// Bda initializer runs.
        /// </summary>
        public Escenario()
        {

        }

        /// <summary>
        /// Cambia el CodEscenario del atributo CodEscenario.
        /// </summary>
        public void SetEscenario(int CodEscenario)
        {
            // Changes only the stored code; the connection opened in the constructor is not
            // reopened for the new scenario.
            this.CodEscenario = CodEscenario;
        }

        /// <summary>
        /// Rebuilds the cache from GetGeoFeatures2 and returns false only when that build failed
        /// with null. An empty list still counts as success, and after a failure the cache is an
        /// empty list rather than null.
        /// </summary>
        public bool CargaFeatures()
        {
            features = GetGeoFeatures2();
            if (features == null)
            {
                features = new List<Feature>();
                return false;
            }
            return true;
        }

        /// <returns>false si está vacía o no tiene elemento</returns>
        public bool CargaFeaturesByCodTipoElem(eTipoElemento eTipo)
        {
            // Unlike CargaFeatures, an empty result also returns false. The cache is replaced
            // either way, so a later GetGeoJson call returns this filtered set.
            features = GetGeoFeaturesByCodTipoElem(eTipo);
            if (features == null || features.Count() == 0)
            {
                features = new List<Feature>();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads lazily: the cache is only built when it is null. An already filled or filtered
        /// cache is serialized as is without reloading.
        /// </summary>
        public string GetGeoJson()
        {
            if (features == null)
            {
                if (CargaFeatures())
                {
                    // Serializing the list gives a JSON array of GeoJSON features, not a
                    // FeatureCollection object.
                    return JsonConvert.SerializeObject(features);
                }
                // An empty string signals that building the features failed.
                return "";
            }
            return JsonConvert.SerializeObject(features);
        }

        /// <summary>
        /// Always rebuilds the cache for the given type, and returns an empty string both on
        /// failure and when no element has that type.
        /// </summary>
        public string GetGeoJsonByCodTipoElem(eTipoElemento eTipo)
        {
            if (CargaFeaturesByCodTipoElem(eTipo))
            {
                return JsonConvert.SerializeObject(features);
            }
            return "";
        }

        /// <summary>
        /// Built by the path constructor from the entity-to-Dto maps; null otherwise.
        /// </summary>
        public IMapper mapper;

        /// <summary>
        /// Builds one feature per exported element whose type yields geometry, using GisElementos
        /// for positions and GisPuntos for vertices. Any exception, including a null GIS list,
        /// makes the whole result null instead of a partial list.
        /// </summary>
        public List<Feature> GetGeoFeatures2()
        {
            List<Feature> features = new List<Feature>();

            try
            {
                if (GisCoordenadas.Any())
                {
                    // Only the first GisCoordenadas row is read; its SumaX, SumaY, multX and multY
                    // values are stored as JSON.
                    var p1 = new st_infoGis { despX = GisCoordenadas.First().SumaX, despY = GisCoordenadas.First().SumaY, porX = GisCoordenadas.First().multX, porY = GisCoordenadas.First().multY };
                    // LatLng.infoGis is static, so this value is shared by every scenario instance
                    // and overwritten by each build.
                    LatLng.infoGis = JsonConvert.SerializeObject(p1);

                }
                var elementosQueExportan = ListaElementos;
                // A null or empty FiltroTipos exports every element. For example, FiltroTipos {10,
                // 12} keeps only elements whose CodTipoElem casts to 10 or 12.
                if (FiltroTipos != null && FiltroTipos.Count() > 0)
                {
                    elementosQueExportan = ListaElementos.Where(o => FiltroTipos.Contains((int)o.CodTipoElem)).ToList();
                }
                foreach (var elem in elementosQueExportan)
                {
                    // Looked up once per element and handed to SetFeatureProperties2.
                    var a = GisElementos.FirstOrDefault(o => o.CodElemento == elem.CodElemento);
                    IGeometryObject geometry = null, geometry1 = null, geometry2 = null;
                    try
                    {
                        // Each element type is drawn as a point, a line, or a point-plus-line
                        // collection. Types whose case sets no geometry leave it null and are
                        // skipped by the check below.
                        switch (elem.CodTipoElem)
                        {
                            case eTipoElemento.Tramo:
                            case eTipoElemento.TramoRecarga:
                            case eTipoElemento.TramoBombeo:
                            case eTipoElemento.TramoBombeoDem:
                            case eTipoElemento.DiversionCentral:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Nudo:
                                geometry = DamePoint(elem); break;
                            case eTipoElemento.NudoFinal:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.NudoFinalICV: break;
                            case eTipoElemento.Embalse:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.Aportacion:
                            case eTipoElemento.AportSubterraneaEnDem:
                                // The point is the element's own position and the line runs
                                // between its origin and destination nodes; both are sent as one
                                // GeometryCollection.
                                geometry1 = DamePoint(elem);
                                geometry2 = DameLineString(elem);
                                geometry = new GeometryCollection(
                                new IGeometryObject[]
                                {
                                    geometry1, geometry2
                                });

                                break;
                            case eTipoElemento.AportSubterraneaEnTramo: break;
                            case eTipoElemento.AportInterriego: break;
                            case eTipoElemento.ConsumosRed:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.Demanda:
                            case eTipoElemento.DemandaUrbana:
                            case eTipoElemento.DemandaAgraria:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.Derivacion:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.TomaEmbalse:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Conduccion:
                            case eTipoElemento.Trasvase:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Recarga:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Retardo:
                                // The point comes from DamePointEnLinea, so it sits on the last
                                // stored vertex or at the midpoint between the nodes.
                                geometry1 = DameLineString(elem);
                                geometry2 = DamePointEnLinea(elem);
                                geometry = new GeometryCollection(
                                new IGeometryObject[]
                                {
                                    geometry1, geometry2
                                });

                                break;
                            case eTipoElemento.Retorno:
                                geometry1 = DamePoint(elem);
                                geometry2 = DameLineString(elem);
                                geometry = new GeometryCollection(
                                new IGeometryObject[]
                                {
                                    geometry1, geometry2
                                });
                                break;
                            case eTipoElemento.IndicadorAlarma:
                                break;
                            case eTipoElemento.Acuifero1:
                            case eTipoElemento.Acuifero2:
                            case eTipoElemento.Acuifero3:
                            case eTipoElemento.Acuifero4:
                            case eTipoElemento.Acuifero5:
                            case eTipoElemento.Acuifero6:
                            case eTipoElemento.Acuifero7:
                            case eTipoElemento.Acuifero8:
                                geometry = DamePoint(elem);
                                break;
                            default: break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The rethrow names the failing element, but the outer catch below turns
                        // it into a plain null result, so the message does not reach the caller.
                        throw new Exception($"Problema con geometría en elemento {elem.CodElemento}");
                    }
                    if (geometry != null)
                    {

                        // The feature id is the element code as text. A null properties argument
                        // makes GeoJSON.Net create an empty dictionary, which
                        // SetFeatureProperties2 then fills.
                        var point = new Feature(geometry, default(Dictionary<string, object>), elem.CodElemento.ToString());
                        SetFeatureProperties2(elem, point, a);

                        features.Add(point);
                    }
                }
                return features;
            }

            catch (Exception ex)
            {
                // CargaFeatures turns this null into an empty cache and a false result.
                return null;
            }
        }

        /// <summary>
        /// Genero los elementos del mapa del tipo indicado
        /// </summary>
        public List<Feature> GetGeoFeaturesByCodTipoElem(eTipoElemento eTipo)
        {
            try
            {
                List<Feature> features = new List<Feature>();

                // Selects by exact type, so only one element type is ever exported per call.
                foreach (var elem in ListaElementos.Where(o => o.CodTipoElem == eTipo))
                {
                    var a = GisElementos.FirstOrDefault(o => o.CodElemento == elem.CodElemento);
                    IGeometryObject geometry = null, geometry1 = null, geometry2 = null;
                    try
                    {
                        switch (elem.CodTipoElem)
                        {
                            case eTipoElemento.Tramo:
                            case eTipoElemento.TramoRecarga:
                            case eTipoElemento.TramoBombeo:
                            case eTipoElemento.TramoBombeoDem:
                            case eTipoElemento.DiversionCentral:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Nudo:
                                geometry = DamePoint(elem); break;
                            case eTipoElemento.NudoFinal:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.NudoFinalICV: break;
                            case eTipoElemento.Embalse:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.Aportacion:
                            case eTipoElemento.AportSubterraneaEnDem:
                                geometry1 = DamePoint(elem);
                                geometry2 = DameLineString(elem);
                                geometry = new GeometryCollection(
                                new IGeometryObject[]
                                {
                                    geometry1, geometry2
                                });

                                break;
                            case eTipoElemento.AportSubterraneaEnTramo: break;
                            case eTipoElemento.AportInterriego: break;
                            case eTipoElemento.ConsumosRed:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.Demanda:
                            case eTipoElemento.DemandaUrbana:
                            case eTipoElemento.DemandaAgraria:
                                geometry = DamePoint(elem);
                                break;
                            case eTipoElemento.Derivacion:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.TomaEmbalse:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Conduccion:
                            case eTipoElemento.Trasvase:
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Recarga:
                                // Here Recarga is drawn as a line, as in GetGeoFeatures2.
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Retardo:
                                // Here Retardo is drawn as its line only, without the extra point.
                                geometry = DameLineString(elem);
                                break;
                            case eTipoElemento.Retorno:
                                geometry1 = DamePoint(elem);
                                geometry2 = DameLineString(elem);
                                geometry = new GeometryCollection(
                                new IGeometryObject[]
                                {
                                    geometry1, geometry2
                                });
                                break;
                            case eTipoElemento.IndicadorAlarma:
                                break;
                            case eTipoElemento.Acuifero1:
                            case eTipoElemento.Acuifero2:
                            case eTipoElemento.Acuifero3:
                            case eTipoElemento.Acuifero4:
                            case eTipoElemento.Acuifero5:
                            case eTipoElemento.Acuifero6:
                            case eTipoElemento.Acuifero7:
                            case eTipoElemento.Acuifero8:
                                geometry = DamePoint(elem);
                                break;
                            default: break;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Problema con geometría en elemento {elem.CodElemento}");
                    }
                    if (geometry != null)
                    {

                        var point = new Feature(geometry, default(Dictionary<string, object>), elem.CodElemento.ToString());
                        SetFeatureProperties2(elem, point, a);

                        features.Add(point);
                    }
                }
                return features;
            }

            catch (Exception ex)
            {
                // Any failure, including a rethrown geometry error, becomes null;
                // CargaFeaturesByCodTipoElem treats it like an empty result.
                return null;
            }
        }

        /// <summary>
        /// Returns null when the element has no GIS record; the feature is then skipped, or a
        /// collection gets a null member.
        /// </summary>
        private Point DamePoint(XDElemento elem)
        {
            var gisElem = GisElementos.FirstOrDefault(o => o.CodElemento == elem.CodElemento);
            if (gisElem != null)
            {
                // GeoJSON.Net's Position takes latitude first, then longitude.
                return new Point(new Position((double)gisElem.Lat, (double)gisElem.Lng));
            }
            return null;
        }

        /// <summary>
        /// Builds the line as origin node, stored vertices in Orden order, then destination node.
        /// For example, an origin, two vertices with Orden 1 and 2, and a destination give four
        /// positions. Pairs are listed as [lng, lat], the GeoJSON order that this LineString
        /// constructor reads.
        /// </summary>
        private LineString DameLineString(XDElemento elem)
        {
            List<List<double>> xys = new List<List<double>>();

            // A missing GIS record for the origin node drops that end rather than failing.
            var nudoIni = GisElementos.FirstOrDefault(o => o.CodElemento == elem.NudoOrigen);
            if (nudoIni != null)
            {
                xys.Add(new List<double> { (double)nudoIni.Lng, (double)nudoIni.Lat });
            }
            // Sorting by Orden is what keeps the polyline in drawing order; GuardarLineString
            // numbers vertices from 1 upward.
            foreach (var linea in GisPuntos.Where(o => o.CodElemento == elem.CodElemento).OrderBy(o => o.Orden))
            {
                List<double> xyPunto = new List<double> { (double)linea.Lng, (double)linea.Lat };
                xys.Add(xyPunto);
            }


            var nudoFin = GisElementos.FirstOrDefault(o => o.CodElemento == elem.NudoDestino);
            if (nudoFin != null)
            { xys.Add(new List<double> { (double)nudoFin.Lng, (double)nudoFin.Lat }); }

            // GeoJSON.Net rejects a LineString with fewer than two positions. The exception
            // reaches the caller's catch, which reports the element code.
            var lineas = new LineString(xys);
            return lineas;
        }

        /// <summary>
        /// Gives a point on the element's line: the last stored vertex if there is one, otherwise
        /// the midpoint of its two nodes. It requires a GIS record for the element itself and
        /// returns null otherwise.
        /// </summary>
        public Point DamePointEnLinea(XDElemento elem)
        {
            var gis = GisElementos.FirstOrDefault(o => o.CodElemento == elem.CodElemento);
            if (gis != null)
            {
                var gisPuntos = GisPuntos.Where(o => o.CodElemento == elem.CodElemento).OrderBy(o => o.Orden).ToList();
                if (gisPuntos.Any())
                {
                    // Last() after sorting by Orden is the vertex with the highest Orden.
                    return new Point(new Position((double)gisPuntos.Last().Lat, (double)gisPuntos.Last().Lng));
                }
                //sin lineas que salen del propio nudo
                else
                {
                    var inudoIni = GisElementos.FirstOrDefault(o => o.CodElemento == elem.NudoOrigen);
                    var inudoFin = GisElementos.FirstOrDefault(o => o.CodElemento == elem.NudoDestino);


                    // Both nodes must have GIS records. For example, origin lat 40 and destination
                    // lat 42 give lat 41, and longitudes are averaged the same way.
                    if (inudoFin != null && inudoIni != null)
                    {
                        var lat = (double)(inudoIni.Lat + inudoFin.Lat) / 2;
                        var lng = (double)(inudoIni.Lng + inudoFin.Lng) / 2;

                        return new Point(new Position(lat, lng));
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Añade propiedades a los puntos que devuelve el gis
        /// </summary>
        /// <param name="marker"></param>
        /// <param name="feature"></param>
        /// <param name="gisElem"></param>
        private void SetFeatureProperties2(XDElemento marker, Feature feature, GisElementos gisElem)
        {
            feature.Properties.Add("Nombre", marker.NomElem);
            feature.Properties.Add("CodElemento", marker.CodElemento);
            feature.Properties.Add("CodTipoElemento", marker.CodTipoElem);
            // Null node references and NumUser are written as 0, so consumers always get a number.
            feature.Properties.Add("NudoDestino", marker.NudoDestino ?? 0);
            feature.Properties.Add("NudoOrigen", marker.NudoOrigen ?? 0);
            feature.Properties.Add("NumUser", marker.NumUser ?? 0);
        }

        /// <summary>
        /// Returns the list held by Listas itself, so adding through it (as GuardaElemento does)
        /// changes the shared list.
        /// </summary>
        public List<XDElemento> ListaElementos => Listas.ListaElementos;



        public IEnumerable<XDElemento> ListaAcuiferos()
        {
            // The range test relies on the enum order: every value from Acuifero1 to Acuifero8
            // inclusive counts as an aquifer.
            return ListaElementos.Where(o => o.CodTipoElem >= eTipoElemento.Acuifero1 && o.CodTipoElem <= eTipoElemento.Acuifero8);
        }
        public IEnumerable<XDElemento> ListaRetornos() => ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.Retorno);
        public IEnumerable<XDElemento> ListaEmbalses() => ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.Embalse);

        /// <summary>
        /// With the default -1, all alarm indicators are returned. With a code such as 5, every
        /// alarm indicator except element 5 is returned.
        /// </summary>
        public IEnumerable<XDElemento> ListaIndicadoresAlarma(int CodIndicador = -1)
        {
            if (CodIndicador == -1)
            {
                return ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.IndicadorAlarma);
            }
            else
            {
                return ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.IndicadorAlarma && o.CodElemento != CodIndicador);
            }
        }

        /// <summary>
        /// Same rule as ListaIndicadoresAlarma: -1 returns all restriction indicators, and any
        /// other code excludes that one element.
        /// </summary>
        public IEnumerable<XDElemento> ListaIndicadoresRestriccion(int CodRestriccion = -1)
        {
            if (CodRestriccion == -1)
            {
                return ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.IndicadorRestriccion);
            }
            else
            {
                return ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.IndicadorRestriccion && o.CodElemento != CodRestriccion);
            }
        }

        public IEnumerable<XDElemento> ListaAportacionesIntermedias() => ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.Aportacion);



        /// <summary>
        /// Cache filled by CargaFeatures or CargaFeaturesByCodTipoElem and read by GetGeoJson; it
        /// holds whichever set was loaded last.
        /// </summary>
        public List<Feature> features { get; set; }

        /// <summary>
        /// Only its first row is read, to build LatLng.infoGis.
        /// </summary>
        public List<GisCoordenadas> GisCoordenadas { get; set; }
        /// <summary>
        /// One record per element, keyed by CodElemento, holding Lat and Lng; node records also
        /// supply the ends of lines.
        /// </summary>
        public List<GisElementos> GisElementos { get; set; }
        /// <summary>
        /// Intermediate line vertices, keyed by CodElemento and ordered by Orden; line end points
        /// are not stored here.
        /// </summary>
        public List<GisPuntos> GisPuntos { get; set; }


        /// <summary>
        /// These properties only forward to Listas, so a setter replaces the list held there for
        /// every reader.
        /// </summary>
        public XDVersion XdVersion
        {
            get { return Listas.XdVersion; }
            set { Listas.XdVersion = value; }
        }
        public XDEscenario XdEscenario
        {
            get { return Listas.XdEscenario; }
            set { Listas.XdEscenario = value; }
        }
        public List<XDSeriesTiempo> XdSeriesTiempos
        {
            get { return Listas.XdSeriesTiempos; }
            set { Listas.XdSeriesTiempos = value; }
        }

        public List<XDConduccion> XdConducciones
        {
            get { return Listas.XdConducciones; }
            set { Listas.XdConducciones = value; }
        }

        public List<XDEmbalses> XdEmbalses
        {
            get { return Listas.XdEmbalses; }
            set { Listas.XdEmbalses = value; }
        }

        public List<XDAportacion> XdAportaciones
        {
            get { return Listas.XdAportaciones; }
            set { Listas.XdAportaciones = value; }
        }
        public List<XDDemanda> XdDemandas
        {
            get { return Listas.XdDemandas; }
            set { Listas.XdDemandas = value; }
        }
        public List<XD_CoducDemNiveles> XdCoducDemNiveles
        {
            get { return Listas.XdCoducDemNiveles; }
            set { Listas.XdCoducDemNiveles = value; }
        }
        public List<XDAquival> XdAquival
        {
            get { return Listas.XdAquival; }
            set { Listas.XdAquival = value; }
        }
        public List<XD_DemandaToma> XdTomas
        {
            get { return Listas.XdTomas; }
            set { Listas.XdTomas = value; }
        }
        public List<XD_TomaDeEmbalse> XdTomasDeEmbalse
        {
            get { return Listas.XdTomasDeEmbalse; }
            set { Listas.XdTomasDeEmbalse = value; }
        }
        public List<XD_Bombeo> XdBombeos
        {
            get { return Listas.XdBombeos; }
            set { Listas.XdBombeos = value; }
        }
        public List<XDCentralHidro> XdCentralHidro
        {
            get { return Listas.XdCentralHidro; }
            set { Listas.XdCentralHidro = value; }
        }
        public List<XD_EmbGeom> XD_EmbGeometrias
        {
            get { return Listas.XD_EmbGeometrias; }
            set { Listas.XD_EmbGeometrias = value; }
        }

        public List<XDSeriesCtte> XdSeriesCttes
        {
            get { return Listas.XdSeriesCttes; }
            set { Listas.XdSeriesCttes = value; }
        }
        public List<XDSeriesMensualMedio> XdSeriesMensualMedio
        {
            get { return Listas.XdSeriesMensualMedio; }
            set { Listas.XdSeriesMensualMedio = value; }
        }
        public List<XDSeriesMedio> XdSeriesMedio
        {
            get { return Listas.XdSeriesMedio; }
            set { Listas.XdSeriesMedio = value; }
        }
        public List<XD_AcuifAccElem> AcuifAccElem
        {
            get { return Listas.AcuifAccElem; }
            set { Listas.AcuifAccElem = value; }
        }
        public List<XDAcuiferos> XdAcuiferos
        {
            get { return Listas.XdAcuiferos; }
            set { Listas.XdAcuiferos = value; }
        }
        public List<XD_AcuifAlfas> AcuifAlfas
        {
            get { return Listas.AcuifAlfas; }
            set { Listas.AcuifAlfas = value; }
        }

        public List<XD_AcuifMatrizCoef> AcuifMatrizCoef
        {
            get { return Listas.AcuifMatrizCoef; }
            set { Listas.AcuifMatrizCoef = value; }
        }

        public List<XD_AcuifParCont> AcuifParCont
        {
            get { return Listas.AcuifParCont; }
            set { Listas.AcuifParCont = value; }
        }

        public List<XDIndicAlarma> XDIndicadoresAlarma
        {
            get { return Listas.XDIndicadoresAlarma; }
            set { Listas.XDIndicadoresAlarma = value; }
        }

        public List<XD_IARestricciones> XDIARestricciones
        {
            get { return Listas.XDIARestricciones; }
            set { Listas.XDIARestricciones = value; }
        }

        public List<XD_IAVolCoef> XDIAVolCoefs
        {
            get { return Listas.XDIAVolCoefs; }
            set { Listas.XDIAVolCoefs = value; }
        }

        public List<XD_IAElementos> XDIAElementos
        {
            get { return Listas.XDIAElementos; }
            set { Listas.XDIAElementos = value; }
        }




        public event EscenarioEventHandler ErrorCarga;


        /// <summary>
        /// Read only by GetGeoFeatures2; values are compared with CodTipoElem cast to int.
        /// </summary>
        public IEnumerable<int> FiltroTipos { get; set; }
        public bool SinCambios { get; set; }
        public string praBaseDatos { get; set; }

        public string SysFileName { get; set; }

        /// <summary>
        /// Si el elemento no está en el listado de Elementos lo añade
        /// Guarda la geometría en las listas de lineas y de puntos
        /// </summary>
        public void GuardaElemento(XDElemento elemento, Feature feature)
        {
            if (ListaElementos.Contains(elemento))
            {
                GuardaGeometry(elemento, feature);
            }
            else
            {
                ListaElementos.Add(elemento);
                GuardaGeometry(elemento, feature);
            }
        }

        /// <summary>
        /// Writes feature geometry into the GIS lists: points go to a GisElementos record, and
        /// lines go to GisPuntos. A GeometryCollection is split and each member is saved by a
        /// recursive call.
        /// </summary>
        private void GuardaGeometry(XDElemento elemento, Feature feature)
        {
            var gisElemento = GisElementos.FirstOrDefault(o => o.CodElemento == elemento.CodElemento);
            if (gisElemento == null)
            {
                var gis = new GisElementos();
                gis.CodElemento = elemento.CodElemento;
                // New records are matched on exact geometry type with GetType().Equals, while the
                // update branch below uses is.
                if (feature.Geometry.GetType().Equals(typeof(Point)))
                {
                    var point = (GeoJSON.Net.Geometry.Point)feature.Geometry;
                    gis.Lat = point.Coordinates.Latitude;
                    gis.Lng = point.Coordinates.Longitude;
                }
                else if (feature.Geometry.GetType().Equals(typeof(LineString)))
                {
                    // For a line, only its vertices are written to GisPuntos; this new record gets
                    // no Lat or Lng here.
                    GuardarLineString(elemento, feature);

                }
                else if (feature.Geometry.GetType().Equals(typeof(GeometryCollection)))
                {
                    GisElementos.Add(gis);
                    GeometryCollection geometries = (GeometryCollection)feature.Geometry;
                    foreach (var geometria in geometries.Geometries)
                    {
                        // Each member is wrapped in a bare Feature because only its Geometry is
                        // read.
                        GuardaGeometry(elemento, new Feature(geometria));
                    }
                    return;
                }
                // For other geometries the new record is added after the geometry has been processed.
                GisElementos.Add(gis);
            }
            else
            {
                if (feature.Geometry is Point)
                {
                    var point = (GeoJSON.Net.Geometry.Point)feature.Geometry;
                    gisElemento.Lat = point.Coordinates.Latitude;
                    gisElemento.Lng = point.Coordinates.Longitude;
                }
                else if (feature.Geometry is LineString)
                {
                    // Old vertices are removed first so the line is replaced rather than extended.
                    // Without this, old and new vertices with the same Orden values would mix.
                    GisPuntos.RemoveAll(o => o.CodElemento == elemento.CodElemento);
                    GuardarLineString(elemento, feature);
                }
                else if (feature.Geometry is GeometryCollection)
                {
                    GeometryCollection geometries = (GeometryCollection)feature.Geometry;
                    foreach (var geometria in geometries.Geometries)
                    {
                        GuardaGeometry(elemento, new Feature(geometria));
                    }
                }
            }
        }

        /// <summary>
        /// Stores every vertex except the first and last as a GisPuntos row. Those two ends are
        /// expected to be the origin and destination node positions that DameLineString adds back.
        /// </summary>
        private void GuardarLineString(XDElemento elemento, Feature feature)
        {
            LineString lineas = (LineString)feature.Geometry;
            //Los extremos no los tengo en cuenta por que salen en la Geometría
            for (int i = 1; i <= lineas.Coordinates.Count - 2; i++)
            {
                var puntosPolilinea = new GisPuntos();
                puntosPolilinea.CodElemento = elemento.CodElemento;
                puntosPolilinea.Orden = i;
                // GeoJSON.Net positions hold doubles, but GisPuntos stores decimals, so each value
                // is converted here.
                puntosPolilinea.Lat = (decimal)lineas.Coordinates[i].Latitude;
                puntosPolilinea.Lng = (decimal)lineas.Coordinates[i].Longitude;
                GisPuntos.Add(puntosPolilinea);
            }
        }

        /// <summary>
        /// Returns display names with their numeric type codes. A new list is built on each call,
        /// so callers may change it freely.
        /// </summary>
        public static List<TipoElemento> DameTipos()
        {
            List<TipoElemento> tipos = new List<TipoElemento> {
            new() { Nombre = "Nudo", Tipo = 10 },
            new() { Nombre = "Nudo Final", Tipo = 1 },
            new() { Nombre = "Embalse", Tipo = 12 },
            new() { Nombre = "Apo. Superficial", Tipo = 20 },
            new() { Nombre = "Apo. Subterránea", Tipo = 23 },
            new() { Nombre = "Demanda", Tipo = 30 },
            new() { Nombre = "Dem. urbana", Tipo = 31 },
            new() { Nombre = "Dem. agraria", Tipo = 32 },
            new() { Nombre = "Toma", Tipo = 40 },
            new() { Nombre = Texto.Tomaembalse, Tipo = 41 },
            new() { Nombre = "Conducción", Tipo = 50 },
            new() { Nombre = "Bombeo adicional", Tipo = 60 },
            new() { Nombre = "Bombeo a demanda", Tipo = 61 },
            new() { Nombre = "Recarga", Tipo = 70 },
            new() { Nombre = "Central Hidro.", Tipo = 80 },
            new() { Nombre = "Retorno", Tipo = 90 },
            new() { Nombre = "Acuif. Depósito", Tipo = 110 },
            new() { Nombre = "Acuif. Manantial", Tipo = 111 },
            new() { Nombre = "Acuif. Unicelular", Tipo = 112 },
            new() { Nombre = "Acuif. Pluricelular", Tipo = 113 },
            new() { Nombre = "Acuif. 3 niveles", Tipo = 114 },
            new() { Nombre = "Acuif. Autovalores", Tipo = 117 },
        };

            return tipos;
        }

    }
}
