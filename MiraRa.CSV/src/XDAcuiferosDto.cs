/*
 * The flat mapping counterpart of XDAcuiferos: its eTipoDatoSerie members become nullable ints,
 * ManantialDatosAforado starts at 2, and it has no computed members.
 */
using AutoMapper.Configuration.Annotations;
using Textos;

namespace MiraRa.CSV
{
    public class XDAcuiferosDto
    {
        public int CodElemento { get; set; }
        public double? ControlBombeoUmbral { get; set; }
        public int? ControlBombeoParametro { get; set; } = 0;
        public double? Alfa { get; set; }
        public int? ManantialDatosAforado { get; set; } = 2;
        public int? TipoVolumenInicial { get; set; }
    }
}
