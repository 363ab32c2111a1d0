/*
 * Keeps the simulation calendar as static state shared by the whole program. Inicia reads the step
 * type and range from the scenario and computes the step count, the first step's position in its
 * year and the number of years. The other methods map the running counters paso_i, opt_i and
 * fecha_i to years, months and accumulation periods. Monthly-type runs (TipoPaso 0) derive dates
 * arithmetically from step numbers, while daily runs move fecha_i by DiasPaso days. siguiente or
 * siguientePaso advance the counters, and reinicia resets them and reloads the scenario.
 */
using MiraRa.CSV;
using System.Transactions;

namespace aqtOptimizador
{
  static public class Fechas   // clase con funciones auxiliares comunes a fechas
                               // esta clase estatica hace inexcusable declarar su cabecera
  {
    public static int TipoPaso = 0;     // del modelo. si sera mensual(0) o diario(1)
                                        // si sera Horario (2) el Paso es 1 hora
    public static bool iniciado = false;
    /// <summary>
    /// Zero-based position within the year of the first simulated step; Hid_paso_i_annio subtracts
    /// it to count from the start of the simulated year.
    /// </summary>
    public static int hid_paso1 = 9; // paso 0 es el 1 de enero
    public static int paso_1_Annio = 9; // para h=1, d=1 es 1 de enero -1; d=10 es 1 de enero +9

    public static DateTime fecha_1;
    static DateTime fecha_1_Hid;  // fecha en que inicia la simulacion
    public static DateTime fechaF;

    static int pasos_total;

    static int m12 = 12;
    static int pasosEnAnnio = 12;
    /// <summary>
    /// Accumulation periods per year; for monthly runs acum_PasosEnMes divides pasosEnAnnio by it,
    /// so 36 steps give 3 steps per period.
    /// </summary>
    public static int acum_PasosAnnio = m12;
    public static float DiasPaso = 30; // dias de cada paso
    public static int opt_num_pasos = 1;  //  numero de pasos a la vez, 
    public static int opt_num_pasos_salto = 1;

    public static int fecha_annio1;
    public static int numAnnios;

    public static int opt_i;   // contador de periodos de optimizacion
    public static int paso_i;  // contador de pasos totales
    public static DateTime fecha_i; // fecha de cada paso

    // para definir intervalos de escritura/acumulacion de resultados
    static int acum_mes1delPeriodo;

    /// <summary>
    /// Does nothing without a scenario, and any error reading it, such as a range that does not
    /// advance (message 136), is passed on to the caller. The step grouping is read before the
    /// range so that the trimming in FechasInicioFin uses it. For monthly runs, Escala 12 makes
    /// DiasPaso 360/12 = 30.
    /// </summary>
    public static void Inicia()
    {
      if (Listas.XdEscenario != null)
      {
        XD = Listas.XdEscenario;
        try
        {
          TipoPaso = XD.CodTiempo.GetValueOrDefault();
          if (aqtComunes.Comm.MiPrograma == ECodModelo.ECOPTI )
          {
            opt_num_pasos = XD.NumPOpt.GetValueOrDefault(1);
            opt_num_pasos_salto = XD.NumPSalto.GetValueOrDefault(1);
          }

          pasosEnAnnio = (int)XD.Escala;
          if (TipoPaso == 0)
          {
            PasosEnAnnio = (int)XD.Escala;
            FechasInicioFin(XD.PasoIni.Value, XD.AnyoIni.Value, XD.PasoFin.Value, XD.AnyoFin.Value);
          }
          else
          {
            DiasPaso = (int)XD.Escala;
            pasosEnAnnio = (int)(365 / DiasPaso);
            FechasInicioFin(XD.FechaIni.Value, XD.FechaFin.Value);
          }
          iniciado = true;
        }
        catch (Exception ){ throw; }
      }
    }
    public static  XDEscenario XD { get; set; }
    /// <summary>
    /// Steps are numbered from 1. With 12 steps per year, step 10 of year Y to step 9 of Y+2 gives
    /// paso_1_Annio 9 and 24 - 9 + 9 = 24 steps, which is 2 years. A non-advancing range or a step
    /// outside the valid range throws message 136.
    /// </summary>
    static void FechasInicioFin(int pasoIni, int AnnioIni, int  pasoFin, int AnnioFin)
    {
     
      if (AnnioFin < AnnioIni || (AnnioFin == AnnioIni && pasoIni >= pasoFin) ) 
        throw new Exception(aqtComunes.Comm.msg(136));
      if (pasoIni > pasosEnAnnio || pasoIni <1   || pasoFin > pasosEnAnnio ||pasoFin < 1)
        throw new Exception(aqtComunes.Comm.msg(136));
      paso_1_Annio = pasoIni -1;
      hid_paso1 = pasoIni-1;
      fecha_annio1 = AnnioIni;
      int pasostot = (AnnioFin - AnnioIni)* pasosEnAnnio -paso_1_Annio + pasoFin ;
      Pasos_total = pasostot;  
      numAnnios = Pasos_total / pasosEnAnnio;
      if (Pasos_total % pasosEnAnnio > 0) numAnnios += 1;
      if (opt_num_pasos < opt_num_pasos_salto) throw new Exception(aqtComunes.Comm.msg(43)); // salto no puede ser > porque no serian consecutivos 
      iniciado = true;
    }
    /// <summary>
    /// Counts whole steps including the last day, so a 90-day span with 10-day steps gives 9 steps.
    /// For blocks of 5 advancing by 2, 100 steps become (100-3)/2 = 48 blocks and 48*2+3 = 99
    /// steps, and fechaF moves to the last day covered.
    /// </summary>
    static void FechasInicioFin(DateTime fIni, DateTime fFin)
    {
      if (fFin <= fIni) throw new Exception(aqtComunes.Comm.msg(136));
      fecha_1 = fIni;
      fecha_1_Hid = fIni;
      fecha_i = fIni;
      fechaF = fFin;
      TimeSpan ts = fechaF - fecha_1;
      int dias = ts.Days + 1; // para sumar el ultimo día
      pasos_total=(int)(dias/ DiasPaso);
      // Overrides the count set in Inicia: with 7-day steps both give 52, but with 1-day steps
      // this gives 366 rather than 365.
      pasosEnAnnio = (int)(366 / DiasPaso);
      if (opt_num_pasos > 1)
      {
        int numbloques = (pasos_total - (opt_num_pasos - opt_num_pasos_salto)) / opt_num_pasos_salto;
        pasos_total = numbloques * opt_num_pasos_salto + (opt_num_pasos - opt_num_pasos_salto);
        fechaF = fecha_1.AddDays(Pasos_total * DiasPaso - 1);
      }
      fecha_annio1 = fecha_1.Year;
      DateTime dIniAnno= new DateTime(fecha_annio1, 1, 1);
      ts = fecha_1 - dIniAnno;
      paso_1_Annio =(int)(ts.Days/ DiasPaso);
      hid_paso1 = paso_1_Annio;
      numAnnios = Pasos_total / pasosEnAnnio;
      if (Pasos_total % pasosEnAnnio > 0) numAnnios += 1;
      if (opt_num_pasos < opt_num_pasos_salto) throw new Exception(aqtComunes.Comm.msg(43)); // salto no puede ser > porque no serian consecutivos 
      iniciado = true;
    }
    public static int pasoFin()
    {
      int paso_f = (paso_1_Annio+1 + pasos_total) % PasosEnAnnio-1;  // +10 son los del annio inicial y luego los del final
                                                             // si es multiplo de 30 estamos en paso 29  % 30 -1 da 0
      if (paso_f < 1) paso_f = PasosEnAnnio + paso_f; // el dltimo paso del annio anterior
      return paso_f-1;
    }
    /// <summary>
    /// With paso_1_Annio 9, 24 steps and 12 steps per year, this gives the start year plus 32/12,
    /// that is plus 2.
    /// </summary>
    public static int annioFin()
    {
      return fecha_annio1 + (paso_1_Annio + pasos_total - 1) / pasosEnAnnio;
    }

    public static int Pasos_total { get => pasos_total;
      set { if (value < 1) throw new Exception(aqtComunes.Comm.msg(44)); pasos_total = value; } }

    /// <summary>
    /// For monthly runs the setter computes DiasPaso by integer division, so 12 gives 30 and 52
    /// gives 6. For daily runs the value is days per step, at most 31, and pasosEnAnnio becomes 366
    /// divided by it. Values below 1 throw message 112.
    /// </summary>
    public static int PasosEnAnnio { get { 
        return pasosEnAnnio; }
      set { 
        if (value < 1) throw new Exception(aqtComunes.Comm.msg(112));
        if (TipoPaso == 0) {
          pasosEnAnnio = value; // mensual
          DiasPaso = 360 / pasosEnAnnio;
        }
        else
        {
          if (value > 31) throw new Exception(aqtComunes.Comm.msg(127));
          DiasPaso = value; // diario
          pasosEnAnnio = 366 / (int)DiasPaso;
        }
      } }
    /// <summary>
    /// With 36 steps per year this gives 3; daily runs give 31/DiasPaso, so 10-day steps give 3.
    /// </summary>
    public static int pasosEnMes()
    {
      if (TipoPaso == 0) return pasosEnAnnio / m12;
      else
      return (int)(31 / DiasPaso);
    }
    /// <summary>
    /// For monthly runs the target step is wrapped into the year only once and mapped through
    /// FechaDePasoAnnio to a 30-day-month calendar.
    /// </summary>
    public static DateTime Fecha_i(int mas = 0) // la fecha del paso en curso, mas (key) pasos
    {
      if (TipoPaso == 1) return fecha_i.AddDays(mas * DiasPaso);
      else
      {
        int aixo = fecha_annio(mas);
        int ik = paso_i_annio() + mas; // debe ser mayor o igual a cero
        if (ik >= pasosEnAnnio)  ik -= pasosEnAnnio;
        return FechaDePasoAnnio(ik, aixo);
      }
    }
    public static int fecha_annio(int n = 0)
    {
      if (TipoPaso == 0) return fecha_annio1 + (paso_1_Annio + paso_i + n) / pasosEnAnnio;
      else
      {
        return fecha_i.AddDays(n * DiasPaso).Year;
      }
    }
    /// <summary>
    /// With 36 steps per year, step 20 of the year gives 20*12/36 + 1 = 7.
    /// </summary>
    public static int fecha_mes(int iPaso=0)
    {
      if (TipoPaso == 0) {
        int mes = ((paso_i_annio() + iPaso) % Fechas.pasosEnAnnio) * Fechas.m12 / Fechas.pasosEnAnnio+1;
        if (mes == 0) mes = Fechas.m12;
        return mes;
      }
      else
      { return fecha_i.AddDays(iPaso * DiasPaso).Month; }
    }
    /// <summary>
    /// Monthly results are zero-based. Daily results are one-based through the ceiling, so day 15
    /// with 10-day steps gives 2, and for daily runs i is not used.
    /// </summary>
    public static int paso_i_annio(int i=0)
    {
      if (TipoPaso == 0) return (paso_1_Annio + paso_i + i) % pasosEnAnnio;
      else return (int)Math.Ceiling((double)fecha_i.DayOfYear / DiasPaso);
    }
    /// <summary>
    /// For daily runs this counts the steps left in the month including the current one: day 21 of
    /// a 31-day month with 5-day steps gives (31-21)/5 + 1 = 3.
    /// </summary>
    public static int PasosRestoMes(int i) // i = opt_num_pasos_anales -1
    {
      if (TipoPaso == 0)
      {
         return pasosEnMes() - paso_i_annio(i) % pasosEnMes();
      }
      else
      {
        // mes es el del opt_num_pasos_analisis
        DateTime fPaso = fecha_i.AddDays(i * DiasPaso);
        int pasosResto= (int)((DateTime.DaysInMonth(fPaso.Year, fPaso.Month) - fPaso.Day) / DiasPaso)+1;
        return pasosResto;
      }
    }

    /// <summary>
    /// With 12 steps per year, hid_paso1 9 and year position 2, the result is 2 - 9 + 12 = 5. Daily
    /// runs count whole steps since the latest anniversary of the start date.
    /// </summary>
    public static int Hid_paso_i_annio()
    //  {  en hidrologia el paso_i_annio es un ciclo completo
    //  no es el paso que siga a paso_i_annio normal
    {
      if (TipoPaso == 0)
      {
        int iaom = paso_i_annio() - hid_paso1; // restando dos pasos d hidrologia
        if (iaom < 0) iaom += pasosEnAnnio; // para octubre de agosto 9-7=2   4=dic 2= febrero
        return iaom;
      }
      else
      {
        // se busca la fecha 1 en el año de la fecha en curso
        DateTime f1;
        f1 = fecha_1_Hid.AddYears(fecha_i.Year - fecha_1_Hid.Year);
        if (f1 > fecha_i) f1 = f1.AddYears(-1);

        TimeSpan ts = fecha_i - f1;
        int dt =(int)(ts.Days / DiasPaso);

        return dt;
      }
    }
    /// <summary>
    /// Counts years from the first simulated step, not from calendar years.
    /// </summary>
    public static int Hid_Annio(int n=0)
    {
      int ic = paso_i + n * opt_num_pasos;
      return ic / PasosEnAnnio;
    }
    /// <summary>
    /// Reduces modulo 12, which matches the month only when there are 12 steps per year.
    /// </summary>
    public static int Hid_Mes_i(int imOpt)
    {
      int ic = Hid_paso_i_annio() + imOpt;
      ic = ic % pasosEnAnnio;
      return ic % 12;
    }

    /// <summary>
    /// Advances a whole optimisation jump and counts one window; siguientePaso moves one step and
    /// leaves opt_i alone. Only daily runs move fecha_i, because monthly dates derive from paso_i.
    /// </summary>
    public static int siguiente()
    {
      paso_i += opt_num_pasos_salto;
      if (TipoPaso == 1) fecha_i = fecha_i.AddDays(DiasPaso*opt_num_pasos_salto);
      opt_i++;
      return paso_i;
    }
    public static int siguientePaso()
    {
       paso_i ++;
      if (TipoPaso == 1) fecha_i = fecha_i.AddDays(DiasPaso);
       return paso_i;
    }
    /// <summary>
    /// For daily runs this compares the month of the step before the target with the month of the
    /// target step, and a target before fecha_1 counts as a month start.
    /// </summary>
    public static bool es1demes(int iPasoOptimizacion = 0)
    {
      if (TipoPaso == 0){
        if ((paso_i_annio() + iPasoOptimizacion) % acum_PasosEnMes() == 0) return true; // el numero de pasos diario de cada mes
      }
      else
      {
        DateTime fAnterior = fecha_i.AddDays((iPasoOptimizacion - 1) * DiasPaso);
        DateTime fActual = fecha_i.AddDays((iPasoOptimizacion)*DiasPaso);
        if (fActual < fecha_1) return true; // hidrologia crudo
        if (fAnterior.Month != fActual.Month) return true;
      }

      return false;
    }
    /// <summary>
    /// For 99 steps in windows of 5 advancing by 2, this gives (99-5)/2 + 1 = 48 windows.
    /// </summary>
    public static int opt_n()
    {
      int nPeriodos = (Pasos_total - opt_num_pasos) / opt_num_pasos_salto + 1;
      return nPeriodos;
    }
    public static int NumeroPasosPeriodoEscrituraResultados { get; set; }
    public static  bool esFinSimulacion { get=> (opt_i == opt_n() - 1); }

    public static  int mes1 {
      get
      {
        if (TipoPaso == 0) return (paso_1_Annio) / pasosEnMes() % 12 + 1;
        else return fecha_1.Month;
      }
    }
    static  int ContadorPasosParaEscrituraResultados = 0;
    /// <summary>
    /// Each call adds opt_num_pasos_salto to the counter, so it must be called once per window. It
    /// returns true when the counter reaches NumeroPasosPeriodoEscrituraResultados, then resets, or
    /// at the last window.
    /// </summary>
    public static bool esFinPeriodo()
    {
      ContadorPasosParaEscrituraResultados += opt_num_pasos_salto;
      if (ContadorPasosParaEscrituraResultados >= NumeroPasosPeriodoEscrituraResultados)
      {
        ContadorPasosParaEscrituraResultados = 0;
        return true;
      }
      else
     	 if (opt_i == opt_n() - 1) return true;
      else return false;
    }
    public static int acum_pasosTotal()
    {
      return pasos_total / acum_PasosEnMes();
    }
    /// <summary>
    /// Daily runs return the whole steps that fit in fecha_i's month, at least one.
    /// </summary>
    public static int acum_PasosEnMes(int iMes=0)
    {
      if (TipoPaso == 1) return Math.Max(1, (int)(DateTime.DaysInMonth(fecha_i.Year, fecha_i.Month) / DiasPaso));
      else return pasosEnAnnio / acum_PasosAnnio;
    }
    public static int acum_pasoEnAnnio() // 
    {
      return (acum_paso1() - 1 + acum_paso()) % acum_PasosAnnio + 1;
    }
    /// <summary>
    /// Daily runs given i return the months elapsed since the start month, wrapping at 12: a start
    /// in month 11 and a step in month 2 give 2 - 11 + 12 = 3.
    /// </summary>
    public static int acum_paso(int i = -1)
    {
      if (i < 0) return paso_i / acum_PasosEnMes();  // para uso con el numero del mes
      else  // se puede pedir el paso_i como argumento, 
            // y se obtiene su numero de mes de acumulacion
      {
                if (TipoPaso == 1)
                {
                    int di;
                    di = fecha_1.AddDays(i * DiasPaso).Month - fecha_1.Month;
                    if (di < 0) di += 12;
                    return di;
                }
                else return i / acum_PasosEnMes();
            }
    }
    /// <summary>
    /// For monthly runs the count is kept from the start of the calendar year. With 3 steps per
    /// period and paso_1_Annio 9, i = 2 gives 12 % 3 == 0, which is true.
    /// </summary>
    public static bool acum_esFinAcum(int i)
    { if (TipoPaso == 1)
      {
        bool esfin=false;
        int mesin = acum_paso(i);
        int das = acum_paso(i+1);
        if (das != mesin) esfin = true;
        return esfin;
      }
      else if ((i + 1 + paso_1_Annio) % acum_PasosEnMes() == 0) return true;
      else return false;
    }
    /// <summary>
    /// Counts from the first simulated step, so year boundaries fall at multiples of pasosEnAnnio
    /// after the start.
    /// </summary>
    public static bool acum_esFinAnni(int i)
    {
      if ((i + 1) % pasosEnAnnio == 0) return true;
      else return false;
    }
    public static int acum_Annio(int i)
    {
      return fecha_annio1 + i / pasosEnAnnio;
    }
    public static int acum_paso1()
    {
      return paso_1_Annio / acum_PasosEnMes() + 1;
    }


    /// <summary>
    /// Each call moves the start one step earlier and recounts years, keeping at least one year.
    /// </summary>
    public static void rk_revisa()
    {
      paso_1_Annio--;
      hid_paso1 = paso_1_Annio;
      numAnnios = Pasos_total / pasosEnAnnio;
      if (numAnnios * pasosEnAnnio < Pasos_total) numAnnios += 1;
      if (numAnnios < 1) numAnnios = 1;
    }

    /// <summary>
    /// Counters are cleared before Inicia, which recomputes the range from the scenario.
    /// </summary>
    public static void reinicia()
    {
      opt_i = 0;      paso_i = 0;
      ContadorPasosParaEscrituraResultados = 0;
      fecha_i = fecha_1;
      Inicia();
    }

    /// <summary>
    /// Monthly runs give "year/step" with a one-based step.
    /// </summary>
    public static string strFecha()
    {
      string s = "";
      if (TipoPaso == 0)
      {
        s =  $"{fecha_annio()}/{paso_i_annio() +1}";
      }
      else s = fecha_i.ToString("dd/MM/yyyy");
      return s;
    }

    public static int rkNSeries = 0;
    public static int rkiSerie = 0;

    /// <summary>
    /// Monthly series store a one-based step, converted here to the zero-based index.
    /// </summary>
    public static DateTime DefineFecha(XDSeriesTiempo d)
    {// extrae la fecha a partir de la serie de tiempo en formato año y (mes o dia)
      if (TipoPaso==0)
      {
        return FechaDePasoAnnio( (int)d.Paso - 1, (int)d.Annio);
      }
      else return (DateTime)d.Fecha;
    }

    /// <summary>
    /// Uses twelve 30-day months: with 36 steps per year, step 4 gives day 4*360/36 % 30 + 1 = 11
    /// and month 48/36 + 1 = 2. Days above 28 in month 2 are capped.
    /// </summary>
    public static DateTime FechaDePasoAnnio(int paso, int annio)
    {
      int d1 = paso * 360 / PasosEnAnnio%30 + 1;
      int mes = paso * 12 / PasosEnAnnio + 1;
      if (mes == 2 && d1 > 28) d1 = 28;
      return new DateTime(annio, mes, d1);
    }
  }
  /// <summary>
  /// Valores de Fechas.TipoPaso.
  /// </summary>
  public enum ETipoPaso { Anual = 0, Dia = 1 }
}
