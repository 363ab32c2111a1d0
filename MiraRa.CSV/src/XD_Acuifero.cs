/*
 * Aquifer data rows keyed by CodElemento: eigenvalue alphas, elemental actions and control
 * parameters. The action and parameter codes here are the ones that other rows refer to.
 */
using CsvHelper.Configuration.Attributes;
using MiraRa;

namespace MiraRa.CSV
{ 

    /// <summary>
    /// Matriz_Alfas_AHER
    /// </summary>
    public class XD_AcuifAlfas
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Eigenvalue index, with Valor as that index's alpha for the aquifer.
        /// </summary>
        public int IndiceAutovalor { get; set; }
        public double Valor { get; set; }
    }

    /// <summary>
    /// Acuiferos_Acciones_Elementales
    /// </summary>
    public class XD_AcuifAccElem
    {
        public int CodElemento { get; set; }
        public int CodAcElem { get; set; }
        public string Nombre { get; set; }
    }

    /// <summary>
    /// Acuiferos_Parámetros_Control
    /// </summary>
    public class XD_AcuifParCont
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Control parameter code within this aquifer, the code referred to elsewhere as
        /// CodParCont.
        /// </summary>
        public int CodParCont { get; set; }
        public string Nombre { get; set; }
        public int? IAEDI { get; set; }
    }

}
