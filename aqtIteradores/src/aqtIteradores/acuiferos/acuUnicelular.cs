/*
 * Simulates one aquifer cell as a linear reservoir with recession constant alfa. Set Alfa and call
 * inicia, load the inputs with def_R and a starting volume, then calcula1 fills the volume V and
 * discharge Q for each step. def_V0(ipaso, vdi) restarts from a computed step's volume less vdi.
 */
using System;
using aqtComunes;

namespace aqtIteradores.acuiferos
{
  
 public class acuUnicelular
  {
  private int
	  tipoAcuifero, // tipo de acuífero
	  CodElemento,	// Código del Embalse (Acuífero)
    TamOpt,					// tamaño del vector de valores.
    numAE;			// numero de Acciones Elementales
  
  private string[] nombrePC;

  /// <summary>
  /// Alfa must be positive; the setter precomputes e^-alfa and 1 - e^-alfa, which every step uses.
  /// </summary>
  public double Alfa { set { alfa = value;
                             if (alfa <=0) throw new Exception(Comm.msg(60));
                             ealfa = Math.Exp(-alfa);
                             unoealfa = 1 - ealfa; } }
  public double V0;					// Volumen del embalse en el instante anterior
  private double[] V;		// Volumen del embalse en cada instante
  private double[] Q;					// Volumen de descargas del embalse en cada instante
  private double[] R;	// Volumen de aportaciones del embalse en cada instante. Hay uno por cada apertaciones+bombeos
  private double
    /* alfa = const. de recesión 1/tiempo (=0 en depósito)
       ealfa = factor de recesión (e^alfa) 
       unoealfa = (1 - factor de recesión) */
    alfa, ealfa, unoealfa;
  public void def_V0(float aV) { V0 = aV; }
  public double get_V(int t) { return V[t]; } 
  private double get_Q(int t){return Q[t];}
  public double[] get_Q() { return Q; }
  
  public acuUnicelular(int t=112)
  {
    tipoAcuifero = t;
    V0 = 0;
    nombrePC = new string[2];
    nombrePC[0] = Comm.msg(500);
    nombrePC[1] = Comm.msg(501);
  }
  public int inicia (int CodE )
  {
    CodElemento = CodE;
    TamOpt = aqtOptimizador.Fechas.opt_num_pasos;
    V = new double[TamOpt];
    Q = new double[TamOpt];
    // Type 112 takes one input series; any other type reserves two, stored one after the other in
    // R.
    if (tipoAcuifero == 112)
    {
		numAE = 1;
		R = new double[TamOpt];
    }
	else
	{
		numAE = 2;
		R = new double[2*TamOpt];
    }
    for (int i=0;i<TamOpt;i++)
    {
      V[i] = Q[i] = R[i] = 0.0;
    }
	if (tipoAcuifero == 111)
	{
		for(int i=0;i<TamOpt;i++) R[TamOpt + i] = 0;
	}
	return 0;
  }
  public void calcula1()
  {
      double  VP;
      double Vm = V0;
      for (int i = 0; i < TamOpt; i++)
      {
          VP = Vm;
          
		  // For example, with alfa 0.1, VP 100 and R 10, Vm = 100 × 0.9048 + 10 / 0.1 × 0.0952 ≈
		  // 100, the steady volume R / alfa.
		  Vm = VP * ealfa + ((R[i] / alfa) * unoealfa );
          if (tipoAcuifero == 111)
              Vm += R[TamOpt + i];
		  V[i] = Vm;

          // Discharge closes the balance as storage drop plus input, here 100 - 100 + 10 = 10.
          Q[i] = VP - Vm + R[i];
          if (tipoAcuifero == 111)
              Q[i] += R[TamOpt + i];
      }
  }
  
  public void def_V0(int ipaso, float vdi) { V0 = V[ipaso] - vdi;}
  public void def_VolIni(float[] aV) { V0 = aV[0];}
  public void def_R(float[] aR)
  {
      for (int i = 0; i < numAE; i++)
          for (int j = 0; j < TamOpt; j++)
              R[i * TamOpt + j] = aR[i * TamOpt + j];
  }


}
}
