using AutoMapper.Configuration.Annotations;
using System;

namespace MiraRa.CSV.resultados
{
    public class QS_Calidad
    {
        public string Fecha { get; set; }
        public int CodCont { get; set; }
        public string Contaminante { get; set; }
        public int CodElemento { get; set; }
        public string Elemento { get; set; }
        public decimal Valor { get; set; }
    }
    public class QS_CalidadFecha : QS_Calidad
    {
        [Ignore]
        public DateTime dtFecha {get => DateTime.Parse(Fecha); }
    }
    public class QS_CalidadPaso : QS_Calidad
    {
        [Ignore]
        public int Paso{ get => int.Parse(Fecha.Split('/')[0]); }
        [Ignore]
        public int Annio { get => int.Parse(Fecha.Split('/')[1]); }
        [Ignore]
        public int AnnioPaso { get => Annio*1000+ Paso; }
    }


}
