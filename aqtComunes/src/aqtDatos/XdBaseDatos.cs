/*
 * Loads every scenario and result-selection table from the project archive into the static Listas
 * caches, then serves them to callers. The constructor fills each cache only while it is still
 * null, so the first instance reads the archive and later instances reuse the same lists. Most
 * properties hand out those shared lists directly, so a change made through one instance is seen
 * by every other. The Uno helpers filter one table by a code, and the Get methods find a row or
 * create and register it. Lookups by element type widen some types into families of related codes.
 */
using System.Collections.Generic;
using System.Linq;
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.resultados;

namespace aqtDatos
{
    /// <summary>
    /// Proporciona los objetos de las distintas tablas
    /// </summary>
    public class XdBaseDatos
    {
        /// <summary>
        /// Contiene el objeto del archivo ZIP y las tablas de los datos
        /// </summary>
        public ArchivoZip Zip { get; set; }

        /// <summary>
        /// La tabla XD_Escenario
        /// </summary>
        public XDEscenario LEscenario => Listas.XdEscenario;

        /// <summary>
        /// Tabla XD_Elemento
        /// </summary>
        public List<XDElemento> LElementos => Listas.ListaElementos;

        /// <summary>
        /// Builds a new ArchivoZip from Comm.ArchivoProyecto on every construction, even when every
        /// cache is already filled. Each Listas field is loaded by its own Dame call only when
        /// null, so a table that is still null is read again by the next instance.
        /// </summary>
        public XdBaseDatos()
        {
            Zip = new ArchivoZip(Comm.ArchivoProyecto);
            if (Listas.XdEscenario == null) Listas.XdEscenario = Zip.DameXdEscenario();
            if (Listas.ListaElementos == null) Listas.ListaElementos = Zip.DameElementos();
            if (Listas.XdConducciones == null) Listas.XdConducciones = Zip.DameXdConducciones();
            if (Listas.XdCoducDemNiveles == null) Listas.XdCoducDemNiveles = Zip.DameXdCoducDemNiveles();
            if (Listas.XdConducQGen == null) Listas.XdConducQGen = Zip.DameXdConducQGen();
            if (Listas.XdDemandas == null) Listas.XdDemandas = Zip.DameXdDemandas();
            if (Listas.XdTomas == null) Listas.XdTomas = Zip.DameXdTomas();
            if (Listas.XdBombeos == null) Listas.XdBombeos = Zip.DameXdBombeos();
            if (Listas.Xd_Isop == null) Listas.Xd_Isop = Zip.DameXDIsop();
            if (Listas.XdEmbalses == null) Listas.XdEmbalses = Zip.DameXdEmbalses();
            if (Listas.XD_EmbGeometrias == null) Listas.XD_EmbGeometrias = Zip.DameXD_EmbGeometrias();
            if (Listas.XdTomasDeEmbalse == null) Listas.XdTomasDeEmbalse = Zip.DameXdTomasDeEmbalse();
            if (Listas.XdAcuiferos == null) Listas.XdAcuiferos = Zip.DameXdAcuiferos();
            if (Listas.AcuifAccElem == null) Listas.AcuifAccElem = Zip.DameXdAcuifAccElem();
            if (Listas.AcuifParCont == null) Listas.AcuifParCont = Zip.DameXdAcuifParCont();
            if (Listas.AcuifAlfas == null) Listas.AcuifAlfas = Zip.DameXdAcuifAlfas();
            if (Listas.AcuifMatrizCoef == null) Listas.AcuifMatrizCoef = Zip.DameXdAcuifMatrizCoef();
            if (Listas.XDIndicadoresAlarma == null) Listas.XDIndicadoresAlarma = Zip.DameXdIndicadoresAlarma();
            if (Listas.XDIAElementos == null) Listas.XDIAElementos = Zip.DameXdIAElementos();
            if (Listas.XDIARestricciones == null) Listas.XDIARestricciones = Zip.DameXdIARestricciones();
            if (Listas.XDIAVolCoefs == null) Listas.XDIAVolCoefs = Zip.DameXdIAVolCoefs();
            if (Listas.XDIAEstados == null) Listas.XDIAEstados = Zip.DameXdIAEstados();
            if (Listas.XdAportaciones == null) Listas.XdAportaciones = Zip.DameXdAportaciones();
            if (Listas.XdCentralHidro == null) Listas.XdCentralHidro = Zip.DameXdCentralHidros();
            if (Listas.Rk_Estadisticas == null) Listas.Rk_Estadisticas = Zip.DameRKEstadisticas();
            if (Listas.Rs_SeleccionGraficosElementos == null) Listas.Rs_SeleccionGraficosElementos = Zip.DameRSSelecGrafElementos();
            if (Listas.Rs_SeleccionGraficosTipo == null) Listas.Rs_SeleccionGraficosTipo = Zip.DameRSSelecGrafTipo();
            if (Listas.sG_Elementos == null) Listas.sG_Elementos = Zip.DameSGElementos();
            if (Listas.sG_SeriesAforos == null) Listas.sG_SeriesAforos = Zip.DameSGSeries();
            if (Listas.sG_Cambios == null) Listas.sG_Cambios = Zip.DameSGCambios();
            LCostos = Zip.DameXdCostos();
        }

        /// <summary>
        /// Se obtienen todos los elementos del escenario con el tipo seleccionado.
        /// </summary>
        /// <param name="t">Tipo de los elementos</param>
        /// <returns>Lista de elementos</returns>
        public List<XDElemento> LElementosTipo(eTipoElemento t)
        {
            // Conducciones is answered with the whole family of conveyance codes: simple and
            // return conduits, simple and return pumping, reuse and gauged diversion. For example,
            // an element coded BombeoSimple is returned for t = Conducciones. An element whose own
            // code is Conducciones is not in this set, so it is not returned.
            if (t == eTipoElemento.Conducciones)
                return LElementos.FindAll(o =>
                    o.CodTipoElem == eTipoElemento.ConduccionSimple ||
                    o.CodTipoElem == eTipoElemento.ConduccionConRetorno ||
                    o.CodTipoElem == eTipoElemento.BombeoSimple ||
                    o.CodTipoElem == eTipoElemento.BombeoConRetorno ||
                    o.CodTipoElem == eTipoElemento.Reutilizacion ||
                    o.CodTipoElem == eTipoElemento.DerivacionAforada).ToList();
            // Embalse is widened to storage-like codes: reservoir, infiltration, irrigable zone,
            // brackish-water plant and pond.
            if (t == eTipoElemento.Embalse)
                return LElementos.FindAll(o =>
                    o.CodTipoElem == eTipoElemento.Embalse ||
                    o.CodTipoElem == eTipoElemento.Infiltracion ||
                    o.CodTipoElem == eTipoElemento.ZonaRegable ||
                    o.CodTipoElem == eTipoElemento.Desalobradora ||
                    o.CodTipoElem == eTipoElemento.Balsa).ToList();
            // Demanda also takes in the groundwater-or-marsh demand and the non-consumptive demand
            // codes.
            if (t == eTipoElemento.Demanda)
                return LElementos.FindAll(o => o.CodTipoElem == eTipoElemento.Demanda ||
                                               o.CodTipoElem == eTipoElemento.DemandaAguaSubterraneaOPantano ||
                                               o.CodTipoElem == eTipoElemento.DemandaNoConsuntiva).ToList();
            // Nudo returns both node and simple node codes.
            if (t == eTipoElemento.Nudo)
                return LElementos.FindAll(o => o.CodTipoElem == eTipoElemento.Nudo ||
                                               o.CodTipoElem == eTipoElemento.NudoSimple).ToList();
            // Any other type is matched exactly. Every branch returns a new list, but its items
            // are the cached objects.
            return LElementos.FindAll(o => o.CodTipoElem == t);
        }

        /// <summary>
        /// Returns the shared cache itself, so adding or removing rows here changes the table for
        /// every instance.
        /// </summary>
        public List<XDConduccion> LConducciones => Listas.XdConducciones;
        public XDConduccion GetXDConduccion(int CodElemento)
        {
            // Takes the first row with this code if the table holds more than one.
            var cond = Listas.XdConducciones.FirstOrDefault(o => o.CodElemento == CodElemento);
            // When no row exists, a blank conduit with only CodElemento set is appended to the
            // shared cache. A lookup can therefore grow the table: the second call with the same
            // code returns the object created by the first.
            if (cond == null)
            {
                cond = new XDConduccion();
                cond.CodElemento = CodElemento;
                Listas.XdConducciones.Add(cond);
            }
            return cond;
        }
        public List<XD_CoducDemNiveles> LConduccionesDemNiveles => Listas.XdCoducDemNiveles;
        /// <summary>
        /// Rows for one element come back in the order they were loaded, with no sorting.
        /// </summary>
        public List<XD_CoducDemNiveles> LConduccionesDemNivelesUno(int ce) => Listas.XdCoducDemNiveles.FindAll(o => o.CodElemento == ce).ToList();
        public List<XDDemanda> LDemandas => Listas.XdDemandas;
        public List<XD_DemandaToma> LToma => Listas.XdTomas;
        /// <summary>
        /// Uses the same find-or-create pattern as GetXDConduccion for intake rows: a missing code
        /// adds a new XD_DemandaToma to Listas.XdTomas.
        /// </summary>
        public XD_DemandaToma GetToma(int codElemento)
        {
            var rr = Listas.XdTomas.FirstOrDefault(o => o.CodElemento == codElemento);
            if (rr == null)
            {
                rr = new XD_DemandaToma();
                rr.CodElemento = codElemento;
                Listas.XdTomas.Add(rr);
            }
            return rr;
        }
        public List<XD_Bombeo> LBombeo => Listas.XdBombeos;

        public List<XD_Isop> LIsop => Listas.Xd_Isop;
        /// <summary>
        /// Unlike the other tables, this list is held per instance and not in Listas; the
        /// constructor reads it from the archive every time.
        /// </summary>
        public List<XD_Costos> LCostos { get; set; }
        public List<XDEmbalses> LEmbalses => Listas.XdEmbalses;

        public List<XD_EmbGeom> LEmbGeom => Listas.XD_EmbGeometrias;
        /// <summary>
        /// Geometry rows for one reservoir keep their loaded order.
        /// </summary>
        public List<XD_EmbGeom> LEmbGeomUno(int ce) => Listas.XD_EmbGeometrias.FindAll(o => o.CodElemento == ce);

        public List<XD_TomaDeEmbalse> LTomaEmbalse => Listas.XdTomasDeEmbalse;

        public List<XDAcuiferos> LAcuiferos => Listas.XdAcuiferos;

        public List<XD_AcuifAccElem> LAcuifAccElems => Listas.AcuifAccElem;
        public List<XD_AcuifParCont> LAcuifParCont => Listas.AcuifParCont;
        public List<XD_AcuifAlfas> LAcuifAlfas => Listas.AcuifAlfas;
        public List<XD_AcuifMatrizCoef> LAcuifMatrizCoef => Listas.AcuifMatrizCoef;
        /// <summary>
        /// Rows for one element are sorted by CodAcElem. The alfas below are sorted by
        /// IndiceAutovalor and the parameters by CodParCont, so callers get a stable order whatever
        /// order the archive holds.
        /// </summary>
        public List<XD_AcuifAccElem> LAcuifAccElemsUno(int ce) => Listas.AcuifAccElem.FindAll(o => o.CodElemento == ce).OrderBy(o=>o.CodAcElem).ToList();
        public List<XD_AcuifAlfas> LAcuifAlfasUno(int ce) => Listas.AcuifAlfas.FindAll(o => o.CodElemento == ce).OrderBy(o=>o.IndiceAutovalor).ToList();
        public List<XD_AcuifParCont> LAcuifParContUno(int ce) => Listas.AcuifParCont.FindAll(o => o.CodElemento == ce).OrderBy(o=>o.CodParCont).ToList();
        /// <summary>
        /// Coefficient rows are filtered but kept in loaded order.
        /// </summary>
        public List<XD_AcuifMatrizCoef> LAcuifMatrizCoefUno(int ce) => Listas.AcuifMatrizCoef.FindAll(o => o.CodElemento == ce).ToList();


        public List<XDIndicAlarma> LIndicAlarma => Listas.XDIndicadoresAlarma;
        public List<XD_IAElementos> LIAElementos => Listas.XDIAElementos;
        public List<XD_IAVolCoef> LIAVolCoef => Listas.XDIAVolCoefs;
        /// <summary>
        /// Matches on CodIndicador, so the argument is an indicator code and not an element code.
        /// </summary>
        public List<XD_IAElementos> LIAElementosUno(int ce) => Listas.XDIAElementos.FindAll(o => o.CodIndicador == ce).ToList();
        /// <summary>
        /// Matches on CodCorreccion.
        /// </summary>
        public List<XD_IAVolCoef> LIAVolCoefUno(int ceIndic) => Listas.XDIAVolCoefs.FindAll(o => o.CodCorreccion == ceIndic).ToList();
        public List<XDAportacion> LAportacion => Listas.XdAportaciones;

        /// <summary>
        /// Returns null when no setting exists for the result type.
        /// </summary>
        public RS_SeleccionGraficosTipo Rs_SelecGrafTipoOpcion(eTipoResultado value) =>
            Listas.Rs_SeleccionGraficosTipo.FirstOrDefault(o => o.CodTipoResultado == value);

        /// <summary>
        /// Returns the first setting for the element code, or null when none exists.
        /// </summary>
        public RS_SeleccionGraficosElemento Rs_SelecGrafElementoOpcion(int value) =>
            Listas.Rs_SeleccionGraficosElementos.FirstOrDefault(o => o.CodElemento == value);
    }
}
