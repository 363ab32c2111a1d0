/*
 * Tracks the start, end and current simulation time for series generation, either as calendar
 * dates or as year-and-step pairs, chosen by the scenario's time code. Each value has a private
 * backing property that is used in Autonomo mode. In Sincrono mode the getters read the
 * optimiser's calendar instead and the setters do nothing. InicializaFechas loads the scenario
 * settings and starts the optimiser calendar, IniciaPeriodo moves the current position to the
 * start, and siguiente advances it.
 */
using MiraRa.CSV;
using System;
using static aqtOptimizador.Fechas;

namespace aqt.GeneradorSeries {
  public delegate void CalculandoPasoTiempoEventHandler(int iPaso, int nPasos, string descriptor = "");

  internal static class SFechas {
    private static DateTime _FechaInicio { get; set; }
    internal static DateTime FechaInicio {
      // In step mode the date is always rebuilt from Paso1 and Annio1, so it follows whichever
      // source those read.
      get => ModoTiempo == eModoTiempo.fechas ?
        ModoTrabajo == eModoTrabajo.Sincrono ? fecha_1 : _FechaInicio
      : FechaDePasoAnnio(Paso1, Annio1);
      // The value is stored only in Autonomo mode; in Sincrono mode the assignment is dropped
      // without notice.
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _FechaInicio = value; }
    }
    internal static DateTime FechaFin {
      get => ModoTiempo == eModoTiempo.fechas ?
        ModoTrabajo == eModoTrabajo.Sincrono ? fechaF : _FechaFin
      : FechaDePasoAnnio(PasoFin, AnnioFin);
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _FechaFin = value; }
    }
    private static DateTime FechaDePasoAnnio(int paso, int annio) {
      return aqtOptimizador.Fechas.FechaDePasoAnnio(paso, annio);
    }
    private static DateTime _FechaFin { get; set; }
    private static int _Annio1 { get; set; }
    private static int _Paso1 { get; set; }
    internal static int Annio1 {
      get => ModoTrabajo == eModoTrabajo.Sincrono ? fecha_annio1 : _Annio1;
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _Annio1 = value; }
    } //año de inicio; también con fechas
    internal static int Paso1 {
      get => ModoTrabajo == eModoTrabajo.Sincrono ? paso_1_Annio : _Paso1;
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _Paso1 = value; }
    } //solo para series temporales en años y pasos
    private static int _AnnioFin { get; set; }
    private static int _PasoFin { get; set; }
    internal static int AnnioFin {
      get => ModoTrabajo == eModoTrabajo.Sincrono ? aqtOptimizador.Fechas.annioFin() : _AnnioFin;
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _AnnioFin = value; }
    } //año final; también con fechas
    internal static int PasoFin {
      get => ModoTrabajo == eModoTrabajo.Sincrono ? aqtOptimizador.Fechas.pasoFin() : _PasoFin;
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _PasoFin = value; }
    } //solo para series temporales en años y pasos
    private static DateTime _Fecha_i { get; set; }
    internal static DateTime Fecha_i {
      get => ModoTiempo == eModoTiempo.fechas ? 
        ModoTrabajo == eModoTrabajo.Sincrono ? fecha_i : _Fecha_i
        : FechaDePasoAnnio(Paso_i, Annio_i);
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _Fecha_i = value; }
    }

    /// <summary>
    /// Gives the date ipasoopt steps past the current position without moving it. In date mode this
    /// is Fecha_i plus IntervaloDias days per step. In step mode, with Paso_i 10, ipasoopt 5 and 12
    /// steps per year, c is Annio_i + 1 and d is 3.
    /// </summary>
    internal static DateTime FechaEnCurso(int ipasoopt) {
      int c, d;
      if (ModoTiempo == eModoTiempo.fechas)
        return Fecha_i.AddDays(IntervaloDias * ipasoopt);
      else{
        c = Annio_i + (Paso_i + ipasoopt) / PasosEnAnnio;
        d = (Paso_i + ipasoopt) % PasosEnAnnio;
        return FechaDePasoAnnio(d, c);
      }

    }
    private static int _Annio_i { get; set; }
    private static int _Paso_i { get; set; }
    internal static int Annio_i {
      get => ModoTrabajo == eModoTrabajo.Sincrono ? fecha_annio(0) : _Annio_i;
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _Annio_i = value; }
    } //solo para series temporales en años y pasos
    internal static int Paso_i {
      get => ModoTrabajo == eModoTrabajo.Sincrono ? paso_i_annio() : _Paso_i;
      set { if (ModoTrabajo == eModoTrabajo.Autonomo) _Paso_i = value; }
    } //solo para series temporales en años y pasos
    private static int IntervaloDias { get; set; }
    private static int IntervaloPasos { get; set; }
    /// <summary>
    /// The number of steps siguiente advances at a time; it is always 1 when working autonomously.
    /// </summary>
    internal static int opt_num_pasos { get => ModoTrabajo == eModoTrabajo.Sincrono ? aqtOptimizador.Fechas.opt_num_pasos : 1; }
    /// <summary>
    /// Falls back to a single series when the simulation count is null, zero or negative.
    /// </summary>
    internal static int NSeries => Listas.XdEscenario.RKNumeroSimulaciones > 0 ? Listas.XdEscenario.RKNumeroSimulaciones.Value : 1;
    internal static eModoTrabajo ModoTrabajo { get; set; } = eModoTrabajo.Autonomo;
    internal static int NumPasos { get => aqtOptimizador.Fechas.Pasos_total; }
    /// <summary>
    /// Casts the scenario's time code to the enum, where pasos is 0 and fechas is 1.
    /// </summary>
    internal static eModoTiempo ModoTiempo => (eModoTiempo)Listas.XdEscenario.CodTiempo.Value;

    internal static void InicializaFechas() {
      if (Listas.XdEscenario.CodTiempo == (int)eModoTiempo.pasos) {
        _Annio1 = Listas.XdEscenario.AnyoIni.Value;
        // The scenario's steps are 1-based and are stored 0-based, so step 1 becomes 0.
        _Paso1 = Listas.XdEscenario.PasoIni.Value-1;
        _AnnioFin = Listas.XdEscenario.AnyoFin.Value;
        _PasoFin = Listas.XdEscenario.PasoFin.Value-1;
        IntervaloPasos = Listas.XdEscenario.Escala.Value;
      } else {
        _FechaFin = Listas.XdEscenario.FechaFin.Value;
        _FechaInicio = Listas.XdEscenario.FechaIni.Value;
        _Annio1 = _FechaInicio.Year;
        _AnnioFin = _FechaFin.Year;
        IntervaloDias = Listas.XdEscenario.Escala.Value;
      }
      // The scenario values must be stored before IniciaPeriodo runs, because it copies the start
      // into the current position.
      aqtOptimizador.Fechas.Inicia();
      IniciaPeriodo();
    }
    internal static void IniciaPeriodo() {
      if (Listas.XdEscenario.CodTiempo == (int)eModoTiempo.pasos) {
        Paso_i = Paso1;
        Annio_i = Annio1;
      } else {
        Fecha_i = FechaInicio;
      }
    }
    /// <summary>
    /// Moves the current position on by opt_num_pasos steps.
    /// </summary>
    internal static void siguiente() {
      if (ModoTiempo == eModoTiempo.pasos) {
        Paso_i+=opt_num_pasos;
        // Wraps past the year end once: with 12 steps per year, step 11 plus 1 becomes step 0 of
        // the next year.
        if (Paso_i >= PasosEnAnnio) {
          Paso_i -= PasosEnAnnio;
          Annio_i++;
        }
      }
      else Fecha_i = FechaEnCurso(opt_num_pasos);
    }
  }
  public enum eModoTiempo { pasos, fechas};
  public enum eModoTrabajo { Sincrono, Autonomo};
}
