/*
 * Declares the chart styles a result sheet can use: lines or stacked areas.
 */
using MiraRa.Compartido;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Microsoft.AspNetCore.Components;

namespace MiraRa.Webview.Pages.FichasResultados
{
    internal enum eTipoGrafico { Lineas, AreasApiladas }
}
