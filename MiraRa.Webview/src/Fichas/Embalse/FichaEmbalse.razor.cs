/*
 * Builds, in code rather than markup, the edit sheet for one reservoir record in the current
 * scenario. On first render, OnInitialized finds or creates the XDEmbalses whose CodElemento
 * matches the Elemento parameter. It also normalizes that record's initial-volume type and picks
 * the options offered for it. BuildRenderTree then lays out four switches, the general-data
 * inputs, the initial-volume series and a RadzenTabs whose items PestañasEmbalse builds, each item
 * shown only while its Def flag is on. Every input writes straight into the record through an
 * EventCallback whose receiver is this component, so each change rerenders the sheet with the new
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using Textos;

namespace MiraRa.Webview.Pages.Fichas.Embalse;

/// <summary>
/// Holds no data of its own beyond the tab index and the option list; every value shown lives on
/// Embalse, the record taken from proyecto.Escenario.
/// </summary>
public class FichaEmbalse : ComponentBase
{
	/// <summary>
	/// Option values handed to the initial-volume TipoDatoSerie selector; the list starts as 1 and
	/// 4, and OnInitialized may swap the 4 for a 6.
	/// </summary>
	List<int> OpcionesVolIni = new List<int> { 1, 4 };
	/// <summary>
	/// Passed to RadzenTabs as SelectedIndex; only SeleccionaTab changes it.
	/// </summary>
	int selectedIndex;
	RadzenTabs tabs;
	[Inject] public MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }
	[Parameter] public MiraRa.CSV.XDElemento Elemento { get; set; }
	/// <summary>
	/// Set once in OnInitialized; every getter, handler and render step below dereferences it, so
	/// none may run before initialization.
	/// </summary>
	private CSV.XDEmbalses Embalse { get; set; }
	/// <summary>
	/// Each tabN property binds one switch to a Def flag on the record: reading treats a null flag
	/// as false, and writing stores the flag and then reselects the tab. The number in the name
	/// does not follow the on-screen order: tab1 is seepage and tab4 is minimum volume.
	/// </summary>
	public bool tab1 { get => Embalse.DefFiltracion.GetValueOrDefault(); set { Embalse.DefFiltracion = value; SeleccionaTab(); } }
	public bool tab2 { get => Embalse.DefEvaporacion.GetValueOrDefault(); set { Embalse.DefEvaporacion = value; SeleccionaTab(); } }
	public bool tab3 { get => Embalse.DefVolumenMaximo.GetValueOrDefault(); set { Embalse.DefVolumenMaximo = value; SeleccionaTab(); } }
	public bool tab4 { get => Embalse.DefVolumenMinimo.GetValueOrDefault(); set { Embalse.DefVolumenMinimo = value; SeleccionaTab(); } }
	/// <summary>
	/// Takes the first flag set in a fixed priority: seepage 5, evaporation 4, maximum 1, minimum
	/// 2. With all four off, selectedIndex keeps its previous value. Example: turning on only
	/// maximum volume gives 1; turning on seepage as well gives 5.
	/// </summary>
	private void SeleccionaTab()
	{
		if (Embalse.DefFiltracion.GetValueOrDefault()) selectedIndex = 5;
		else if (Embalse.DefEvaporacion.GetValueOrDefault()) selectedIndex = 4;
		else if (Embalse.DefVolumenMaximo.GetValueOrDefault()) selectedIndex = 1;
		else if (Embalse.DefVolumenMinimo.GetValueOrDefault()) selectedIndex = 2;

		// Requests a rerender so RadzenTabs receives the new SelectedIndex and the tab items their
		// new Visible values.
		StateHasChanged();
	}

	protected override void OnInitialized()
	{
		base.OnInitialized();
		// Creates the record when the scenario has none for this element code, so the lookup below
		// finds one.
		if (!proyecto.Escenario.XdEmbalses.Any(o => o.CodElemento == Elemento.CodElemento))
		{
			CSV.XDEmbalses nuevo = new() { CodElemento = Elemento.CodElemento };
			proyecto.Escenario.XdEmbalses.Add(nuevo);
		}
		// If several records share the code, the first in list order is the one edited.
		Embalse = proyecto.Escenario.XdEmbalses.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
		// Sets the starting tab from the flags already stored on the record.
		SeleccionaTab();

		// Any initial-volume type other than V, S or C, including null, falls back to V, so the
		// selector always opens on one of those three.
		if (Embalse.TipoVolumenInicial != CSV.eTipoDatoSerie.V &&
			Embalse.TipoVolumenInicial != CSV.eTipoDatoSerie.S &&
			Embalse.TipoVolumenInicial != CSV.eTipoDatoSerie.C)
		{
			Embalse.TipoVolumenInicial = CSV.eTipoDatoSerie.V;
		}

		// Reads Listas.XdEscenario, not proyecto.Escenario. When Escala is 12 and CodTiempo is 0,
		// the list goes from 1, 4 to 1, 6: Add appends 6 and Remove then drops 4.
		if (Listas.XdEscenario.Escala == 12 && Listas.XdEscenario.CodTiempo == 0)
		{
			OpcionesVolIni.Add(6);
			OpcionesVolIni.Remove(4);
		}
	}

	/// <summary>
	/// Renders one AcimutSwitch in a div. The region gives its sequence numbers 0 to 4 their own
	/// scope, so calls at different secuencia values never collide during diffing. cambio runs when
	/// the switch flips, and because the callback's receiver is this component, the sheet rerenders
	/// afterwards.
	/// </summary>
	private void Interruptor(RenderTreeBuilder builder, int secuencia, string etiqueta, bool valor, Action<bool> cambio)
	{
		builder.OpenRegion(secuencia);
		builder.OpenElement(0, "div");
		builder.OpenComponent<AcimutSwitch>(1);
		builder.AddAttribute(2, "label", etiqueta);
		builder.AddAttribute(3, "Value", valor);
		builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, cambio));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseRegion();
	}

	/// <summary>
	/// Renders a label column: "texto [unidad]" when a unit is given, or "texto:" when unidad is
	/// null. Each branch uses its own sequence numbers (4 to 6 against 7), so the two forms diff as
	/// different content.
	/// </summary>
	private void Etiqueta(RenderTreeBuilder builder, int secuencia, string texto, string unidad)
	{
		builder.OpenRegion(secuencia);
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "col");
		builder.OpenElement(2, "span");
		builder.AddContent(3, texto);
		if (unidad != null)
		{
			builder.AddContent(4, " [");
			builder.AddContent(5, unidad);
			builder.AddContent(6, "]");
		}
		else
		{
			builder.AddContent(7, ":");
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseRegion();
	}

	/// <summary>
	/// Sequence numbers are constants tied to each source position and must stay the same across
	/// renders so diffing matches nodes. Gaps between them are harmless, but a new call needs a
	/// number not already used in the same scope.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Toggle row: switches in the order maximum, minimum, evaporation, seepage, each writing
		// through its tabN property, followed by a help icon.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "row-toggles");
		Interruptor(builder, 2, TX.Volumenmaximo, tab3, v => tab3 = v);
		Interruptor(builder, 10, TX.Volumenminimo, tab4, v => tab4 = v);
		Interruptor(builder, 17, TX.Evaporacion, tab2, v => tab2 = v);
		Interruptor(builder, 24, TX.filtracion, tab1, v => tab1 = v);
		builder.OpenElement(31, "i");
		builder.AddAttribute(32, "class", "fas fa-question-circle");
		builder.AddAttribute(33, "title", TX.ActivarOpciones);
		builder.CloseElement();
		builder.CloseElement();

		// Main row: a left column with general data and initial volume, and a right column with
		// the tabs.
		builder.OpenElement(36, "div");
		builder.AddAttribute(37, "class", "row");
		builder.OpenElement(39, "div");
		builder.AddAttribute(40, "class", "col");

		builder.OpenElement(42, "div");
		builder.AddAttribute(43, "class", "row");
		builder.OpenElement(45, "div");
		builder.AddAttribute(46, "class", "col font-weight-bold mt-3");
		builder.AddContent(48, TX.DatosGenerales);
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(50, "div");
		builder.AddAttribute(51, "class", "border");

		builder.OpenElement(53, "div");
		builder.AddAttribute(54, "class", "row mt-3");
		Etiqueta(builder, 56, TX.Capacidadmaximadelembalse, TX.hm3);
		builder.OpenElement(66, "div");
		builder.AddAttribute(67, "class", "col");
		// Capacity is a non-nullable double; dead volume below is double? and may stay empty.
		builder.OpenComponent<InputDecimalPositive<double>>(69);
		builder.AddAttribute(70, "Value", Embalse.Capacidad);
		builder.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<double>(this, v => Embalse.Capacidad = v));
		// ValueExpression completes the Value and ValueChanged trio that @bind-Value would
		// generate, giving the input an expression naming the bound member.
		builder.AddAttribute(72, "ValueExpression", (Expression<Func<double>>)(() => Embalse.Capacidad));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(74, "div");
		builder.AddAttribute(75, "class", "row");
		Etiqueta(builder, 77, TX.VolumenMuerto, TX.hm3);
		builder.OpenElement(87, "div");
		builder.AddAttribute(88, "class", "col");
		builder.OpenComponent<InputDecimalPositive<double?>>(90);
		builder.AddAttribute(91, "Value", Embalse.VolumenMuerto);
		builder.AddAttribute(92, "ValueChanged", EventCallback.Factory.Create<double?>(this, v => Embalse.VolumenMuerto = v));
		builder.AddAttribute(93, "ValueExpression", (Expression<Func<double?>>)(() => Embalse.VolumenMuerto));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(95, "div");
		builder.AddAttribute(96, "class", "row mb-3");
		Etiqueta(builder, 98, TX.Prioridaddealmacenamiento, null);
		builder.OpenElement(106, "div");
		builder.AddAttribute(107, "class", "col");
		// Priority is an int edited with InputDecimal, not the positive variant used for the
		// volumes.
		builder.OpenComponent<InputDecimal<int>>(109);
		builder.AddAttribute(110, "Value", Embalse.Prioridad);
		builder.AddAttribute(111, "ValueChanged", EventCallback.Factory.Create<int>(this, v => Embalse.Prioridad = v));
		builder.AddAttribute(112, "ValueExpression", (Expression<Func<int>>)(() => Embalse.Prioridad));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(114, "div");
		builder.AddAttribute(115, "class", "row");
		builder.OpenElement(117, "div");
		builder.AddAttribute(118, "class", "col font-weight-bold mt-3");
		builder.AddContent(120, TX.Volumeninicial);
		builder.AddContent(121, " ");
		builder.OpenElement(122, "i");
		builder.AddAttribute(123, "class", "fas fa-question-circle");
		builder.AddAttribute(124, "title", TX.VolumenembalsadoainiciodelasimulacionText + ".");
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(127, "div");
		builder.AddAttribute(128, "class", "border");
		builder.OpenElement(130, "div");
		builder.AddAttribute(131, "class", "row");
		builder.OpenElement(133, "div");
		builder.AddAttribute(134, "class", "col");
		// Only this selector receives Opciones, limiting initial volume to the values in
		// OpcionesVolIni.
		builder.OpenComponent<TipoDatoSerie>(136);
		builder.AddAttribute(137, "Opciones", OpcionesVolIni);
		builder.AddAttribute(138, "Valor", Embalse.TipoVolumenInicial);
		builder.AddAttribute(139, "ValorChanged", EventCallback.Factory.Create<CSV.eTipoDatoSerie?>(this, v => Embalse.TipoVolumenInicial = v));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(141, "div");
		builder.AddAttribute(142, "class", "row");
		builder.OpenElement(144, "div");
		builder.AddAttribute(145, "class", "col");
		// DatosSerie reads TipoVolumenInicial at render time. After the selector's ValorChanged
		// stores a new type, the rerender hands it the new value, so the series shown follows the
		// selection. FechaValor is set to false only here.
		builder.OpenComponent<DatosSerie>(147);
		builder.AddAttribute(148, "XdElemento", Elemento);
		builder.AddAttribute(149, "TipoDatoSerie", Embalse.TipoVolumenInicial);
		builder.AddAttribute(150, "TipoValor", CSV.eTipoValor.VolumenInicial);
		builder.AddAttribute(151, "FechaValor", false);
		builder.AddAttribute(152, "MostrarPromedio", false);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(154, "div");
		builder.AddAttribute(155, "class", "col-7");
		builder.OpenElement(157, "div");
		builder.AddAttribute(158, "class", "mt-3");
		builder.OpenComponent<RadzenTabs>(160);
		builder.AddAttribute(161, "RenderMode", TabRenderMode.Server);
		// SelectedIndex is reread on every render, so a switch change that runs SeleccionaTab
		// moves the selection.
		builder.AddAttribute(162, "SelectedIndex", selectedIndex);
		builder.AddAttribute(163, "Tabs", (RenderFragment)PestañasEmbalse);
		builder.AddComponentReferenceCapture(282, v => tabs = (RadzenTabs)v);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// Data review panel spanning the full width below both columns.
		builder.OpenElement(284, "div");
		builder.AddAttribute(285, "class", "row");
		builder.OpenElement(287, "div");
		builder.AddAttribute(288, "class", "col-12");
		builder.OpenComponent<VistaRevisionDatos>(290);
		builder.AddAttribute(291, "Elemento", Elemento);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Builds six tab items in a fixed order: bathymetry, maximum, minimum, target, evaporation,
	/// seepage. Bathymetry has no Visible attribute and always shows. The others follow the
	/// record's flags, read afresh at each render.
	/// </summary>
	private void PestañasEmbalse(RenderTreeBuilder builder)
	{
		builder.OpenComponent<RadzenTabsItem>(164);
		builder.AddAttribute(165, "Text", TX.Batimetria);
		builder.AddAttribute(166, "ChildContent", (RenderFragment)(b =>
		{
			b.OpenElement(167, "div");
			b.AddAttribute(168, "class", "row");
			b.OpenElement(170, "div");
			b.AddAttribute(171, "class", "col");
			b.OpenComponent<RadzenCard>(173);
			b.AddAttribute(174, "ChildContent", (RenderFragment)(c =>
			{
				c.OpenElement(175, "div");
				c.AddAttribute(176, "class", "row");
				c.OpenElement(178, "div");
				c.AddAttribute(179, "class", "col");
				c.AddContent(181, TX.BatimetricasText);
				// The bathymetry series is keyed by the element code alone.
				c.OpenComponent<SerieEmbGeometrias>(183);
				c.AddAttribute(184, "CodElemento", Embalse.CodElemento);
				c.CloseComponent();
				c.CloseElement();
				c.CloseElement();
			}));
			b.CloseComponent();
			b.CloseElement();
			b.CloseElement();
		}));
		builder.CloseComponent();

		builder.OpenComponent<RadzenTabsItem>(186);
		builder.AddAttribute(187, "Text", TX.Volumenmaximo);
		builder.AddAttribute(188, "Visible", Embalse.DefVolumenMaximo.GetValueOrDefault());
		builder.AddAttribute(189, "ChildContent", (RenderFragment)(b =>
		{
			b.OpenElement(190, "p");
			// Cast to MarkupString, this text is inserted as HTML rather than as escaped text,
			// unlike the other help texts.
			b.AddContent(192, (MarkupString)TX.VolumenMaximoText);
			b.AddContent(193, " [");
			b.AddContent(194, TX.hm3);
			b.AddContent(195, "]");
			b.CloseElement();
			// These tab selectors get no Opciones, unlike the initial-volume selector.
			b.OpenComponent<TipoDatoSerie>(197);
			b.AddAttribute(198, "Valor", Embalse.TipoVolumenMaximo);
			b.AddAttribute(199, "ValorChanged", EventCallback.Factory.Create<CSV.eTipoDatoSerie?>(this, v => Embalse.TipoVolumenMaximo = v));
			b.CloseComponent();
			b.OpenComponent<DatosSerie>(201);
			b.AddAttribute(202, "XdElemento", Elemento);
			b.AddAttribute(203, "TipoDatoSerie", Embalse.TipoVolumenMaximo);
			b.AddAttribute(204, "TipoValor", CSV.eTipoValor.VolumenMaximo);
			b.AddAttribute(205, "MostrarPromedio", false);
			b.CloseComponent();
		}));
		builder.CloseComponent();

		builder.OpenComponent<RadzenTabsItem>(207);
		builder.AddAttribute(208, "Text", TX.Volumenminimo);
		builder.AddAttribute(209, "Visible", Embalse.DefVolumenMinimo.GetValueOrDefault());
		builder.AddAttribute(210, "ChildContent", (RenderFragment)(b =>
		{
			b.OpenElement(211, "p");
			b.AddContent(213, TX.VolumenMinimoText);
			b.AddContent(214, " [");
			b.AddContent(215, TX.hm3);
			b.AddContent(216, "]");
			b.CloseElement();
			b.OpenComponent<TipoDatoSerie>(218);
			b.AddAttribute(219, "Valor", Embalse.TipoVolumenMinimo);
			b.AddAttribute(220, "ValorChanged", EventCallback.Factory.Create<CSV.eTipoDatoSerie?>(this, v => Embalse.TipoVolumenMinimo = v));
			b.CloseComponent();
			b.OpenComponent<DatosSerie>(222);
			b.AddAttribute(223, "XdElemento", Elemento);
			b.AddAttribute(224, "TipoDatoSerie", Embalse.TipoVolumenMinimo);
			b.AddAttribute(225, "TipoValor", CSV.eTipoValor.VolumenMinimo);
			b.AddAttribute(226, "MostrarPromedio", false);
			b.CloseComponent();
		}));
		builder.CloseComponent();

		builder.OpenComponent<RadzenTabsItem>(228);
		builder.AddAttribute(229, "Text", TX.Volumenobjetivo);
		// The target-volume tab needs both minimum and maximum volume turned on; it has no switch
		// of its own.
		builder.AddAttribute(230, "Visible", Embalse.DefVolumenMinimo.GetValueOrDefault() && Embalse.DefVolumenMaximo.GetValueOrDefault());
		builder.AddAttribute(231, "ChildContent", (RenderFragment)(b =>
		{
			b.OpenElement(232, "p");
			b.AddContent(234, TX.VolumenObjetivoText);
			b.AddContent(235, " [");
			b.AddContent(236, TX.hm3);
			b.AddContent(237, "]. ");
			b.OpenElement(238, "i");
			b.AddAttribute(239, "class", "fas fa-question-circle");
			b.AddAttribute(240, "title", TX.VolumenObjetivoText2);
			b.CloseElement();
			b.CloseElement();
			// FichaEmbalseVolObjetivo receives the record itself along with the element, not
			// single values.
			b.OpenComponent<FichaEmbalseVolObjetivo>(243);
			b.AddAttribute(244, "Elemento", Elemento);
			b.AddAttribute(245, "Embalse", Embalse);
			b.CloseComponent();
		}));
		builder.CloseComponent();

		builder.OpenComponent<RadzenTabsItem>(247);
		builder.AddAttribute(248, "Text", TX.Evaporacion);
		builder.AddAttribute(249, "Visible", Embalse.DefEvaporacion.GetValueOrDefault());
		builder.AddAttribute(250, "ChildContent", (RenderFragment)(b =>
		{
			b.OpenElement(251, "div");
			b.AddAttribute(252, "class", "row");
			b.OpenElement(254, "div");
			b.AddAttribute(255, "class", "col");
			b.OpenComponent<RadzenCard>(257);
			b.AddAttribute(258, "ChildContent", (RenderFragment)(c =>
			{
				c.OpenElement(259, "p");
				c.AddContent(261, TX.Tasadeevaporacion);
				c.AddContent(262, " [");
				// Evaporation is entered in TX.mmdia units, not hm3 like the volume tabs.
				c.AddContent(263, TX.mmdia);
				c.AddContent(264, "]");
				c.CloseElement();
				c.OpenComponent<TipoDatoSerie>(266);
				c.AddAttribute(267, "Valor", Embalse.TipoEvaporacion);
				c.AddAttribute(268, "ValorChanged", EventCallback.Factory.Create<CSV.eTipoDatoSerie?>(this, v => Embalse.TipoEvaporacion = v));
				c.CloseComponent();
				c.OpenComponent<DatosSerie>(270);
				c.AddAttribute(271, "XdElemento", Elemento);
				c.AddAttribute(272, "TipoDatoSerie", Embalse.TipoEvaporacion);
				c.AddAttribute(273, "TipoValor", CSV.eTipoValor.Evaporacion);
				c.AddAttribute(274, "MostrarPromedio", false);
				c.CloseComponent();
			}));
			b.CloseComponent();
			b.CloseElement();
			b.CloseElement();
		}));
		builder.CloseComponent();

		builder.OpenComponent<RadzenTabsItem>(276);
		builder.AddAttribute(277, "Text", TX.filtracion);
		builder.AddAttribute(278, "Visible", Embalse.DefFiltracion.GetValueOrDefault());
		builder.AddAttribute(279, "ChildContent", (RenderFragment)(b =>
		{
			// The seepage content lives wholly in FichaEmbalseFiltracion, which receives the
			// record.
			b.OpenComponent<FichaEmbalseFiltracion>(280);
			b.AddAttribute(281, "Embalse", Embalse);
			b.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
