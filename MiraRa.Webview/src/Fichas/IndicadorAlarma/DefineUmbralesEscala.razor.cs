/*
 * Edits an alarm indicator's threshold series, stored as rows in the shared
 * Listas.XdSeriesMensualMedio list, where each series is numbered by Cod2TipoDato from 1 and holds
 * one value per period month. On every parameter set, the period scale is fixed, the matching rows
 * are grouped into Umbrales2 by series number and sorted by month, and any missing series or
 * months are created before the table renders. With iARestriccion present, the rows are correction
 * rows keyed by its CodCorreccion and there is one series per state of the indicator. Otherwise
 * Indice picks lower or upper rows, and the up-down input adds or deletes whole series.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using MiraRa.CSV;

using Textos;
using static Textos.TX;
namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
	public class DefineUmbralesEscala : ComponentBase
	{
		[Parameter] public XDIndicAlarma Indicador { get; set; } = null!;
		[Parameter] public int Indice { get; set; }				// 0-Inferiores, 1-Superiores
		[Parameter] public XD_IARestricciones? iARestriccion { get; set; } = null!;

		private int numUmbrales { get; set; } = 0;
		/// <summary>
		/// A larger value appends series numbered from the old count plus one; a smaller value
		/// deletes the series at zero-based positions from value to old count minus one. For
		/// example, going from 3 to 1 deletes Umbrales2[1] and Umbrales2[2]. Both paths regroup
		/// through CargaUmbrales before the backing field is stored.
		/// </summary>
		private int NumUmbrales
		{
			get => numUmbrales;
			set
			{
				if (value > numUmbrales)
				{
					for (var i = numUmbrales; i < value; i++)
					{
						AddSerie(i + 1);
					}
					CargaUmbrales();
				}
				else if (value < numUmbrales)
				{
					for (var i = value; i < numUmbrales; i++)
					{
						BorraSerie(i);
					}
					CargaUmbrales();
				}
				numUmbrales = value;

				base.OnInitialized();
				// Re-marks a present restriction's Calculo as Umbral, then queues a re-render
				// through InvokeAsync so the changed rows appear.
				OnInitialized();
				InvokeAsync(() => StateHasChanged());
			}

		}
		private int NumDatos { get; set; }
		private string[] TitMeses { get; set; } = null!;
		/// <summary>
		/// Month number stored in Mes for each column, parallel to TitMeses.
		/// </summary>
		private int[] NumMeses { get; set; } = null!;

		private List<XDSeriesMensualMedio> Umbrales { get; set; } = null!;
		/// <summary>
		/// Umbrales2[k] holds the rows of series k+1 in month order; the table renders one body row
		/// per entry.
		/// </summary>
		private List<List<XDSeriesMensualMedio>> Umbrales2 { get; set; } = null!;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			if (iARestriccion is not null) iARestriccion.Calculo = eIATipoCurva.Umbral;
		}

		protected override void OnParametersSet()
		{
			base.OnParametersSet();
			// Must run first, because AddSerie, AddDato and RevisaIntegridad read NumDatos and
			// NumMeses.
			FijaEscalaDatos();
			CargaUmbrales();
			RevisaIntegridad();
		}

		private void FijaEscalaDatos()
		{
			switch (Indicador.EscalaCalculo)
			{
				case 0:
				case eIAEscalaCalculo.Mensual:
					NumDatos = 12;
					TitMeses = new string[12];
					TitMeses[0] = Textos.TX.Enero; TitMeses[1] = Textos.TX.Febrero; TitMeses[2] = Textos.TX.Marzo; TitMeses[3] = Textos.TX.Abril;
					TitMeses[4] = Textos.TX.Mayo; TitMeses[5] = Textos.TX.Junio; TitMeses[6] = Textos.TX.Julio; TitMeses[7] = Textos.TX.Agosto;
					TitMeses[8] = Textos.TX.Septiembre; TitMeses[9] = Textos.TX.Octubre; TitMeses[10] = Textos.TX.Noviembre; TitMeses[11] = Textos.TX.Diciembre;
					NumMeses = new int[12];
					for (int i = 0; i < 12; i++)
					{
						NumMeses[i] = i + 1;
					}
					break;

				case eIAEscalaCalculo.Trimestral:
					NumDatos = 4;
					TitMeses = new string[4];
					TitMeses[0] = Textos.TX.Enero + " - " + Textos.TX.Marzo;
					TitMeses[1] = Textos.TX.Abril + " - " + Textos.TX.Junio;
					TitMeses[2] = Textos.TX.Julio + " - " + Textos.TX.Septiembre;
					TitMeses[3] = Textos.TX.Octubre + " - " + Textos.TX.Diciembre;
					NumMeses = new int[4];
					for (int i = 0; i < 4; i++)
					{
						// Each quarter is stored under its last month: 3, 6, 9 and 12.
						NumMeses[i] = (i + 1) * 3;
					}
					break;

				case eIAEscalaCalculo.Anual:
					NumDatos = 1;
					TitMeses = new string[1];
					TitMeses[0] = Textos.TX.Octubre + " - " + Textos.TX.Septiembre;
					NumMeses = new int[1];
					// The single yearly value is stored under month 9, the end of the October to
					// September span in its title.
					NumMeses[0] = 9;
					break;

			}
		}

		private void AddSerie(int iOrden)
		{
			for (int i = 0; i < NumDatos; i++)
			{
				AddDato(iOrden, NumMeses[i]);
			}
		}

		/// <summary>
		/// New rows start at 0; in correction mode the type and code are overwritten so the row
		/// belongs to the restriction instead of the indicator.
		/// </summary>
		private void AddDato(int iOrden, int mes)
		{
			var item = new XDSeriesMensualMedio
			{
				CodElemento = Indicador.CodIndicador,
				Cod2TipoDato = iOrden,
				TipoDato = Indice == 0 ? eTipoValor.Inferior : eTipoValor.Superior,
				Mes = mes,
				Valor = 0
			};
			if (iARestriccion is not null)
			{
				item.TipoDato = eTipoValor.Correccion;
				item.CodElemento = iARestriccion.CodCorreccion;
			}

			Listas.XdSeriesMensualMedio.Add(item);
		}

		/// <summary>
		/// Takes a zero-based series position and needs Umbrales2 to be current, since it removes
		/// exactly the row objects grouped there from the shared list.
		/// </summary>
		private void BorraSerie(int iSerie)
		{
			try
			{
				foreach (var item in Umbrales2[iSerie])
				{
					Listas.XdSeriesMensualMedio.Remove(item);
				}
			}
			catch (Exception)
			{

				throw;
			}
		}

		private void CargaUmbrales()
		{
			if (iARestriccion is not null)
			{
				Umbrales = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == iARestriccion.CodCorreccion && o.TipoDato == eTipoValor.Correccion).ToList();

				Estados = Listas.XDIAEstados.Where(o => o.CodIndicador == Indicador.CodIndicador).OrderBy(o => o.IdEstado).ToList();
				// In correction mode the series count is the number of states, ordered by
				// IdEstado, while the grouping below uses the count of distinct stored series
				// numbers.
				numUmbrales = Estados.Count;

				int n = Umbrales.Select(o => o.Cod2TipoDato).Distinct().Count();
				Umbrales2 = new();
				for (var i = 0; i < n; i++)
				{
					Umbrales2.Add(Umbrales.Where(o => o.Cod2TipoDato == i + 1).OrderBy(o => o.Mes).ToList());
				}
				return;
			}

			if (Indice == 0)
			{
				Umbrales = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == Indicador.CodIndicador && o.TipoDato == eTipoValor.Inferior).ToList();
			}
			else if (Indice == 1)
			{
				Umbrales = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == Indicador.CodIndicador && o.TipoDato == eTipoValor.Superior).ToList();
			}

			// Counts distinct series numbers; when none exist, a first series is written to the
			// shared list.
			numUmbrales = Umbrales.Select(o => o.Cod2TipoDato).Distinct().Count();
			if (NumUmbrales == 0)
			{
				AddSerie(1);
				Umbrales = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == Indicador.CodIndicador && o.TipoDato == (Indice == 0 ? eTipoValor.Inferior : eTipoValor.Superior)).ToList();
				numUmbrales = Umbrales.Select(o => o.Cod2TipoDato).Distinct().Count();
			}

			Umbrales2 = new();
			// Grouping assumes series are numbered 1 to the count without gaps; rows with other
			// Cod2TipoDato values are left out of Umbrales2.
			for (var i = 0; i < NumUmbrales; i++)
			{
				Umbrales2.Add(Umbrales.Where(o => o.Cod2TipoDato == i + 1).OrderBy(o => o.Mes).ToList());

			}
		}

		/// <summary>
		/// Brings Umbrales2 to NumUmbrales series and each series to one row per NumMeses entry.
		/// For example, after switching from yearly to quarterly, a series holding only month 9
		/// gains rows for months 3, 6 and 12 at 0, and keeps its month 9 value.
		/// </summary>
		private void RevisaIntegridad()
		{
			bool bCambioSeries = false;
			int n = Umbrales2.Count;
			if (n > NumUmbrales)
			{
				for (var i = NumUmbrales; i < n; i++)
				{
					BorraSerie(i);
				}
				bCambioSeries = true;
				CargaUmbrales();
			}
			if (n < NumUmbrales)
			{
				for (var j = n; j < NumUmbrales; j++)
				{
					AddSerie(j + 1);
				}
				bCambioSeries = true;
				CargaUmbrales();
			}

			if (Listas.XdSeriesMensualMedio.RemoveAll(o => Umbrales.Contains(o) && !NumMeses.Contains(o.Mes)) > 0) bCambioSeries = true;
			int iOrden = 1;
			foreach (List<XDSeriesMensualMedio> umbral2 in Umbrales2)
			{
				foreach (int m in NumMeses)
				{
					if (!umbral2.Any(o => o.Mes == m))
					{
						AddDato(iOrden, m);
						bCambioSeries = true;
					}
				}
				iOrden++;
			}
			// Regroups so that the rows added above appear in Umbrales2.
			if (bCambioSeries) CargaUmbrales();
		}

		private List<XD_IAEstados> Estados { get; set; } = null!;
		/// <summary>
		/// Advanced once per body row to pair each series with the next state.
		/// </summary>
		private int IA = 0; // indice de estado actual

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "col-auto");
			// When EscalaCalculo is 0 or less, only the outer div renders.
			if (Indicador.EscalaCalculo > 0)
			{
				builder.OpenElement(2, "div");
				builder.AddAttribute(3, "class", "row etiqueta");
				// The count input is shown only without a restriction, because there the count
				// follows the states.
				if (iARestriccion is null)
				{
					builder.OpenElement(4, "div");
					builder.AddAttribute(5, "class", "col-auto");
					builder.OpenElement(6, "label");
					builder.AddContent(7, Textos.TX.nUmbrales);
					builder.CloseElement();
					builder.CloseElement();
					builder.OpenElement(9, "div");
					builder.AddAttribute(10, "class", "col");
					builder.OpenComponent<InputIntegerUpDown<int>>(11);
					builder.AddAttribute(12, "Min", (decimal?)1);
					builder.AddAttribute(13, "Value", NumUmbrales);
					// Goes through the NumUmbrales setter, so each change adds or deletes series
					// in the shared list.
					builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<int>(this, value => NumUmbrales = value));
					builder.AddAttribute(15, "ValueExpression", (Expression<Func<int>>)(() => NumUmbrales));
					builder.CloseComponent();
					builder.CloseElement();
				}

				builder.OpenElement(16, "div");
				builder.AddAttribute(17, "class", "row");
				builder.OpenElement(18, "div");
				builder.AddAttribute(19, "class", "tabla");
				builder.OpenElement(20, "table");
				builder.AddAttribute(21, "class", "TablaAjustada");

				builder.OpenElement(22, "thead");
				builder.OpenElement(23, "tr");
				if (iARestriccion is not null)
				{
					builder.OpenElement(24, "th");
					builder.AddContent(25, Textos.TX.Estado);
					builder.AddContent(26, " ");
					IA = 0;
					builder.AddContent(27, IA);
					builder.CloseElement();
				}
				for (int i = 0; i < NumDatos; i++)
				{
					builder.OpenElement(28, "th");
					builder.AddContent(29, TitMeses[i]);
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(31, "tbody");
				foreach (List<XDSeriesMensualMedio> umbral2 in Umbrales2)
				{
					builder.OpenElement(32, "tr");
					if (iARestriccion is not null)
					{
						builder.OpenElement(33, "td");
						builder.AddContent(34, Estados[IA++].NombreEstado);
						builder.CloseElement();
					}
					foreach (int m in NumMeses)
					{
						builder.OpenElement(35, "td");
						builder.OpenComponent<InputDecimalPositive<double?>>(36);
						builder.AddAttribute(37, "class", "cell-number");
						// Looks up the row for this month, which RevisaIntegridad created for
						// every NumMeses entry; edits write straight into that row object in the
						// shared list.
						builder.AddAttribute(38, "Value", umbral2.FirstOrDefault(o => o.Mes == m)!.Valor);
						builder.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => umbral2.FirstOrDefault(o => o.Mes == m)!.Valor = value));
						builder.AddAttribute(40, "ValueExpression", (Expression<Func<double?>>)(() => umbral2.FirstOrDefault(o => o.Mes == m)!.Valor));
						builder.CloseComponent();
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				builder.CloseElement();

				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(41, "<div class=\"row\"></div>");
			}
			builder.CloseElement();
		}
	}
}
