/*
 * Applies scheduled parameter changes to the network's shared element tables. DefineCambios picks
 * the changes dated inside the current step window and finds each change's element code in
 * Listas.ListaElementos. It then dispatches on the parameter to a setter that overwrites an
 * efficiency, a reservoir capacity or a channel capacity in the matching Listas record. The edits
 * are made in place on shared lists, so later reads of those records see the new values.
 */
using aqtIteradores.acuiferos;
using aqtOptimizador;
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.seguimiento;
using System;
using System.Collections.Generic;
using System.Linq;

namespace aqtIteradores.aqtSeguimiento;

internal class SG_ControlCambios
{
    /// <summary>
    /// Holds the same list object as Listas.sG_Cambios, so changes added to that list are seen
    /// here.
    /// </summary>
    private List<SG_Cambios> MisCambios { get; set; }
    internal SG_ControlCambios()
    {
        MisCambios = Listas.sG_Cambios;
    }
    internal void DefineCambios()
    {
        DateTime FechaInicio = aqtOptimizador.Fechas.fecha_i;
        DateTime FechaFin = FechaInicio.AddDays(aqtOptimizador.Fechas.DiasPaso);
        // Reads the shared list again because it may have been null when the constructor ran; if
        // it is still null, the foreach below throws.
        if (MisCambios == null) MisCambios = Listas.sG_Cambios;
        foreach (var c in MisCambios)
        {
            // The window is half-open: with DiasPaso 30, a change dated 29 days after fecha_i is
            // applied, while one dated exactly 30 days after is not.
            if (c.Fecha >= FechaInicio && c.Fecha < FechaFin)
            {
                XDElemento? r = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == c.CodElemento);
                // Changes with an unknown element code are skipped silently, and eNoAsignado is
                // ignored.
                if (r == null) continue;
                switch ( c.IdParametro)
                {
                    case eParametroCambia.eNoAsignado:
                        break;
                    case eParametroCambia.eEficienciaDistribucion:
                        CambiaEficienciaDistribucion(c, r);
                        break;
                    case eParametroCambia.eEficienciaAplicacion:
                        CambiaEficienciaAplicacion(c, r);
                        break;
                    case eParametroCambia.eCapacidadEmbalse:
                        CambiaCapacidadEmbalse(c, r);
                        break;
                    case eParametroCambia.eCapacidadCanal:
                        CambiaCapacidadCanal(c, r);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each setter first checks the element's type and returns without changing anything when the
    /// code belongs to another kind of element or has no matching record.
    /// </summary>
    private void CambiaCapacidadEmbalse(SG_Cambios c, XDElemento? r)
    {
        if (r.CodTipoElem != eTipoElemento.eEMBALSE) return;
        XDEmbalses? e = Listas.XdEmbalses.FirstOrDefault(o => o.CodElemento == c.CodElemento);
        if (e == null) return;
        e.Capacidad = (double) c.NuevoValor;
    }

    private void CambiaEficienciaAplicacion(SG_Cambios c, XDElemento? r)
    {
        if ( r.CodTipoElem != eTipoElemento.eDEMANDA) return;
        XDDemanda? e = Listas.XdDemandas.FirstOrDefault(o => o.CodElemento == c.CodElemento);
        if (e == null) return;
        e.CoefConsumoEfAplicacion = c.NuevoValor;
    }

    private void CambiaEficienciaDistribucion(SG_Cambios c, XDElemento? r)
    {
        if (r.CodTipoElem != eTipoElemento.eTOMA_ELEMENTO) return;
        XD_DemandaToma? t = Listas.XdTomas.FirstOrDefault(o=>o.CodElemento == c.CodElemento);
        if ( t == null ) return;
        t.CoefRetornoEfDistribucion = c.NuevoValor;
    }

    private void CambiaCapacidadCanal(SG_Cambios c, XDElemento? r)
    {
        // Routes the new value by element type: intakes get a constant maximum intake flow,
        // conveyance-like elements get a constant maximum capacity, reservoirs are left unchanged,
        // and the pumping, recharge and hydropower kinds throw.
        switch (r.CodTipoElem )
        {
            case eTipoElemento.eEMBALSE:
                break;
            case eTipoElemento.eTOMA_ELEMENTO:
                XD_DemandaToma? to = Listas.XdTomas.FirstOrDefault(o => o.CodElemento == c.CodElemento);
                //Creamos lo que falta
                if (to == null)
                {
                    to = new XD_DemandaToma { CodElemento = r.CodElemento };
                    Listas.XdTomas.Add(to);
                }
                //Definimos los datos del caudal
                to.LimitaAsignacion = true;
                to.TipoDatoAsignacionToma = eTipoDatoSerie.CTTE;
                // Finds or creates the constant series keyed by element code and
                // eCAUDAL_MAXIMO_TOMA_M3S, so repeated changes overwrite one value instead of
                // adding duplicates.
                XDSeriesCtte? sCau = Listas.XdSeriesCttes.FirstOrDefault(o =>
                                   o.CodElemento == c.CodElemento && o.TipoDato == eTipoValor.eCAUDAL_MAXIMO_TOMA_M3S);
                if (sCau == null )
                {
                    sCau = new XDSeriesCtte { CodElemento = r.CodElemento, TipoDato = eTipoValor.eCAUDAL_MAXIMO_TOMA_M3S };
                    Listas.XdSeriesCttes.Add(sCau);
                }
                sCau.Valor=(double)c.NuevoValor;
                break;
            case eTipoElemento.eCONDUCCION:
            case eTipoElemento.eRETORNO_DEMANDA:
            case eTipoElemento.eAFLUENTE:
            case eTipoElemento.ePOZO_SUMIDERO:
            case eTipoElemento.eRECLAMACION_DEMANDA:
                //definimos la capacidad máxima
                XDConduccion? cc = Listas.XdConducciones.FirstOrDefault(o => o.CodElemento == c.CodElemento);
                //Creamos lo que falta
                if (cc == null)
                {
                    cc = new XDConduccion { CodElemento = r.CodElemento };
                    // A conduction created here is added to Listas.XdConducciones, so the capacity
                    // flags set below are kept.
                    Listas.XdConducciones.Add(cc);
                }
                //Definimos los datos del caudal
                cc.DefCapacidad = true;
                cc.TipoCapacidad = eTipoDatoSerie.CTTE;
                XDSeriesCtte? sCau0 = Listas.XdSeriesCttes.FirstOrDefault(o =>
                    o.CodElemento == c.CodElemento && o.TipoDato == eTipoValor.eCONDUCC_CAPACIDAD_MAX_M3S);
                if (sCau0 == null)
                {
                    sCau0 = new XDSeriesCtte { CodElemento = r.CodElemento, TipoDato = eTipoValor.eCONDUCC_CAPACIDAD_MAX_M3S };
                    Listas.XdSeriesCttes.Add(sCau0);
                }
                sCau0.Valor = (double)c.NuevoValor;
                break;
            case eTipoElemento.eBOMBEO:
                throw new Exception("sin desarrollar cambios en seguimiento capacidad bombeo");
            case eTipoElemento.eBOMBEO_DEMANDA:
                throw new Exception("sin desarrollar cambios en seguimiento capacidad bombeo demanda");
            case eTipoElemento.eRECARGA:
                throw new Exception("sin desarrollar cambios en seguimiento capacidad recarga");
            case eTipoElemento.eCENTRAL_HIDROELECTRICA:
                throw new Exception("sin desarrollar cambios en seguimiento capacidad central hidroelectrica");
        }
    }

    public void RecuperaDatosoriginales()
    {
        // Walks every change regardless of its date, but every element-type case below breaks
        // without action, so no data is altered.
        foreach (var c in MisCambios)
        {
            XDElemento? r = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == c.CodElemento);
            if (r == null) continue;
            switch (r.CodTipoElem)
            {
                case eTipoElemento.eEMBALSE:
                    break;
                case eTipoElemento.eAPORTACION:
                    break;
                case eTipoElemento.eRETORNO:
                    break;
                case eTipoElemento.eDEMANDA:
                    break;
                case eTipoElemento.eTOMA_ELEMENTO:
                    break;
                case eTipoElemento.eCONDUCCION:
                    break;
                case eTipoElemento.eRETORNO_DEMANDA:
                    break;
                case eTipoElemento.eAFLUENTE:
                    break;
                case eTipoElemento.ePOZO_SUMIDERO:
                    break;
                case eTipoElemento.eRECLAMACION_DEMANDA:
                    break;
                case eTipoElemento.eBOMBEO:
                    break;
                case eTipoElemento.eBOMBEO_DEMANDA:
                    break;
                case eTipoElemento.eRECARGA:
                    break;
                case eTipoElemento.eCENTRAL_HIDROELECTRICA:
                    break;
            }
        }
    }
}
