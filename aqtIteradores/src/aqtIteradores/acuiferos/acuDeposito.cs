/*
 * Models an aquifer as a tank with no outflow. inicia sizes the arrays to the step count, and
 * calcula1 then adds each step's input in R to the previous volume, starting from V0.
 */
using aqtComunes;

namespace aqtIteradores.acuiferos
{
 public class acuDeposito
  {
    private int
  tipoAcuifero, // tipo de acuífero
  CodElemento,	// Código del Embalse (Acuífero)
    TamOpt;					// tamaño del vector de valores.
  
    private string[] nombrePC;

  public double V0;					// Volumen del embalse en el instante anterior
  private double[] V;		// Volumen del embalse en cada instante
  private double[] R;	// Volumen de aportaciones del embalse en cada instante. Hay uno por cada apertaciones+bombeos
  public double get_V(int t) { return V[t]; } 
  
  public acuDeposito()
  {
    tipoAcuifero = 110;
    V0 = 0;
    nombrePC = new string[1];
    nombrePC[0] = Comm.msg(500);
  }
  public int TipoAcuifero() {return tipoAcuifero;}
  public int inicia (int CodE )
  {
    CodElemento = CodE;
    TamOpt = aqtOptimizador.Fechas.opt_num_pasos;
    V = new double[TamOpt];
    R = new double[TamOpt];
    for (int i=0;i<TamOpt;i++)  V[i] = R[i] = 0.0;
	return 0;
  }
  public void calcula1()
  {
      double VP;
      double Vm = V0;
      for (int i = 0; i < TamOpt; i++)
      {
          VP = Vm;
          // For example, V0 5 and R [1, -2] give V [6, 4]; negative inputs lower the volume with
          // no floor.
          Vm = VP + R[i];
          V[i] = Vm;
      }
  }
  /// <summary>
  /// Makes the next calcula1 start from the volume computed at step ipaso.
  /// </summary>
  public void def_V0(int ipaso) { V0 = V[ipaso]; }
  public void def_VolIni(float[] aV) { V0 = aV[0]; }
  public void def_R(float[] aR)
  {
      for (int j = 0; j < TamOpt; j++) R[j] = aR[j];
  }
  public string dame_nomPC(int i) { return nombrePC[i]; }
}
}
