/*
 * Models an aquifer as several independent linear-reservoir cells, one per eigenvalue, whose
 * discharges add up to the aquifer outflow. ValidaDatos runs after xdAlfas, xdAE and xdMatrixB are
 * loaded; it sizes the arrays, scales each alfa to the step length and builds matrix B, which
 * splits every elementary action among the cells. Def_R loads the action series, and Def_V0ini or
 * def_VolIni set the starting volumes. calcula1 then runs each cell step by step and stores
 * per-cell volumes, inputs and discharges, and Def_V0 restarts from a computed step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraRa.CSV;
using aqtComunes;

namespace aqtIteradores.acuiferos
{
    public class acuPluriCelular
  {  //acuífero como modelo de depósito de varias celdas, acoplado mediante auto-valores...
   public int tipoAcuifero, // tipo de acuífero
	  CodElemento;	// Código del Embalse (Acuífero)
   private  int
    TamOpt,					// tamaño del vector de valores #pasos
    pasosEnMes;
   public int nCeldas,  // numero de celdas del acuífero
	  numAE;// numero de Acciones Elementales: entradas al acuifero. apertaciones+bombeos + lluvia
   public int iCeldaRapida;   // indice de la celda con agotamiento más rápido
   public double[] V0;  // Volumen del embalse en el instante anterior (por CPs)
   public double[] V;      // Volumen en cada instante (por CPs)
   public double[] Q;         // Volumen de descargas del embalse en cada instante
     /* vectores agregados en que el instante anterior es último instante válido */
   public double[] R;   // Volumen de acciones elementales en cada instante.
                     // serán cada una de las aportaciones+lluvia
                     // el orden será primero la aportaciones + las bombeos T y al fin del vector Lluvia
   /* vectores CPs en que el instante anterior es  el mismo instante */
   private double[] Vi;   // Vols de las celdas independientes para celdas independientes
   private double[] Qi;   // Demandas de las celdas indep para celdas indep
   private double[] Ri;// Regimen natural de las celdas indep para celdas indep
   /* definición de vectores que se valoran para cada experimento */
   private double[] alfa; // alfa, ealfa y unoealfa se toman de aquí
   /* la matriz B es: por columna una acción elemental y por fila una celda
   aunque así no representa ninguna aceleración, proporciona la mejor legibilidad escrita*/
   private double[] ealfa;
   private double[] unoealfa;

   public double[] B;  // Matriz de adap.de autov. a celda. Valor / (1/m). DCELDA por columnas

	/// <summary>
	/// TamOpt is read from Fechas here, so the step count must be set before construction.
	/// </summary>
	public acuPluriCelular(int codE) { tipoAcuifero = 113; CodElemento = codE;
                                        TamOpt = aqtOptimizador.Fechas.opt_num_pasos; }

  public List<XD_AcuifAlfas> xdAlfas { get; internal set; }
  public List<XD_AcuifAccElem> xdAE { get; internal set; }
  public List<XD_AcuifMatrizCoef> xdMatrixB { get; internal set; }

  internal void ValidaDatos()
  {
      //se supone que las matrices ya están cargadas
      nCeldas = xdAlfas.Count;
      // Reserves one action beyond the listed ones for rain, which is always the last column of B
      // and the last series of R.
      numAE = xdAE.Count+1;
      if (nCeldas <= 0)
      {
          miConsola.WriteLine($"Error en parámetros alfa de acuífero autovalores {CodElemento}");
          throw new Exception("Error cargando datos acuíferos.");
      }
      if (numAE <= 1)
      {
          miConsola.WriteLine($"Error en definición de acciones elementales de acuífero autovalores {CodElemento}");
          throw new Exception("Error cargando datos acuíferos.");
      }

      V = new double[TamOpt];
      Q = new double[TamOpt];
      R = new double[TamOpt * numAE];
      Vi = new double[TamOpt * nCeldas];
      Qi = new double[TamOpt * nCeldas];
      Ri = new double[TamOpt * nCeldas * numAE];

      for (int i = 0; i < (TamOpt * nCeldas); i++) Ri[i] = Qi[i] = Vi[i] = 0;

      alfa = new double[nCeldas];
      ealfa = new double[nCeldas];
      unoealfa = new double[nCeldas];

      B = new double[numAE * nCeldas];
      V0 = new double[nCeldas];
      iCeldaRapida = 0;
      for (int iC = 0; iC < nCeldas; iC++)
      {
          // For example, Valor 0.01 and 0.05 with DiasPaso 30 give alfa 0.3 and 1.5, so cell 1
          // becomes iCeldaRapida.
          alfa[iC] = xdAlfas[iC].Valor * aqtOptimizador.Fechas.DiasPaso;
          ealfa[iC] = Math.Exp(-alfa[iC]);
          unoealfa[iC] = 1 - ealfa[iC];
          if (alfa[iC] > alfa[iCeldaRapida]) iCeldaRapida = iC;
          // Coefficients for cell iC come from rows with IndiceAutovalor iC + 1, ordered by
          // CodAEoPC; rows beyond numAE - 1 are ignored, and too few rows throw.
          var Bs = xdMatrixB.FindAll(o => o.IndiceAutovalor == iC + 1).OrderBy(o => o.CodAEoPC).ToList();
          if (Bs.Count < (numAE-1)) //numae es igual a las acciones elementales de pegar bombeos/aportacione +lluvia
          {
              miConsola.WriteLine($"Error en datos acciones elementales de acuífero pluricelular {CodElemento} celda {iC + 1}");
              throw new Exception("Error cargando datos acuíferos.");
          }
          for (int iCAE = 0; iCAE < numAE-1; iCAE++)
          {
              B[iC * numAE + iCAE] = Bs[iCAE].Valor;
          }
      }
      //Metemos valores para la lluvia
      int lluvia = numAE - 1;
      for (int iCeldas = 0; iCeldas < nCeldas; iCeldas++)
      {
          int i2 = iCeldas * numAE + lluvia;
          B[i2] = 0;
          // Sends all rain into the fastest-draining cell only.
          if (iCeldas == iCeldaRapida) B[i2] = 1;
      }
  }
  public void calcula1()
  {
      double VP;

      for (int i = 0; i < TamOpt; i++) { Q[i] = 0; V[i] = 0; }

      for (int iC = 0; iC < nCeldas; iC++)
      {
          double vAccs, r, rm;
          double VPCi = V0[iC];
          for (int i = 0; i < TamOpt; i++)
          {
              VP = VPCi;
              vAccs = r = rm = 0;
              for (int iCAE = 0; iCAE < numAE; iCAE++)
              {
                  // R is stored series by series (action × TamOpt + step) and B cell by cell (cell
                  // × numAE + action), so this is the share of action iCAE that reaches cell iC.
                  double VCi = R[iCAE * TamOpt + i] * B[iC * numAE + iCAE];
                  rm += VCi / alfa[iC] * unoealfa[iC];
                  vAccs += VCi;
                  Ri[iC * TamOpt * numAE + iCAE * TamOpt + i] = VCi;
              }
              // Uses the same recession as a single cell: alfa 0.3, VP 10 and input 3 give 10 ×
              // 0.7408 + 3 / 0.3 × 0.2592 = 10.
              VPCi = VP * ealfa[iC] + rm;
              Vi[iC * TamOpt + i] = VPCi;
              V[i] += VPCi;
              // Cell discharge is storage drop plus input, 10 - 10 + 3 = 3, added into Q[i]; Q was
              // zeroed first because every cell adds to it.
              r = VP - VPCi + vAccs;
              Qi[iC * TamOpt + i] = r;
              Q[i] += r;
          }
      }
  }
  public double[] get_Q() { return Q; }
  public void Def_V0ini (int i, double aV0) { V0[i] = aV0;}
  public void Def_V0(int ipaso, float vdi) {
      for (int i = 0; i < nCeldas; i++) {
		  V0[i] = Vi[i * TamOpt + ipaso];
          // Takes vdi only from the fastest cell, the same cell that receives the rain.
          if (i == iCeldaRapida) V0[i] -= vdi;
      }
  }
  public void Def_R(float[] aR)
  {
      for (int i = 0; i < TamOpt; i++)
      {
          for (int j = 0; j < numAE; j++)
          {
              R[j * TamOpt + i] = aR[j * TamOpt + i];
          }
      }
  }
		internal void def_VolIni(float [] aV)
        {
            // A length mismatch leaves V0 unchanged and raises no error.
            if (aV.Length != V0.Length) return;
            for (int i = 0; i < nCeldas; i++) V0[i] = aV[i];
        }
  internal double get_V(int t) { return V[t]; }

}
}
