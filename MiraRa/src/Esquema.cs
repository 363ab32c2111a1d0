/*
 * Holds one schematic element as four get/set properties: its element type, a numeric code, a name
 * and a screen number, with no validation or logic.
 */
using MiraRa.CSV;
namespace MiraRa._2021
{
    /// <summary>
    /// The parameterless constructor leaves the name null and the numbers zero until they are set.
    /// </summary>
    public class Esquema
	{
		private eTipoElemento _TipoElemento;

		private int _CodigoElemento;

		private string _NombreElemento;

		private int _NumeroPantallaElemento;

		public Esquema()
		{
		}

		public eTipoElemento TipoElemento
		{
			get
			{
				return _TipoElemento;
			}
			set
			{
				_TipoElemento = value;
			}
		}

		public string NombreElemento
		{
			get
			{
				return _NombreElemento;
			}
			set
			{
				_NombreElemento = value;
			}
		}

		public int CodigoElemento
		{
			get
			{
				return _CodigoElemento;
			}
			set
			{
				_CodigoElemento = value;
			}
		}

		public int NumeroPantallaElemento
		{
			get
			{
				return _NumeroPantallaElemento;
			}
			set
			{
				_NumeroPantallaElemento = value;
			}
		}
	}
}
