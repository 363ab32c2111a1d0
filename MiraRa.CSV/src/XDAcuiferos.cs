/*
 * A per-aquifer settings row that also reports, for its own element, how many elementary actions
 * and control parameters that aquifer type has and what each is called. Every answer is looked up
 * in the static Listas at call time. The element's type comes from ListaElementos; for
 * teAcuiferoPluricelular and teAcuiferoAutovalores, the AcuifAccElem and AcuifParCont rows with
 * the same CodElemento are used as well. Fixed types return fixed counts and TX names. Because
 * each lookup catches every exception, a missing element, null list or missing row gives 0, an
 * empty string or Desconocido.
 */
using AutoMapper.Configuration.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using Textos;

namespace MiraRa.CSV
{
    public class XDAcuiferos
    {
        public int CodElemento { get; set; }

        public double? ControlBombeoUmbral { get; set; }
        public int? ControlBombeoParametro { get; set; } = 0;
        [Obsolete]
        public double? Alfa { get; set; }
        /// <summary>
        /// Defaults to DatoMensual for a record that is created without a value.
        /// </summary>
        public eTipoDatoSerie? ManantialDatosAforado { get; set; } = eTipoDatoSerie.DatoMensual;
        public eTipoDatoSerie? TipoVolumenInicial { get; set; }

        /// <summary>
        /// Computed from Listas rather than stored; AutoMapper's Ignore attribute keeps it out of
        /// mapping.
        /// </summary>
        [Ignore]
        public int AccionesElementalesNumero
        {
            get
            {
                return AccElemNumero(CodElemento);
            }
        }

        [Ignore]
        public int ParametrosControlNumero
        {
            get
            {
                return ParContNumero(CodElemento);
            }
        }

        [Ignore]
        public int ParametrosControlFlujoNumero
        {
            get
            {
                return ParContFlujoNumero(CodElemento);
            }
        }

        /// <summary>
        /// iPC is a zero-based index below ParametrosControlNumero, and the name depends on the
        /// element's current type in Listas.
        /// </summary>
        public string ParametrosControlNombre(int iPC)
        {
            return ParContNombre(CodElemento, iPC);
        }

        /// <summary>
        /// iPC counts only flow parameters, up to ParametrosControlFlujoNumero.
        /// </summary>
        public string ParametrosControlFlujoNombre(int iPC)
        {
            return ParContFlujoNombre(CodElemento, iPC);
        }

        public eTipoValorPCAcuifero ParametrosControlTipoValor(int iPC)
        {
            return ParContTipoValor(CodElemento, iPC);
        }

        public string AccionesElementalesNombre(int iAE)
        {
            return AccElemNombre(CodElemento, iAE);
        }

        /// <summary>
        /// For example, teAcuiferoManantial gives 2, and a teAcuiferoPluricelular element with
        /// three AcuifAccElem rows gives 3; other types, unknown codes and a null list give 0.
        /// </summary>
        private static int AccElemNumero(int CodElemento)
        {
            int c;
            try
            {
                // Each call searches ListaElementos afresh, so results follow any change to
                // Listas, and nothing is cached on the record.
                XDElemento elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                            c = 2;
                            break;
                        case eTipoElemento.teAcuiferoUnicelular:
                            c = 1;
                            break;
                        case eTipoElemento.teAcuiferoPluricelular:
                            c = Listas.AcuifAccElem.Where(o => o.CodElemento == elem.CodElemento).Count();
                            break;
                        case eTipoElemento.teAcuifero3niveles:
                            c = 1;
                            break;
                        case eTipoElemento.teAcuiferoAutovalores:
                            c = Listas.AcuifAccElem.Where(o => o.CodElemento == elem.CodElemento).Count();
                            break;
                        case eTipoElemento.teAcuiferoDeposito:
                            c = 1;
                            break;
                        default:
                            c = 0;
                            break;
                    }
                }
                else
                {
                    c = 0;
                }
            }
            catch (Exception)
            {
                c = 0;
            }
            return c;
        }

        // Parámetros Control
        private static int ParContFlujoNumero(int CodElemento)
        {
            // Flow parameters are a subset of control parameters: teAcuiferoManantial,
            // teAcuiferoUnicelular and teAcuiferoPluricelular have 1 of 2, and teAcuifero3niveles
            // has 2 of 4. teAcuiferoAutovalores counts only AcuifParCont rows whose IAEDI is set,
            // and teAcuiferoDeposito falls through to 0.
            try
            {
                XDElemento elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                        case eTipoElemento.teAcuiferoUnicelular:
                        case eTipoElemento.teAcuiferoPluricelular:
                            return 1;
                        case eTipoElemento.teAcuifero3niveles:
                            return 2;
                        case eTipoElemento.teAcuiferoAutovalores:
                            return Listas.AcuifParCont.Where(o => o.CodElemento == elem.CodElemento && o.IAEDI != null).Count();
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        // Parámetros Control
        private static int ParContNumero(int CodElemento)
        {
            // teAcuiferoAutovalores counts all of its AcuifParCont rows, so four rows give 4
            // whether or not IAEDI is set.
            try
            {
                XDElemento elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                        case eTipoElemento.teAcuiferoUnicelular:
                        case eTipoElemento.teAcuiferoPluricelular:
                            return 2;
                        case eTipoElemento.teAcuifero3niveles:
                            return 4;
                        case eTipoElemento.teAcuiferoAutovalores:
                            return Listas.AcuifParCont.Where(o => o.CodElemento == elem.CodElemento).Count();
                        case eTipoElemento.teAcuiferoDeposito:
                            return 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// For teAcuiferoManantial, teAcuiferoUnicelular and teAcuiferoPluricelular, index 0 gives
        /// TX.Caudalsalida and any other index gives TX.Volumen1. For teAcuifero3niveles, indexes
        /// 0, 1 and 2 each have their own name, and 3 or more gives TX.Volumen1.
        /// </summary>
        private static string ParContNombre(int CodElemento, int iPC)
        {
            try
            {
                XDElemento elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                        case eTipoElemento.teAcuiferoUnicelular:
                        case eTipoElemento.teAcuiferoPluricelular:
                            if (iPC == 0)
                            {
                                return TX.Caudalsalida;
                            }
                            else
                            {
                                return TX.Volumen1;
                            }
                        case eTipoElemento.teAcuifero3niveles:
                            if (iPC == 0)
                            {
                                return TX.caudalrio;
                            }
                            else if (iPC == 1)
                            {
                                return TX.caudalazarbe;
                            }
                            else if (iPC == 2)
                            {
                                return TX.Evaporacion;
                            }
                            else
                            {
                                return TX.Volumen1;
                            }
                        case eTipoElemento.teAcuiferoAutovalores:
                            // Parameter codes are one-based, so iPC 0 reads the row with
                            // CodParCont 1; if no such row exists, the null result throws and the
                            // catch returns an empty string.
                            return Listas.AcuifParCont.FirstOrDefault(o => o.CodElemento == elem.CodElemento && o.CodParCont == iPC + 1).Nombre;
                        case eTipoElemento.teAcuiferoDeposito:
                            return TX.Volumen1;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// For fixed types, flow index i has the same name as control index i; for example,
        /// teAcuifero3niveles flow index 1 gives TX.caudalazarbe.
        /// </summary>
        private static string ParContFlujoNombre(int CodElemento, int iPCf)
        {
            XDElemento elem;
            try
            {
                elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                        case eTipoElemento.teAcuiferoUnicelular:
                        case eTipoElemento.teAcuiferoPluricelular:
                        case eTipoElemento.teAcuifero3niveles:
                        case eTipoElemento.teAcuiferoDeposito:
                            return ParContNombre(CodElemento, iPCf);
                        case eTipoElemento.teAcuiferoAutovalores:
                            int ipc = iPCf, k = 0;
                            // Walks the element's rows in list order and counts only those with
                            // IAEDI set. With rows A (IAEDI null), B and C, iPCf 1 returns C.
                            // Position decides here, not CodParCont as in ParContNombre.
                            List<XD_AcuifParCont> lista = Listas.AcuifParCont.Where(o => o.CodElemento == CodElemento).ToList();
                            foreach (XD_AcuifParCont iae in lista)
                            {
                                if (iae.IAEDI != null)
                                {
                                    if (k++ == iPCf)
                                        return iae.Nombre;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        // Acciones elementales
        private static string AccElemNombre(int CodElemento, int iAE)
        {
            // teAcuiferoManantial gives TX.RecargaLejosManantial for index 0 and
            // TX.RecargaCercaManantial for any other index, and single-action types ignore the
            // index. teAcuiferoPluricelular and teAcuiferoAutovalores read the AcuifAccElem row
            // whose CodAcElem is iAE + 1, so iAE 0 reads CodAcElem 1.
            try
            {
                XDElemento elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                            if (iAE == 0)
                                return TX.RecargaLejosManantial;
                            else
                                return TX.RecargaCercaManantial;
                        case eTipoElemento.teAcuiferoUnicelular:
                        case eTipoElemento.teAcuifero3niveles:
                        case eTipoElemento.teAcuiferoDeposito:
                            return TX.RecargaExterna;
                        case eTipoElemento.teAcuiferoPluricelular:
                        case eTipoElemento.teAcuiferoAutovalores:
                            return Listas.AcuifAccElem.FirstOrDefault(o => o.CodElemento == elem.CodElemento && o.CodAcElem == iAE + 1).Nombre;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// For teAcuiferoManantial, teAcuiferoUnicelular and teAcuiferoPluricelular, index 0 is
        /// Caudal and any other index is volumen. teAcuifero3niveles gives Caudal for 0 and 1 but
        /// Desconocido for 2 and 3. teAcuiferoAutovalores has no case of its own and returns
        /// Desconocido through default.
        /// </summary>
        private static eTipoValorPCAcuifero ParContTipoValor(int CodElemento, int iPC)
        {
            eTipoValorPCAcuifero c = eTipoValorPCAcuifero.Desconocido;
            try
            {
                XDElemento elem = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                if (elem != null)
                {
                    switch (elem.CodTipoElem)
                    {
                        case eTipoElemento.teAcuiferoManantial:
                        case eTipoElemento.teAcuiferoUnicelular:
                        case eTipoElemento.teAcuiferoPluricelular:
                            if (iPC == 0)
                            {
                                return eTipoValorPCAcuifero.Caudal;
                            }
                            else
                            {
                                return eTipoValorPCAcuifero.volumen;
                            }
                        case eTipoElemento.teAcuifero3niveles:
                            if (iPC == 0)
                            {
                                return eTipoValorPCAcuifero.Caudal;
                            }
                            else if (iPC == 1)
                            {
                                return eTipoValorPCAcuifero.Caudal;
                            }
                            break;
                        case eTipoElemento.teAcuiferoDeposito:
                            return eTipoValorPCAcuifero.volumen;
                        default:
                            return c;
                    }
                }
            }
            catch (Exception)
            {
            }
            return c;
        }
    }
}
