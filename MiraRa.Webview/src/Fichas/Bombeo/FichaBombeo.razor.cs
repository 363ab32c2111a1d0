/*
 * Edits the pumping record of one element in the project's current scenario, and builds its form
 * by hand with the render tree builder. On initialization it finds or creates that record in the
 * scenario's pumping list. It then resolves the source aquifer from the element's origin node and
 * keeps only that aquifer's elemental actions and control parameters. Every input writes straight
 * back into the shared record through its ValueChanged callback, so edits go into the scenario
 * with no separate save step. Which sections appear depends on the aquifer type and on the
 * pumping-control property, and the form ends with the data-review panel for the same element.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MiraRa.Webview.Pages.Fichas.Bombeo
{
public class FichaBombeo : ComponentBase
{
[Inject]
public Proyecto proyecto { get; set; }

[Parameter]
public XDElemento Elemento { get; set; }

/// <summary>
/// These values are resolved once in OnInitialized and not refreshed, so later changes to the
/// scenario's element, action or parameter lists show only when the component is initialized again.
/// </summary>
private XDElemento Acuifero;
private eTipoElemento TipoAcuifero;
private List<XD_AcuifAccElem> Acciones;
private List<XD_AcuifParCont> Parametros;
private XD_Bombeo Datos { get; set; }
protected override void OnInitialized()
{
base.OnInitialized();
// The record is matched by element code, and the first match wins if the list has several.
Datos = proyecto.Escenario.XdBombeos.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
// With no record yet, one is created with maximum flow 0 and priority 1 and added to the scenario
// list at once, so the form always edits an object the scenario holds and later openings find it.
if (Datos == null) {
Datos = new XD_Bombeo()
{
CodElemento = Elemento.CodElemento,
CaudalMaximo = 0,
Prioridad = 1
};
proyecto.Escenario.XdBombeos.Add(Datos);
}

// The aquifer is the scenario element whose code equals this element's origin node (its destination
// node for a recharge, which ends in the aquifer), and it stays null if none matches.
Acuifero = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == (Elemento.CodTipoElem == eTipoElemento.Recarga ? Elemento.NudoDestino : Elemento.NudoOrigen));
// A missing aquifer becomes the nada type, which later swaps both dropdowns for fixed labels.
TipoAcuifero = Acuifero?.CodTipoElem ?? eTipoElemento.nada;
// Actions and parameters are filtered by the aquifer's code, the same key each dropdown's Data
// list is drawn from.
Acciones = proyecto.Escenario.AcuifAccElem.Where(o => o.CodElemento == Acuifero?.CodElemento).ToList();
Parametros = proyecto.Escenario.AcuifParCont.Where(o => o.CodElemento == Acuifero?.CodElemento).ToList();


StateHasChanged();
}
/// <summary>
/// Pumping control counts as active exactly when a control parameter code is set, and the threshold
/// plays no part in that test. Setting false clears only the parameter and leaves the threshold as
/// it was. Setting true fills only the missing fields, with parameter 1 and threshold 0. For
/// example, parameter 3 with threshold 2.5, turned off and then on again, ends as parameter 1 with
/// threshold 2.5.
/// </summary>
private bool ActivaControlBombeos
{
get
{
if (Datos.ControlBombeoParametro == null)
{
return false;
}
return true;
}
set
{
if (value == false)
{
Datos.ControlBombeoParametro = null;
}
else
{
if (Datos.ControlBombeoParametro == null)
{
Datos.ControlBombeoParametro = 1;
}
if (Datos.ControlBombeoUmbral==null)
{
Datos.ControlBombeoUmbral = 0.0m;
}
}

}
}

/// <summary>
/// The sequence numbers are fixed constants that rise through the method, and each branch of a
/// conditional uses its own numbers, so the renderer's diffing can match frames between renders.
/// New markup needs numbers that are not reused.
/// </summary>
protected override void BuildRenderTree(RenderTreeBuilder builder)
{
builder.OpenElement(0, "div");

builder.OpenElement(1, "div");
builder.AddAttribute(2, "class", "row font-weight-bold");
builder.OpenElement(3, "div");
builder.AddAttribute(4, "class", "col");
builder.AddContent(5, Textos.TX.Acuifero);
builder.AddContent(6, " : ");
builder.AddContent(7, Acuifero?.NomElem);
builder.CloseElement();
builder.CloseElement();

builder.OpenElement(8, "div");
builder.AddAttribute(9, "class", "row mt-3");
builder.OpenElement(10, "div");
builder.AddAttribute(11, "class", "col");
builder.OpenElement(12, "label");
builder.AddContent(13, Textos.TX.Caudalmaximobombeo);
builder.AddContent(14, " [");
builder.AddContent(15, Textos.TX.m3s);
builder.AddContent(16, "]");
builder.CloseElement();
builder.CloseElement();
builder.OpenElement(17, "div");
builder.AddAttribute(18, "class", "col");
// Maximum flow is a non-nullable decimal, so this input cannot leave it empty.
builder.OpenComponent<InputDecimal<decimal>>(19);
builder.AddAttribute(20, "Value", Datos.CaudalMaximo);
builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal valor) => { Datos.CaudalMaximo = valor; }));
builder.AddAttribute(22, "ValueExpression", (Expression<Func<decimal>>)(() => Datos.CaudalMaximo));
builder.CloseComponent();
builder.CloseElement();
builder.CloseElement();

builder.OpenElement(23, "div");
builder.AddAttribute(24, "class", "row mt-3");
builder.OpenElement(25, "div");
builder.AddAttribute(26, "class", "col");
builder.OpenElement(27, "label");
builder.AddContent(28, Textos.TX.Númeroprioridadbombeo);
builder.CloseElement();
builder.CloseElement();
builder.OpenElement(29, "div");
builder.AddAttribute(30, "class", "col");
builder.OpenComponent<InputIntegerUpDown<int>>(31);
builder.AddAttribute(32, "Value", Datos.Prioridad);
builder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<int>(this, (int valor) => { Datos.Prioridad = valor; }));
builder.AddAttribute(34, "ValueExpression", (Expression<Func<int>>)(() => Datos.Prioridad));
builder.CloseComponent();
builder.CloseElement();
builder.CloseElement();

builder.OpenElement(35, "div");
builder.AddAttribute(36, "class", "row mt-3 mb-3");
// The action dropdown appears only for distributed, single-cell and multi-cell aquifers. Every
// other type, nada included, shows a fixed net-recharge label and leaves the stored action code
// untouched.
if (TipoAcuifero == eTipoElemento.AcuiferoDistribuido || TipoAcuifero == eTipoElemento.AcuiferoUnicelular || TipoAcuifero == eTipoElemento.AcuiferoMulticelular)
{
builder.OpenElement(37, "div");
builder.AddAttribute(38, "class", "col");
builder.OpenElement(39, "label");
builder.AddContent(40, Textos.TX.Accionelemental);
builder.CloseElement();
builder.CloseElement();
builder.OpenElement(41, "div");
builder.AddAttribute(42, "class", "col");
// Selecting an entry stores its CodAcElem and clearing the selection stores null, which is why the
// value type is int?.
builder.OpenComponent<RadzenDropDown<int?>>(43);
builder.AddAttribute(44, "Data", Acciones);
builder.AddAttribute(45, "AllowClear", true);
builder.AddAttribute(46, "AllowFiltering", true);
builder.AddAttribute(47, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
builder.AddAttribute(48, "TextProperty", "Nombre");
builder.AddAttribute(49, "ValueProperty", "CodAcElem");
builder.AddAttribute(50, "Placeholder", "Seleccione acc. elemental");
builder.AddAttribute(51, "Value", Datos.CodAccionElemental);
builder.AddAttribute(52, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? valor) => { Datos.CodAccionElemental = valor; }));
builder.AddAttribute(53, "ValueExpression", (Expression<Func<int?>>)(() => Datos.CodAccionElemental));
builder.CloseComponent();
builder.CloseElement();
}
else
{
builder.OpenElement(54, "div");
builder.AddAttribute(55, "class", "col");
builder.OpenElement(56, "label");
builder.AddContent(57, Textos.TX.Accionelemental);
builder.AddContent(58, " : ");
builder.AddContent(59, Textos.TX.RecargaNeta);
builder.CloseElement();
builder.CloseElement();
}
builder.CloseElement();

builder.OpenElement(60, "div");
builder.AddAttribute(61, "class", "row ");
builder.OpenElement(62, "div");
builder.AddAttribute(63, "class", "col");
builder.AddContent(64, Textos.TX.Controlbombeos);
builder.CloseElement();
builder.OpenElement(65, "div");
builder.AddAttribute(66, "class", "col");
builder.OpenComponent<RadzenCheckBox<bool>>(67);
// The checkbox reads and writes through ActivaControlBombeos, so unchecking it clears the
// parameter and hides the control section on the next render.
builder.AddAttribute(68, "Value", ActivaControlBombeos);
builder.AddAttribute(69, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool valor) => { ActivaControlBombeos = valor; }));
builder.AddAttribute(70, "ValueExpression", (Expression<Func<bool>>)(() => ActivaControlBombeos));
builder.CloseComponent();
builder.CloseElement();
builder.CloseElement();

// Clearing the parameter dropdown also sets the parameter to null, so the whole section disappears
// just as if the checkbox had been unchecked.
if (ActivaControlBombeos)
{
builder.OpenElement(71, "div");
builder.AddAttribute(72, "class", "border");

builder.OpenElement(73, "div");
builder.AddAttribute(74, "class", "row mt-3 mb-3");
builder.OpenElement(75, "div");
builder.AddAttribute(76, "class", "col");
builder.OpenElement(77, "label");
builder.AddContent(78, Textos.TX.Parametrocontrol);
builder.CloseElement();
builder.CloseElement();
builder.OpenElement(79, "div");
builder.AddAttribute(80, "class", "col");
// With no aquifer there is no parameter list, so a fixed label is shown and the parameter keeps
// whatever value the control property gave it.
if (TipoAcuifero == eTipoElemento.nada)
{
builder.OpenElement(81, "label");
builder.AddContent(82, Textos.TX.Volumen1);
builder.CloseElement();
}
else
{
builder.OpenComponent<RadzenDropDown<int?>>(83);
builder.AddAttribute(84, "Data", Parametros);
builder.AddAttribute(85, "AllowClear", true);
builder.AddAttribute(86, "AllowFiltering", true);
builder.AddAttribute(87, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
builder.AddAttribute(88, "TextProperty", "Nombre");
builder.AddAttribute(89, "ValueProperty", "CodParCont");
builder.AddAttribute(90, "Placeholder", "Seleccione param. control");
builder.AddAttribute(91, "Value", Datos.ControlBombeoParametro);
builder.AddAttribute(92, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? valor) => { Datos.ControlBombeoParametro = valor; }));
builder.AddAttribute(93, "ValueExpression", (Expression<Func<int?>>)(() => Datos.ControlBombeoParametro));
builder.CloseComponent();
}
builder.CloseElement();
builder.CloseElement();

builder.OpenElement(94, "div");
builder.AddAttribute(95, "class", "row");
builder.OpenElement(96, "div");
builder.AddAttribute(97, "class", "col");
builder.OpenElement(98, "label");
builder.AddContent(99, Textos.TX.Umbralparametrobombeo);
builder.CloseElement();
builder.CloseElement();
builder.OpenElement(100, "div");
builder.AddAttribute(101, "class", "col");
// The threshold is nullable here, so the user can empty it while control stays active.
builder.OpenComponent<InputDecimal<decimal?>>(102);
builder.AddAttribute(103, "Value", Datos.ControlBombeoUmbral);
builder.AddAttribute(104, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, (decimal? valor) => { Datos.ControlBombeoUmbral = valor; }));
builder.AddAttribute(105, "ValueExpression", (Expression<Func<decimal?>>)(() => Datos.ControlBombeoUmbral));
builder.CloseComponent();
builder.CloseElement();
builder.CloseElement();

builder.CloseElement();
}

builder.CloseElement();

builder.OpenElement(106, "div");
builder.OpenElement(107, "div");
// The review panel receives the same element that this form edits.
builder.OpenComponent<VistaRevisionDatos>(108);
builder.AddAttribute(109, "Elemento", Elemento);
builder.CloseComponent();
builder.CloseElement();
builder.CloseElement();
}
}
}
