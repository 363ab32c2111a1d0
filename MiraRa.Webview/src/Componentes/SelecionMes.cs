/*
 * Offers a month dropdown over a shared list of twelve Mes entries, each pairing a number from 1
 * to 12 with its TX month name. The chosen number goes to the parent through ValorChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using Textos;

namespace MiraRa.Webview.Pages.Componentes
{
	public class SelecionMes : ComponentBase
	{
		[Parameter]
		public EventCallback<int> ValorChanged { get; set; }

		[Parameter]
		public int Valor { get; set; } = 0;

		private static List<Mes> Meses = new List<Mes>()
		{
			new Mes(){i =1, t = TX.Enero},
			new Mes(){i = 2, t = TX.Febrero},
			new Mes(){i = 3, t = TX.Marzo},
			new Mes(){i = 4, t = TX.Abril},
			new Mes(){i = 5, t = TX.Mayo},
			new Mes(){i = 6, t = TX.Junio},
			new Mes(){i = 7, t = TX.Julio},
			new Mes(){i = 8, t = TX.Agosto},
			new Mes(){i = 9, t = TX.Septiembre},
			new Mes(){i = 10, t = TX.Octubre},
			new Mes(){i = 11, t = TX.Noviembre},
			new Mes(){i = 12, t = TX.Diciembre}
		};

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// The dropdown binds two ways to the local Valor through Value, ValueChanged and
			// ValueExpression. Its separate Change event is the one that forwards the selection to
			// the parent.
			Expression<Func<int>> valorExpression = () => Valor;

			builder.OpenElement(0, "div");
			builder.OpenComponent<RadzenDropDown<int>>(1);
			builder.AddAttribute(2, "Data", Meses);
			builder.AddAttribute(3, "TextProperty", "t");
			builder.AddAttribute(4, "ValueProperty", "i");
			builder.AddAttribute(5, "Change", EventCallback.Factory.Create<object>(this, args => OnChange(args)));
			builder.AddAttribute(6, "Value", Valor);
			builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<int>(this, nuevoValor => Valor = nuevoValor));
			builder.AddAttribute(8, "ValueExpression", valorExpression);
			builder.CloseComponent();
			builder.CloseElement();
		}

		protected override void OnInitialized()
		{
			// A preset month from 1 to 12 is echoed to the parent on start, while the default 0 or
			// any out-of-range value is not reported.
			if (Valor > 0 && Valor <= 12)
				ValorChanged.InvokeAsync(Valor);
			base.OnInitialized();
		}

		private void OnChange(object args)
		{
			// args carries the selected entry's i value, boxed, so picking the third entry sends
			// 3.
			ValorChanged.InvokeAsync((int)args);
		}

		internal class Mes
		{
			public int i { get; set; }
			internal string t { get; set; }
		}
	}
}
