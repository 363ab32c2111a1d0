/*
 * Puts the six aquifer models behind one interface. The constructor picks the model from a numeric
 * type code, and each call is forwarded to the single sub-object created for it; the other model
 * fields stay null. A run sets the initial volume with defineV0 and the recharge with def_R, then
 * calls calcula1 and reads outflows, control parameters and volumes with get_PC, get_PCF and
 * get_V. nuevaOpt resets the starting volume from a computed step for a later pass. Counts and
 * display names of elementary actions and control parameters are also answered per type.
 */
using System;
using System.Linq;
using aqtCargaSeriesTemporales;
using aqtComunes;
using MiraRa.CSV;

namespace aqtIteradores.acuiferos
{
    public class acuifero
    {

        public int tipoAcuifero;
        public int CodElemento;
        /// <summary>
        /// These are set only in the constructor. For types 113 and 117 some stay 0, and those
        /// counts are read from the sub-model instead.
        /// </summary>
        private int numPC, numPCF, numAE;
        public acuUnicelular miAcuUni;
        public acuUnicelular miAcuMan;
        public acuDeposito miAcuDep;
        public acuPluriCelular miAcuPluri;
        public acu3niveles miAcu3n;
        public autovalores miAcuAut;

        /// <summary>
        /// Casts the numeric code to the enum. The name-based switches below reach the right branch
        /// only when the enum values equal the codes used in the constructor.
        /// </summary>
        public eTipoElemento TipoAcuifero
        {
            get => (eTipoElemento) tipoAcuifero;
        }

        /// <summary>
        /// For type 117 the count comes from the eigenvalue model, which sets it in its
        /// ValidaDatos. Other types use the constant fixed in the constructor.
        /// </summary>
        public int NumPC
        {
            get
            {
                if (this.tipoAcuifero == 117)
                    return miAcuAut.numPC;
                else
                    return numPC;
            }
        }

        public int NumPCF
        {
            get
            {
                switch (tipoAcuifero)
                {
                    case 117:
                        return miAcuAut.numPCF;
                }
                return numPCF;
            }
        }

        /// <summary>
        /// Only the multi-cell (113) and eigenvalue (117) models have several cells; every other
        /// type counts as one.
        /// </summary>
        public int NumCeldas
        {
            get
            {
                switch (tipoAcuifero)
                {
                    case 117:
                        return miAcuAut.nCeldas;
                    case 113:
                        return miAcuPluri.nCeldas;
                }
                return 1;
            }
        }
        /// <summary>
        /// i is 1-based. For the discrete aquifer it picks entry i−1 of the elementary actions
        /// registered for this element. For the spring, 1 and any other value give two different
        /// messages. Unknown types get a fixed placeholder.
        /// </summary>
        public string NombreAE(int i)
        {
            switch ((eTipoElemento)tipoAcuifero)
            {
                case eTipoElemento.AcuiferoDeposito:
                case eTipoElemento.AcueiferoCD:
                case eTipoElemento.Acuifero3Niveles:
                    return Comm.msg(160);
                case eTipoElemento.AcuiferoManantial:
                    if (i == 1)
                        return Comm.msg(425);
                    else return Comm.msg(426);
                case eTipoElemento.AcuiferoDiscreto:
                    var lista = Listas.AcuifAccElem.Where(o => o.CodElemento == this.CodElemento).ToList();
                    return lista[i - 1].Nombre;
            }
            return "Desconocido";
        }
        /// <summary>
        /// Unlike NombreAE, the discrete-aquifer list is indexed from 0 here, while the other types
        /// treat i == 1 as the first parameter. The three-level model names parameters 1–3 and
        /// returns a general message for any other index.
        /// </summary>
        public string NombrePC(int i)
        {
            switch ((eTipoElemento)tipoAcuifero)
            {
                case eTipoElemento.AcueiferoCD:
                    return Comm.msg(164);
                case eTipoElemento.AcuiferoManantial:
                case eTipoElemento.AcuiferoDeposito:
                    if (i == 1)
                        return Comm.msg(164);
                    else
                        return Comm.msg(501);
                case eTipoElemento.Acuifero3Niveles:
                    if (i == 1) return Comm.msg(164);
                    if (i == 2) return Comm.msg(501);
                    if (i == 3) return Comm.msg(502);
                    return Comm.msg(86);
                case eTipoElemento.AcuiferoDiscreto:
                    var lista = Listas.AcuifParCont.Where(o => o.CodElemento == this.CodElemento).ToList();
                    return lista[i].Nombre;
            }
            return "Desconocido";
        }
        /// <summary>
        /// Maps a flow control parameter to its control-parameter name. For the discrete aquifer,
        /// i−1 selects an entry of iPCF, which is already 0-based and so indexes the list in
        /// NombrePC directly. Three-level indices other than 0 and 1 fall through to an empty
        /// string.
        /// </summary>
        public string NombrePCF(int i)
        {
            switch ((eTipoElemento)tipoAcuifero)
            {
                case eTipoElemento.AcuiferoManantial:
                case eTipoElemento.AcuiferoDeposito:
                case eTipoElemento.AcuiferoMulti0:
                    return NombrePC(2);
                case eTipoElemento.Acuifero3Niveles:
                    if (i == 0)
                        return NombrePC(2);
                    if (i == 1)
                        return NombrePC(3);
                    break;
                case eTipoElemento.AcuiferoDiscreto:
                    return NombrePC(miAcuAut.iPCF[i - 1]);
            }
            return "";
        }

        /// <summary>
        /// For type 117 each entry is the 0-based control-parameter code of a flow control
        /// parameter, in xdPCF order. Other types get an array of zeros of length NumPCF.
        /// </summary>
        public int[] listaPCF()
        {
            int[] l = new int[NumPCF];
            switch (tipoAcuifero)
            {
                case 117:
                    int contador = 0;
                    foreach (var cad in miAcuAut.xdPCF)
                    {
                        l[contador++] = cad.CodParCont - 1;
                    }
                    break;
            }
            return l;
        }

        /// <summary>
        /// Same order as listaPCF, giving for each flow control parameter the 0-based elementary
        /// action tied to it. xdPCF keeps only entries with IAEDI &gt; 0, so Value is set.
        /// </summary>
        public int[] listaAE_DetrImp_en_PCF()
        {
            int[] l = new int[NumPCF];
            switch (tipoAcuifero)
            {
                case 117:
                    int contador = 0;
                    foreach (var cad in miAcuAut.xdPCF)
                    {
                        l[contador++] = cad.IAEDI.Value - 1;
                    }
                    break;
            }
            return l;
        }

        /// <summary>
        /// Builds the one sub-model matching tipoAcu and fixes the counts used by the other
        /// members. An unknown code throws here.
        /// </summary>
        public acuifero(int CodE, int tipoAcu)
        {
            tipoAcuifero = tipoAcu;
            CodElemento = CodE;

            String NOM = "acuifero.acuifero()";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    // Types 112 and 111 share the single-cell class, which is given its type code.
                    miAcuUni = new acuUnicelular(112);
                    miAcuUni.inicia(CodE);
                    numAE = 1;
                    numPC = 2;
                    numPCF = 1;
                    break;
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    miAcuMan = new acuUnicelular(tipoAcuifero);
                    miAcuMan.inicia(CodE);
                    numAE = 2;
                    numPC = 2;
                    numPCF = 1;
                    break;
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    miAcuDep = new acuDeposito();
                    miAcuDep.inicia(CodE);
                    numAE = 1;
                    numPC = 1;
                    numPCF = 0;
                    break;
                // numAE is not set for 113; get_nAE reads it from the multi-cell model.
                case 113:
                    miAcuPluri = new acuPluriCelular(CodE);
                    numPCF = 1;
                    numPC = 3;
                    break;
                // For 117 all counts stay 0 and the properties defer to the eigenvalue model.
                case 117:
                    miAcuAut = new autovalores(CodE);
                    break;
                case 114:
                    miAcu3n = new acu3niveles();
                    numAE = 1; numPC = 4;
                    numPCF = 3;
                    break;
                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

        /// <summary>
        /// Single-cell types use only vdi[0]. The eigenvalue model gets the whole array, laid out
        /// as one TamOpt-long series per flow control parameter. The deposit type (110) ignores
        /// vdi.
        /// </summary>
        public void nuevaOpt(int aT, float[] vdi)
        {

            String NOM = "acuifero.nuevaopt";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    miAcuUni.def_V0(aT, vdi[0]);
                    break;

                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    miAcuMan.def_V0(aT, vdi[0]);
                    break;

                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    miAcuDep.def_V0(aT);
                    break;

                case 113: //EAD.eTipoElemento.AcuiferoMulti0:
                    miAcuPluri.Def_V0(aT, vdi[0]);
                    break;

                case 114:
                    miAcu3n.Def_V0(aT, vdi[0]);
                    break;

                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    miAcuAut.Def_V0(aT, vdi);
                    break;

                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }

        }

        public void defineV0(float[] aV)
        {

            String NOM = "acuifero.defineV0";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    miAcuUni.def_VolIni(aV);
                    break;
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    miAcuMan.def_VolIni(aV);
                    break;
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    miAcuDep.def_VolIni(aV);
                    break;
                case 113: //EAD.eTipoElemento.AcuiferoMulti0:
                    miAcuPluri.def_VolIni(aV);
                    break;
                case 114: //EAD.eTipoElemento.Acuifero3Niveles:
                    miAcu3n.def_VolIni(aV);
                    break;

                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    miAcuAut.def_VolIni(aV);
                    break;

                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }

        }

        /// <summary>
        /// Single-cell and multi-cell models return their whole outflow whatever iPCF is. The
        /// three-level model passes the index on, so 0 is its base outlet. The eigenvalue model
        /// converts its result with Comm.m3dia_a_Hm3. For those last two a null index throws, since
        /// Value is read.
        /// </summary>
        public double[] get_PCF(int? iPCF = 0)
        {
            int nPasos = aqtOptimizador.Fechas.opt_num_pasos;
            var retVal = new Double[Math.Max(1, numPCF * nPasos)];

            String NOM = "acuifero.get_PC";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    return miAcuUni.get_Q();
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    return miAcuMan.get_Q();
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    retVal = new Double[Math.Max(1, nPasos)];
                    for (int i = 0; i < nPasos; i++) retVal[i] = 0.0;
                    return retVal;
                case 113: //EAD.eTipoElemento.AcuiferoMulti0:
                    return miAcuPluri.get_Q();
                case 114: //EAD.eTipoElemento.Acuifero3Niveles:
                    return miAcu3n.get_PC(iPCF.Value);
                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    return miAcuAut.get_PCF(iPCF.Value);
                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

        /// <summary>
        /// For single-cell and multi-cell types, index 0 gives the outflow and any other value
        /// gives the volume series. A null index also gives the volume, because null == 0 is false.
        /// </summary>
        public double[] get_PC(int? iPC = 0)
        {
            int nPasos = aqtOptimizador.Fechas.opt_num_pasos;
            var retVal = new Double[Math.Max(1, nPasos)];

            String NOM = "acuifero.get_PC";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    if (iPC == 0)
                        return miAcuUni.get_Q();
                    else
                    {
                        for (int i = 0; i < nPasos; i++)
                            retVal[i] = miAcuUni.get_V(i);
                        return retVal;
                    }
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    if (iPC == 0)
                        return miAcuMan.get_Q();
                    else
                    {
                        for (int i = 0; i < nPasos; i++)
                            retVal[i] = miAcuMan.get_V(i);
                        return retVal;
                    }
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    for (int i = 0; i < nPasos; i++)
                        retVal[i] = miAcuDep.get_V(i);
                    return retVal;
                case 113: //EAD.eTipoElemento.AcuiferoMulti0:
                    if (iPC == 0)
                        return miAcuPluri.get_Q();
                    else
                    {
                        for (int i = 0; i < nPasos; i++)
                            retVal[i] = miAcuPluri.get_V(i);
                        return retVal;
                    }
                case 114: //EAD.eTipoElemento.Acuifero3Niveles:
                    // A null index compares false and falls to the volume branch. For 0–3 the
                    // three-level model answers itself, 3 being its volume, and 4 or more also
                    // returns the volume.
                    if (iPC < 4)
                        return miAcu3n.get_PC(iPC.Value);
                    else
                    {
                        for (int i = 0; i < nPasos; i++)
                            retVal[i] = miAcu3n.get_V(i);
                        return retVal;
                    }
                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    // Here a null index throws, since Value is read.
                    return miAcuAut.get_PC(iPC.Value);
                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

        public int get_nAE()
        {
            String NOM = "acuifero.get_nAE";
            switch (tipoAcuifero)
            {
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                case 114:
                    return 1;
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    return 2;
                case 113:
                    return miAcuPluri.numAE;
                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    return miAcuAut.numAE;
                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

        /// <summary>
        /// Returns, for each flow control parameter, the 0-based elementary action tied to it. The
        /// deposit type has none and gets an empty array.
        /// </summary>
        public int[] get_aeDI()
        {
            int[] ae;
            if (tipoAcuifero == 110)
            {
                var retval = new int[0];
                return retval;
            }

            ae = new int[numPCF];
            String NOM = "acuifero.get_aeDI";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    ae[0] = 0;
                    break;
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    ae[0] = 1;
                    break;
                case 113:
                    // The multi-cell model ties its flow parameter to its last elementary action.
                    ae[0] = miAcuPluri.numAE - 1;
                    break;
                case 114:
                    // numPCF is 3 here, so the third entry also keeps its default 0.
                    ae[0] = 0;
                    ae[1] = 0;
                    break;
                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    // The model's own array is returned, not a copy, so writes by the caller
                    // change it.
                    return miAcuAut.iAEPCFDI;
                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }
            return ae;
        }

        /// <summary>
        /// The layout of aR depends on the model; the eigenvalue model reads one TamOpt-long series
        /// per elementary action.
        /// </summary>
        public void def_R(float[] aR)
        {

            String NOM = "acuifero.def_R";
            switch (tipoAcuifero)
            {
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    miAcuUni.def_R(aR);
                    break;
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    miAcuMan.def_R(aR);
                    break;
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    miAcuDep.def_R(aR);
                    break;

                case 113: //EAD.eTipoElemento.AcuiferoMulti0:
                    miAcuPluri.Def_R(aR);
                    break;

                case 114:
                    miAcu3n.Def_R(aR);
                    break;

                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    miAcuAut.Def_R(aR);
                    break;

                default:
                    throw new Exception("Tipo de modelo de acuífero " + tipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

        public void calcula1()
        {
            String NOM = "acuifero.calcula1";
            switch (tipoAcuifero)
            {
                case 111: //aqtAcuifero.eTipoElemento.AcuiferoManantial:
                    miAcuMan.calcula1();
                    break;
                case 112: //EAD.eTipoElemento.AcuiferoDeposito:
                    miAcuUni.calcula1();
                    break;
                case 110: //EAD.eTipoElemento.AcueiferoCD:
                    miAcuDep.calcula1();
                    break;
                case 113: //EAD.eTipoElemento.AcuiferoMulti0:
                    miAcuPluri.calcula1();
                    break;
                case 114: //EAD.eTipoElemento.Acuifero3Niveles:
                    miAcu3n.calcula1();
                    break;
                case 117: //EAD.eTipoElemento.AcuiferoDiscreto:
                    miAcuAut.calcula1();
                    break;
                default:
                    throw new Exception("Tipo de modelo de acuífero " + TipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

        /// <summary>
        /// Each model's double volume is narrowed to float. The eigenvalue model's get_V always
        /// gives 0.
        /// </summary>
        public float get_V(int t)
        {
            String NOM = "acuifero.get_V";
            switch (TipoAcuifero)
            {
                case eTipoElemento.AcuiferoDeposito:
                    return Convert.ToSingle(miAcuUni.get_V(t));
                case eTipoElemento.AcuiferoManantial:
                    double v = miAcuMan.get_V(t);
                    return Convert.ToSingle(v);
                case eTipoElemento.AcueiferoCD:
                    double retVal = 0.0;
                    retVal = miAcuDep.get_V(t);

                    return Convert.ToSingle(retVal);
                case eTipoElemento.Acuifero3Niveles:
                    return Convert.ToSingle( miAcu3n.get_V(t));
                case eTipoElemento.AcuiferoMulti0:
                    return Convert.ToSingle(miAcuPluri.get_V(t));
                case eTipoElemento.AcuiferoDiscreto:
                    return Convert.ToSingle(miAcuAut.get_V(t));
                default:
                    throw new Exception("Tipo de modelo de acuífero " + TipoAcuifero.ToString() + " no implementado en " + NOM);
            }
        }

    /// <summary>
    /// Totals the available volume from per-cell values. Single-cell types take v[0], the
    /// multi-cell type sums its nCeldas entries, and type 117 or any other code returns 0.
    /// </summary>
    public float calculaVolumen(float[] v)
    {
            float vol = 0;
            switch (tipoAcuifero)
            {
                case 110:
                case 111:
                case 112:
                case 114:
                    // un único tramo -> la disponibilidad es igual que el volumen en embalse
                    vol = v[0];
                    break;
                case 113:
                    for (int i = 0; i < miAcuPluri.nCeldas; i++)
                        vol += v[i];
                    break;
            }
            return vol;
    }
    }
}
