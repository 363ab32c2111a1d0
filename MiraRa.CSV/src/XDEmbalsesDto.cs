/*
 * Gives each reservoir a Dto and a typed model with the same fields and defaults. In
 * XDEmbalsesDto, series type fields such as maximum, minimum, target and initial volume,
 * evaporation and precipitation are plain integers. XDEmbalses holds them as eTipoDatoSerie.
 * Capacidad and Prioridad start at 1 in both, so a reservoir read without them gets unit capacity
 * and priority. The Def* flags have no initialiser and stay null until set. Seepage coefficients
 * and the aquifer link fields describe optional behaviour for the same element.
 */
using MiraRa;

namespace MiraRa.CSV
{ public class XDEmbalsesDto
{
        /// <summary>
        /// Element code that ties this reservoir row to its network element.
        /// </summary>
        public int CodElemento { get; set; }
        public double? VolumenMuerto { get; set; }
        public bool? DefVolumenMaximo { get; set; }
        public bool? DefVolumenMinimo { get; set; }
        public bool? DefEvaporacion { get; set; }
        public bool? DefFiltracion { get; set; }
        /// <summary>
        /// Defaults to 1, which keeps a non-zero capacity when none is given.
        /// </summary>
        public double Capacidad { get; set; } = 1;
        public int Prioridad { get; set; } = 1;
        /// <summary>
        /// Integer count or code kept as-is in both shapes, unlike the Tipo* fields that become
        /// enums.
        /// </summary>
        public int? VolumenesObjetivo { get; set; }
        public int? TipoVolumenMaximo { get; set; }
        public int? TipoVolumenMinimo { get; set; }
        public int? TipoVolumenObjetivo { get; set; }
        public int? TipoEvaporacion { get; set; }
        /// <summary>
        /// Coefficients A, B and C go together as the reservoir's seepage terms.
        /// </summary>
        public double? FiltracionCoeficienteA { get; set; }
        public double? FiltracionCoeficienteB { get; set; }
        public double? FiltracionCoeficienteC { get; set; }
        /// <summary>
        /// Aquifer code and elemental action code for the aquifer link; both null when there is
        /// none.
        /// </summary>
        public int? CodAcuifero { get; set; }
        public int? CodAccionElemental { get; set; }
        public double? CaudalMaximoSueltas { get; set; }
        /// <summary>
        /// Node that receives the reservoir's spills, null when none is given.
        /// </summary>
        public int? NudoVertidos { get; set; }
        public int? PrecipitacionEmbalse { get; set; }
        public int? TipoVolumenInicial { get; set; }

    }
    public class XDEmbalses
    {
        public int CodElemento { get; set; }
        public double? VolumenMuerto { get; set; }
        public bool? DefVolumenMaximo { get; set; }
        public bool? DefVolumenMinimo { get; set; }
        public bool? DefEvaporacion { get; set; }
        public bool? DefFiltracion { get; set; }
        public double Capacidad { get; set; } = 1;
        public int Prioridad { get; set; } = 1;
        public int? VolumenesObjetivo { get; set; }
        /// <summary>
        /// Typed form of TipoVolumenMaximo; null stays null instead of becoming the enum's zero
        /// value.
        /// </summary>
        public eTipoDatoSerie? TipoVolumenMaximo { get; set; }
        public eTipoDatoSerie? TipoVolumenMinimo { get; set; }
        public eTipoDatoSerie? TipoVolumenObjetivo { get; set; }
        public eTipoDatoSerie? TipoEvaporacion { get; set; }
        public double? FiltracionCoeficienteA { get; set; }
        public double? FiltracionCoeficienteB { get; set; }
        public double? FiltracionCoeficienteC { get; set; }
        public int? CodAcuifero { get; set; }
        public int? CodAccionElemental { get; set; }
        public double? CaudalMaximoSueltas { get; set; }
        public int? NudoVertidos { get; set; }
        /// <summary>
        /// Kept as eTipoDatoSerie here and as int in the Dto, like the other series type fields.
        /// </summary>
        public eTipoDatoSerie? PrecipitacionEmbalse { get; set; }
        public eTipoDatoSerie? TipoVolumenInicial { get; set; }

    }
}
