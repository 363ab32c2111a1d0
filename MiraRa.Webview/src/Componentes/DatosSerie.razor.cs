/*
 * Edits one value series of a model element for the chosen kind of series, reading and writing the
 * lists of the current scenario and of MiraRa.CSV.Listas directly, so every edit goes
 * straight into shared project data. DameDatos runs on initialisation and on each parameter
 * change: it picks the rows matching the element, TipoValor and, when positive, TipoValor2, and
 * creates blank rows where the kind needs them. The row lists are filtered views over those shared
 * lists, so inserting, deleting and pasting only change the underlying lists and the views show
 * the result when next enumerated. RecalculaValorAnual derives the scaled mean shown below the
 * table, and the chart reads the same data through SeriesVer.
 */
using AqtCal.Calculo;
using aqtOptimizador;
using CsvHelper;
using CurrieTechnologies.Razor.Clipboard;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using MiraRa.CSV.seguimiento;
using MiraRa.Webview.Clases;
using MiraRa.Webview.Pages.FichasResultados;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Textos;
using static System.Net.Mime.MediaTypeNames;

namespace MiraRa.Webview.Pages.Componentes;

public partial class DatosSerie {
	/// <summary>
	/// Used after every render to set up table navigation in the page script.
	/// </summary>
	[Inject]
	IJSRuntime JSRuntime { get; set; }

	[Inject]
	ClipboardService clipboard { get; set; }

	[Inject]
	MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }

	/// <summary>
	/// Backing store for TipoDatoSerie; the switches throughout the class branch on it.
	/// </summary>
	private eTipoDatoSerie? _TipoDatoSerie;
	/// <summary>
	/// Year input of the entry row; AgregaItem moves focus here in year/step mode.
	/// </summary>
	private InputInteger<int?> ElemAnnio;
	/// <summary>
	/// Date input of the entry row; AgregaItem moves focus here in date mode.
	/// </summary>
	private ElementReference ElemFecha;
	/// <summary>
	/// Mean computed by RecalculaValorAnual, already multiplied by its scale factor.
	/// </summary>
	private double ValorAnual;
	/// <summary>
	/// Drives the spinner on the refresh button while the mean is recomputed.
	/// </summary>
	private bool busy;

	[Parameter] public eTipoDatoSerie? TipoDatoSerie {
		get {
			return _TipoDatoSerie;
		}
		set {
			_TipoDatoSerie = value;
		}
	}

	[Parameter] public eTipoValor TipoValor { get; set; }

	[Parameter] public int? TipoValor2 { get; set; }
	[Parameter] public XDElemento XdElemento { get; set; }
	[Parameter] public bool FechaValor { get; set; }
	[Parameter] public bool Graficar { get; set; }
	[Parameter] public bool CopiarPegar { get; set; } = true;
	[Parameter] public bool PermiteNegativos { get; set; }
	[Parameter] public bool MostrarPromedio { get; set; } = true;

	/// <summary>
	/// Hides the average row when no series kind is chosen, whatever MostrarPromedio says.
	/// </summary>
	private bool MostrarPromedio2 {
		get {
			if (!TipoDatoSerie.HasValue) {
				return false;
			}
			return MostrarPromedio;
		}
	}

	/// <summary>
	/// Matching constant row; DameDatos creates and registers one if none exists.
	/// </summary>
	public XDSeriesCtte ValorUnico { get; set; }
	/// <summary>
	/// Deferred Where query over the scenario list, so rows DameDatos adds after building it still
	/// show up when it is enumerated.
	/// </summary>
	public IEnumerable<XDSeriesMensualMedio> ValoresMensuales { get; set; }

	public IEnumerable<XDSeriesMedio> ValoresPasos { get; set; }

	public IEnumerable<XDSeriesTiempo> ValoresSerie { get; set; }

	/// <summary>
	/// Entry row for dated or year/step series; AgregaItem files it and puts a fresh one in its
	/// place.
	/// </summary>
	public XDSeriesTiempo Nuevo { get; set; } = new XDSeriesTiempo();

	/// <summary>
	/// Entry row for gauging records, filed by AgregaItemAforo.
	/// </summary>
	public SG_SeriesAforo NuevoAforo { get; set; } = new SG_SeriesAforo();

	/// <summary>
	/// Runs on every render because firstRender is not consulted.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender) {
		await JSRuntime.InvokeVoidAsync("tableNavigation.init");
	}

	protected override void OnInitialized() {
		base.OnInitialized();
		DameDatos();
	}

	/// <summary>
	/// Each parameter change reloads the rows, since element or value type may have changed.
	/// </summary>
	protected override void OnParametersSet() {
		base.OnParametersSet();
		DameDatos();
	}

	/// <summary>
	/// Finds or seeds the rows for the current kind. A TipoValor2 that is null or not positive
	/// leaves Cod2TipoDato out of the match. Seeding only happens when nothing matches, so repeated
	/// calls do not add duplicates.
	/// </summary>
	private void DameDatos() {
		if (TipoDatoSerie != null) {
			switch (TipoDatoSerie) {
				case eTipoDatoSerie.Ctte:
					if (TipoValor2 > 0) {
						ValorUnico = proyecto.Escenario.XdSeriesCttes.Where(o => o.CodElemento == XdElemento?.CodElemento && o.Cod2TipoDato == TipoValor2 && o.TipoDato == TipoValor).FirstOrDefault();
					} else {
						ValorUnico = proyecto.Escenario.XdSeriesCttes.Where(o => o.CodElemento == XdElemento?.CodElemento && o.TipoDato == TipoValor).FirstOrDefault();
					}
					// A missing constant is created, added to the scenario and keeps Cod2TipoDato
					// only when TipoValor2 is positive.
					if (ValorUnico == null) {
						ValorUnico = new();
						ValorUnico.CodElemento = XdElemento.CodElemento;
						ValorUnico.TipoDato = TipoValor;
						proyecto.Escenario.XdSeriesCttes.Add(ValorUnico);
						if (TipoValor2 > 0) {
							ValorUnico.Cod2TipoDato = TipoValor2;
						}
					}
					break;
				case eTipoDatoSerie.MensualMedio:
					if (TipoValor2 > 0) {
						ValoresMensuales = proyecto.Escenario.XdSeriesMensualMedio.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento) {
								if (o.Cod2TipoDato == TipoValor2 && o.TipoDato == TipoValor) {
									return true;
								}
							}
							return false;
						});
					} else {
						ValoresMensuales = proyecto.Escenario.XdSeriesMensualMedio.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor) {
								return true;
							}
							return false;
						});
					}
					// Seeds twelve empty rows with Mes 1 to 12; the deferred query then returns
					// them.
					if (ValoresMensuales == null || ValoresMensuales.Count() == 0) {
						for (int mes = 0; mes < 12; mes++) {
							XDSeriesMensualMedio serieMensualMedio = new XDSeriesMensualMedio();
							serieMensualMedio.CodElemento = XdElemento.CodElemento;
							serieMensualMedio.TipoDato = TipoValor;
							serieMensualMedio.Mes = mes + 1;
							if (TipoValor2 > 0) {
								serieMensualMedio.Cod2TipoDato = TipoValor2;
							}
							proyecto.Escenario.XdSeriesMensualMedio.Add(serieMensualMedio);
						}
					}
					break;
				case eTipoDatoSerie.PasoMedio:
					if (TipoValor2 > 0) {
						ValoresPasos = proyecto.Escenario.XdSeriesMedio.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento) {
								if (o.Cod2TipoDato == TipoValor2 && o.TipoDato == TipoValor) {
									return true;
								}
							}
							return false;
						});
					} else {
						ValoresPasos = proyecto.Escenario.XdSeriesMedio.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor) {
								return true;
							}
							return false;
						});
					}
					// Seeds one empty row per step, 1 to Escala; with Escala 12 that gives steps 1
					// to 12.
					if (ValoresPasos == null || ValoresPasos.Count() == 0) {
						for (int paso = 1; paso <= proyecto.Escenario.XdEscenario.Escala; paso++) {
							XDSeriesMedio serieMedio = new XDSeriesMedio();
							serieMedio.CodElemento = XdElemento.CodElemento;
							serieMedio.TipoDato = TipoValor;
							serieMedio.Paso = paso;
							if (TipoValor2 > 0) {
								serieMedio.Cod2TipoDato = TipoValor2;
							}
							proyecto.Escenario.XdSeriesMedio.Add(serieMedio);
						}
					}
					break;
				// Dated series come from the scenario, whereas TiempoMensual below reads the
				// separate CSV.Listas list.
				case eTipoDatoSerie.TiempoFecha:
					if (TipoValor2 > 0) {
						ValoresSerie = proyecto.Escenario.XdSeriesTiempos.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento) {
								if (o.Cod2TipoDato == TipoValor2 && o.TipoDato == TipoValor) {
									return true;
								}
							}
							return false;
						});
					} else {
						ValoresSerie = proyecto.Escenario.XdSeriesTiempos.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor) {
								return true;
							}
							return false;
						});
					}
					break;
				case eTipoDatoSerie.TiempoMensual:
					if (TipoValor2 > 0) {
						ValoresSerie = MiraRa.CSV.Listas.XdSeriesTiempoMensual.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento) {
								if (o.Cod2TipoDato == TipoValor2 && o.TipoDato == TipoValor) {
									return true;
								}
							}
							return false;
						});
					} else {
						ValoresSerie = MiraRa.CSV.Listas.XdSeriesTiempoMensual.Where(o => {
							if (o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor) {
								return true;
							}
							return false;
						});
					}
					break;
				// Gauging records match only on element and value type; TipoValor2 plays no part.
				case eTipoDatoSerie.TiempoFechaAforo:
					ValoresAforos = MiraRa.CSV.Listas.sG_SeriesAforos.Where(o => o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor);
					break;
				case eTipoDatoSerie.Vacio:
				default:
					break;
			}
		}
		RecalculaValorAnual();
	}

	/// <summary>
	/// Averages the present values of the active kind, then scales by 31.536, so a mean of 2 gives
	/// 63.072. Kinds without a case set MostrarPromedio to false, which hides the average row from
	/// then on.
	/// </summary>
	private double RecalculaValorAnual() {
		busy = true;
		ValorAnual = 0;
		switch (TipoDatoSerie) {
			case eTipoDatoSerie.Ctte:
				ValorAnual = ValorUnico.Valor.GetValueOrDefault();
				break;
			case eTipoDatoSerie.MensualMedio:
				if (ValoresMensuales.Any()) {
					ValorAnual = ValoresMensuales.Average(o => o.Valor).GetValueOrDefault();
				}
				break;
			case eTipoDatoSerie.TiempoMensual:
				if (ValoresSerie.Any()) {
					ValorAnual = (double)ValoresSerie.Average(o => o.Valor).Value;
				}
				break;
			case eTipoDatoSerie.PasoMedio:
				// The average is taken only when at least one step has a value, and a failure
				// leaves the mean at 0.
				if (ValoresPasos.Any(o => o.Valor != null)) {
					try {
						ValorAnual = (double)ValoresPasos.Average(o => o.Valor).Value;
					} catch (Exception ex) {
					}
				}
				break;
			case eTipoDatoSerie.TiempoFecha:
				if (ValoresSerie.Any(o => o.Valor != null)) {
					ValorAnual = (double)ValoresSerie.Average(o => o.Valor).Value;
				}
				break;
			default:
				MostrarPromedio = false;
				break;
		}
		ValorAnual *= 31.536;
		StateHasChanged();
		busy = false;
		return ValorAnual;
	}

	/// <summary>
	/// Gauging records are added as typed; other entries are added only when IsComplete approves
	/// them.
	/// </summary>
	private void btnAddSeriesTiempo() {
		if (TipoDatoSerie == eTipoDatoSerie.TiempoFechaAforo) {
			AgregaItemAforo();
		} else if (IsComplete()) {
			AgregaItem();
		}
		StateHasChanged();
	}

	private void btnRemoveSeriesTiempo(XDSeriesTiempo item) {
		if (TipoDatoSerie == eTipoDatoSerie.TiempoMensual) {
			MiraRa.CSV.Listas.XdSeriesTiempoMensual.Remove(item);
		} else {
			proyecto.Escenario.XdSeriesTiempos.Remove(item);
		}
		StateHasChanged();
	}

	/// <summary>
	/// Requires a value plus either year and step or a date. Year/step mode applies when CodTiempo
	/// is 0 or the kind is TiempoMensual, unless FechaValor forces dates; the razor table uses the
	/// same test to choose its columns.
	/// </summary>
	private bool IsComplete() {
		if (Nuevo.Valor != null) {
			if ((proyecto.Escenario.XdEscenario.CodTiempo == 0 || TipoDatoSerie == eTipoDatoSerie.TiempoMensual) && !FechaValor) {
				if (Nuevo.Annio != null && Nuevo.Paso != null) {
					return true;
				}
			} else if (Nuevo.Fecha != null) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stamps the entry with element and value type, adds it to the list that matches the kind,
	/// then starts a blank entry. Focus goes back to the first input of the new row so typing can
	/// continue.
	/// </summary>
	private async void AgregaItem() {
		Nuevo.CodElemento = XdElemento.CodElemento;
		Nuevo.TipoDato = TipoValor;
		if (TipoValor2 != null) {
			Nuevo.Cod2TipoDato = TipoValor2;
		}
		if (TipoDatoSerie == eTipoDatoSerie.TiempoMensual) {
			MiraRa.CSV.Listas.XdSeriesTiempoMensual.Add(Nuevo);
		} else {
			proyecto.Escenario.XdSeriesTiempos.Add(Nuevo);
		}
		Nuevo = new XDSeriesTiempo();
		Nuevo.Fecha = null;
		Nuevo.Annio = null;
		Nuevo.Paso = null;
		Nuevo.Valor = null;
		StateHasChanged();
		if ((proyecto.Escenario.XdEscenario.CodTiempo == 0 || TipoDatoSerie == eTipoDatoSerie.TiempoMensual) && !FechaValor) {
			await ElemAnnio.FocusAsync();
		} else {
			await ElemFecha.FocusAsync();
		}
	}

	/// <summary>
	/// Returns a copied list filtered like DameDatos; the table virtualises it and the chart reads
	/// it.
	/// </summary>
	private List<XDSeriesTiempo> DameItems() {
		List<XDSeriesTiempo> resultado;
		if (TipoDatoSerie == eTipoDatoSerie.TiempoMensual) {
			resultado = MiraRa.CSV.Listas.XdSeriesTiempoMensual;
		} else {
			resultado = proyecto.Escenario.XdSeriesTiempos;
		}
		if (TipoValor2 > 0) {
			return resultado.Where(o => {
				if (o.CodElemento == XdElemento.CodElemento) {
					if (o.Cod2TipoDato == TipoValor2 && o.TipoDato == TipoValor) {
						return true;
					}
				}
				return false;
			}).ToList();
		}
		return resultado.Where(o => {
			if (o.CodElemento == XdElemento.CodElemento) {
				if (o.TipoDato == TipoValor) {
					return true;
				}
			}
			return false;
		}).ToList();
	}

	public IEnumerable<SG_SeriesAforo> ValoresAforos { get; set; }

	/// <summary>
	/// Adds the entry with no completeness check; the next entry is pre-stamped with element and
	/// type.
	/// </summary>
	private void AgregaItemAforo() {
		NuevoAforo.CodElemento = XdElemento.CodElemento;
		NuevoAforo.TipoDato = TipoValor;
		MiraRa.CSV.Listas.sG_SeriesAforos.Add(NuevoAforo);
		NuevoAforo = new SG_SeriesAforo() { CodElemento = XdElemento.CodElemento, TipoDato = TipoValor };
	}

	private List<SG_SeriesAforo> DameItemsAforo() {
		return ValoresAforos.ToList();
	}

	private void btnRemoveSeriesAforo(SG_SeriesAforo item) {
		MiraRa.CSV.Listas.sG_SeriesAforos.Remove(item);
		StateHasChanged();
	}

	/// <summary>
	/// Copy/paste needs Escala to be set, and is not offered for single-value or model kinds.
	/// </summary>
	private bool VerCopiarPegar() {
		if (CopiarPegar && proyecto.Escenario.XdEscenario.Escala != null) {
			if (TipoDatoSerie == null || TipoDatoSerie == eTipoDatoSerie.Ctte || TipoDatoSerie == eTipoDatoSerie.Vacio || TipoDatoSerie == eTipoDatoSerie.ModeloEstadistico) {
				return false;
			}
			return true;
		}
		return false;
	}

	#region Eventos Copiar Pegar
	string btnPasteError { get; set; } = "";

	/// <summary>
	/// True when the list of the active kind is empty.
	/// </summary>
	private bool DisabledCopiar {
		get {
			if (TipoDatoSerie == eTipoDatoSerie.MensualMedio && ValoresMensuales.Any() == false) {
				return true;
			} else if (TipoDatoSerie == eTipoDatoSerie.PasoMedio && ValoresPasos.Any() == false) {
				return true;
			} else if ((TipoDatoSerie == eTipoDatoSerie.TiempoFecha || TipoDatoSerie == eTipoDatoSerie.TiempoMensual) && ValoresSerie.Any() == false) {
				return true;
			} else if (TipoDatoSerie == eTipoDatoSerie.TiempoFechaAforo && ValoresAforos.Any() == false) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Monthly and per-step tables have a fixed number of rows, so clear-all is never offered for
	/// them.
	/// </summary>
	private bool DisabledBorrar {
		get {
			if (TipoDatoSerie == eTipoDatoSerie.MensualMedio || TipoDatoSerie == eTipoDatoSerie.PasoMedio) {
				return true;
			}
			return DisabledCopiar;
		}
	}

	/// <summary>
	/// Replaces the series with clipboard text split into lines. For time series, existing rows for
	/// element, value type and, when positive, TipoValor2 are removed first, then each
	/// tab-separated line is parsed. Only out-of-range steps are reported in btnPasteError; any
	/// other line that fails to parse is dropped silently.
	/// </summary>
	private async void btnPaste() {
		StringBuilder sbErrores = new StringBuilder();
		string contenido = await clipboard.ReadTextAsync();
		if (!string.IsNullOrWhiteSpace(contenido)) {
			var lines = contenido.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
			if (lines.Any()) {
				if (TipoDatoSerie == eTipoDatoSerie.TiempoFecha || TipoDatoSerie == eTipoDatoSerie.TiempoMensual) {
					List<XDSeriesTiempo> ListaIn = (TipoDatoSerie == eTipoDatoSerie.TiempoMensual) ? MiraRa.CSV.Listas.XdSeriesTiempoMensual : proyecto.Escenario.XdSeriesTiempos;
					ListaIn.RemoveAll(o => {
						if (o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor && (!(TipoValor2 > 0) || o.Cod2TipoDato == TipoValor2)) {
							return true;
						}
						return false;
					});
					foreach (var line in lines) {
						var words = line.Split(new[] { "\t" }, StringSplitOptions.RemoveEmptyEntries).ToList();
						if (words.Any()) {
							// Because && binds before ||, this is the same year/step test as the
							// table's columns in DatosSerie.razor.
							if (proyecto.Escenario.XdEscenario.CodTiempo == 0 && !FechaValor || TipoDatoSerie == eTipoDatoSerie.TiempoMensual) {
								// Steps run 1 to 12 for TiempoMensual and 1 to Escala otherwise.
								int rangoMaximo = (TipoDatoSerie == eTipoDatoSerie.TiempoMensual) ? 12 : MiraRa.CSV.Listas.XdEscenario.Escala.Value;
								int rangoMinimo = 1;
								try {
									int annio = int.Parse(words[0]);
									int paso = int.Parse(words[1]);
									if (paso > rangoMaximo || paso < rangoMinimo) {
										sbErrores.AppendLine($"Dato erróneo paso={paso} en año {annio}. No pegado.");
										continue;
									}
									decimal sup = (decimal)SuperVal(words[2]);
									ListaIn.Add(new XDSeriesTiempo() { CodElemento = XdElemento.CodElemento, TipoDato = TipoValor, Cod2TipoDato = TipoValor2 > 0 ? TipoValor2 : null, Annio = annio, Paso = paso, Valor = sup });
								} catch (Exception ex) {
								}
							} else {
								try {
									DateTime fecha = DateTime.Parse(words[0]);
									decimal sup = (decimal)SuperVal(words[1]);
									// This branch is reached only when the kind is not
									// TiempoMensual, so the scenario list is the right target.
									proyecto.Escenario.XdSeriesTiempos.Add(new XDSeriesTiempo() { CodElemento = XdElemento.CodElemento, TipoDato = TipoValor, Cod2TipoDato = TipoValor2 > 0 ? TipoValor2 : null, Fecha = fecha, Valor = sup });
								} catch (Exception ex) {
								}
							}
						}
					}
				} else if (TipoDatoSerie == eTipoDatoSerie.MensualMedio || TipoDatoSerie == eTipoDatoSerie.PasoMedio) {
					// One value per line, given in order to month or step 1, 2 and so on; extra
					// lines after month 12 or step Escala are ignored.
					int paso = 1;
					foreach (var line in lines) {
						try {
							double sup = SuperVal(line);
							if (TipoDatoSerie == eTipoDatoSerie.MensualMedio) {
								ValoresMensuales.First(o => o.Mes == paso).Valor = sup;
								paso++;
								if (paso > 12) {
									break;
								}
							} else {
								ValoresPasos.First(o => o.Paso == paso).Valor = (decimal)sup;
								paso++;
								if (paso > proyecto.Escenario.XdEscenario.Escala) {
									break;
								}
							}
						} catch (Exception ex) {
						}
					}
				} else if (TipoDatoSerie == eTipoDatoSerie.TiempoFechaAforo) {
					// Gauging paste also replaces the current records, and writes each parsed line
					// or error message to the console log.
					MiraRa.CSV.Listas.sG_SeriesAforos.RemoveAll(o => o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor);
					StringBuilder sb = new StringBuilder();
					foreach (var line in lines) {
						try {
							List<string> words = line.Split(new[] { "\t" }, StringSplitOptions.RemoveEmptyEntries).ToList();
							if (words.Count < 2) {
								sb.AppendLine($"Error Paste dato {line}");
								continue;
							}
							DateTime fecha = DateTime.Parse(words[0]);
							decimal sup = (decimal)SuperVal(words[1]);
							sb.AppendLine($"{line} -> {fecha.ToString("d")} --> {sup.ToString()}");
							MiraRa.CSV.Listas.sG_SeriesAforos.Add(new SG_SeriesAforo() { CodElemento = XdElemento.CodElemento, TipoDato = TipoValor, Fecha = fecha, Valor = sup });
						} catch (Exception ex) {
							sb.AppendLine(ex.Message);
						}
					}
					aqtComunes.miConsola.WriteLine(sb.ToString());
				}
			}
		}
		btnPasteError = sbErrores.ToString();
		StateHasChanged();
	}

	/// <summary>
	/// Writes the active rows as CSV using current-culture formatting. The flush is needed before
	/// rewinding the stream, otherwise buffered text would be missing. Kinds without their own
	/// branch copy ValoresAforos.
	/// </summary>
	private async void btnCopiar() {
		try {
			MemoryStream resultado = new MemoryStream();
			var csv = new CsvWriter(new StreamWriter(resultado), System.Globalization.CultureInfo.CurrentCulture, false);
			if (TipoDatoSerie == eTipoDatoSerie.TiempoFecha || TipoDatoSerie == eTipoDatoSerie.TiempoMensual) {
				csv.WriteRecords(ValoresSerie.ToList());
			} else if (TipoDatoSerie == eTipoDatoSerie.MensualMedio) {
				csv.WriteRecords(ValoresMensuales.ToList());
			} else if (TipoDatoSerie == eTipoDatoSerie.PasoMedio) {
				csv.WriteRecords(ValoresPasos.ToList());
			}
			else {
				csv.WriteRecords(ValoresAforos.ToList());
			}
			csv.Flush();
			resultado.Position = 0;
			string value = new StreamReader(resultado).ReadToEnd();
			await clipboard.WriteTextAsync(value);
		} catch (Exception ex) {
		}
	}

	/// <summary>
	/// Removes every row for element, value type and, when positive, TipoValor2 from the list of the active kind. The sweep
	/// after the switch acts only for dated series, and it copies the matches to a list first because a
	/// list cannot be changed while it is being enumerated.
	/// </summary>
	private void btnBorrar() {
		if (TipoDatoSerie != null) {
			switch (TipoDatoSerie) {
				case eTipoDatoSerie.MensualMedio:
				case eTipoDatoSerie.PasoMedio:
					break;
				case eTipoDatoSerie.TiempoFecha:
				case eTipoDatoSerie.TiempoMensual:
					List<XDSeriesTiempo> ListaIn = (TipoDatoSerie == eTipoDatoSerie.TiempoMensual) ? MiraRa.CSV.Listas.XdSeriesTiempoMensual : proyecto.Escenario.XdSeriesTiempos;
					ListaIn.RemoveAll(o => {
						if (o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor && (!(TipoValor2 > 0) || o.Cod2TipoDato == TipoValor2)) {
							return true;
						}
						return false;
					});
					break;
				case eTipoDatoSerie.TiempoFechaAforo:
					MiraRa.CSV.Listas.sG_SeriesAforos.RemoveAll(o => o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor);
					break;
				default:
					break;
			}
		}
		foreach (var item in proyecto.Escenario.XdSeriesTiempos.Where(o => {
			if (TipoDatoSerie == eTipoDatoSerie.TiempoFecha && o.CodElemento == XdElemento.CodElemento && o.TipoDato == TipoValor && (!(TipoValor2 > 0) || o.Cod2TipoDato == TipoValor2)) {
				return true;
			}
			return false;
		}).ToList()) {
			proyecto.Escenario.XdSeriesTiempos.Remove(item);
		}
		StateHasChanged();
	}
	#endregion

	/// <summary>
	/// Treats the last dot or comma as the decimal point and drops the other separators: "1.234,5"
	/// becomes "1.234.5", then "1234.5", then 1234.5. Text that cannot be parsed gives 0 instead of
	/// an exception.
	/// </summary>
	public static double SuperVal(string valor) {
		try {
			string texto = valor.Trim().Replace(" ", "").Replace(",", ".");
			string[] partes = texto.Split('.');
			if (partes.Length > 1) {
				texto = string.Join("", partes.Take(partes.Length - 1).ToArray());
				texto = string.Format("{0}.{1}", texto, partes.Last());
			}
			try {
				return double.Parse(texto, System.Globalization.CultureInfo.InvariantCulture);
			} catch (Exception) {
				return 0;
			}
		} catch (Exception) {
			return 0;
		}
	}

	#region Funciones Gráfico
	/// <summary>
	/// Label of the chart button, switched between show and hide by btnVerGrafico.
	/// </summary>
	private string TxVerGrafico = Textos.TX.vergrafico;

	/// <summary>
	/// Toggles the chart and its label, then asks for a render through the component dispatcher.
	/// </summary>
	private void btnVerGrafico() {
		Graficar = !Graficar;
		if (Graficar) {
			TxVerGrafico = Textos.TX.ocultargrafico;
		} else {
			TxVerGrafico = Textos.TX.vergrafico;
		}
		InvokeAsync(new Action(() => {
			StateHasChanged();
		}));
	}

	/// <summary>
	/// Builds label/value points for each kind; other kinds fall through to the per-step rows. A
	/// null value throws, and the catch then returns the points collected so far.
	/// </summary>
	private List<DatoItem> DameSerieGraficar() {
		List<DatoItem> resultado = new List<DatoItem>();
		try {
			switch (TipoDatoSerie) {
				case eTipoDatoSerie.ModeloEstadistico:
					break;
				case eTipoDatoSerie.TiempoFecha:
					foreach (XDSeriesTiempo item in DameItems()) {
						DatoItem dato = new DatoItem();
						if (proyecto.Escenario.XdEscenario.CodTiempo == 1) {
							dato.x = item.Fecha.ToString();
						} else {
							dato.x = item.FechaP;
						}
						dato.y = (double)item.Valor.Value;
						resultado.Add(dato);
					}
					break;
				case eTipoDatoSerie.MensualMedio:
					// Index 0 is blank so that Mes values 1 to 12 index the array directly.
					string[] meses = new string[] { "", "ene", "feb", "mar", "abr", "may", "jun", "jul", "ago", "sep", "oct", "nov", "dic" };
					foreach (XDSeriesMensualMedio item in ValoresMensuales) {
						DatoItem dato = new DatoItem();
						dato.x = meses[item.Mes];
						dato.y = item.Valor.Value;
						resultado.Add(dato);
					}
					break;
				default:
					foreach (XDSeriesMedio item in ValoresPasos) {
						DatoItem dato = new DatoItem();
						dato.x = item.Paso.ToString();
						dato.y = (double)item.Valor.Value;
						resultado.Add(dato);
					}
					break;
			}
		} catch (Exception) {
		}
		return resultado;
	}

	/// <summary>
	/// With CodTiempo 1 the axis uses the Fecha property; otherwise it uses FechaP.
	/// </summary>
	private string DameCategoria() {
		if (proyecto.Escenario.XdEscenario.CodTiempo == 1) {
			return "Fecha";
		}
		return "FechaP";
	}

	/// <summary>
	/// Only when CodTiempo is 1 are labels formatted as short dates; otherwise they are empty.
	/// </summary>
	private string DameFormatoX(object value) {
		if (proyecto.Escenario.XdEscenario.CodTiempo == 1) {
			return Convert.ToDateTime(value).ToString("d");
		}
		return "";
	}

	/// <summary>
	/// Single-value and model kinds have nothing to chart.
	/// </summary>
	private bool VerGrafico {
		get {
			if (Graficar) {
				return TipoDatoSerie != eTipoDatoSerie.Ctte && TipoDatoSerie != eTipoDatoSerie.ModeloEstadistico;
			}
			return false;
		}
	}

	/// <summary>
	/// Builds the chart series and returns null when hidden or on failure. For dated series it
	/// first sets the shared static TablaResultadosPaso.NumeroPasosMes to Escala/12 with integer
	/// division, so 48 steps give 4 and a missing Escala gives 1. Monthly series set it to 1.
	/// </summary>
	private List<RsGraficoLineas> SeriesVer {
		get {
			if (VerGrafico) {
				try {
					switch (TipoDatoSerie) {
						case eTipoDatoSerie.TiempoFecha:
							TablaResultadosPaso.NumeroPasosMes = MiraRa.CSV.Listas.XdEscenario.Escala.GetValueOrDefault(12) / 12;
							return RsGraficoLineasList.Set(DameItems(), default(eTipoResultado));
						case eTipoDatoSerie.TiempoMensual:
							TablaResultadosPaso.NumeroPasosMes = 1;
							return RsGraficoLineasList.Set(DameItems(), default(eTipoResultado));
						case eTipoDatoSerie.MensualMedio:
							return RsGraficoLineasList.Set(ValoresMensuales.ToList(), default(eTipoResultado));
						case eTipoDatoSerie.PasoMedio:
							return RsGraficoLineasList.Set(ValoresPasos.ToList(), default(eTipoResultado));
						case eTipoDatoSerie.TiempoFechaAforo:
							return RsGraficoLineasList.Set(ValoresAforos.ToList(), eTipoResultado.Aforos);
					}
				} catch (Exception) {
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The axis is treated as dates for the three time-series kinds.
	/// </summary>
	private bool EjeX_Fecha {
		get {
			return (TipoDatoSerie == eTipoDatoSerie.TiempoFecha || TipoDatoSerie == eTipoDatoSerie.TiempoMensual || TipoDatoSerie == eTipoDatoSerie.TiempoFechaAforo);
		}
	}
	#endregion

	/// <summary>
	/// One chart point: x is the label text, y the value.
	/// </summary>
	public class DatoItem {
		public string x { get; set; }
		public double y { get; set; }
	}
}
