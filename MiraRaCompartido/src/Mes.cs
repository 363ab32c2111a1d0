/*
 * Pairs a calendar month number with a display name, and keeps one shared list of the twelve
 * months in water-year order, October first.
 */
using System.Collections.Generic;
using Textos;

namespace MiraRa.Compartido
{
    /// <summary>
    /// Meses da un mes de forma corta
    /// </summary>
    public class Mes
    {
        public int Numero { get; set; }

        public string Nombre { get; set; }

        public Mes()
        {

        }

        public Mes(int numero, string nombre)
        {
            this.Numero = numero;
            this.Nombre = nombre;
        }

        /// <summary>
        /// Numbers are calendar months while positions follow the water year, so month m sits at
        /// index (m + 2) % 12: October at 0, January at 3, September at 11. The list has a public
        /// setter, so replacing it affects every user.
        /// </summary>
        public static List<Mes> Meses { get; set; }= new()
        {
            new Mes(10, TX.Octubre),
            new Mes(11, TX.Noviembre),
            new Mes(12, TX.Diciembre),
            new Mes(1, TX.Enero),
            new Mes(2, TX.Febrero),
            new Mes(3, TX.Marzo),
            new Mes(4, TX.Abril),
            new Mes(5, TX.Mayo),
            new Mes(6, TX.Junio),
            new Mes(7, TX.Julio),
            new Mes(8, TX.Agosto),
            new Mes(9, TX.Septiembre)
        };

    }
}
