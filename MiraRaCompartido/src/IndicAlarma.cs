/*
 * Plain data holder for per-element indicator settings: element and scenario codes, a name, and
 * several integer type and count fields. All are nullable, so any of them may be left unset.
 */
namespace MiraRa.Compartido
{
    /// <summary>
    /// Clase para los indicadores por elemento
    /// </summary>
    public class IndicAlarma
    { 

        public int? CodElemento { get; set; }

        public int? CodEscenario { get; set; }

        public string? gtNombre { get; set; }

        public int? tipoCurva { get; set; }

        public int? tipoElemento { get; set; }

        public int? tipoAccion { get; set; }

        public int? mesesAportacion { get; set; }

        public IndicAlarma()
        { 
        }
    }
}
