/*
 * Browser side of the Blazor-ApexCharts stand-in (the package is not in the registry): draws one
 * apexcharts chart per id from the options and series that ApexChart<TItem> sends, replacing the
 * previous drawing of that id. apexcharts comes from npm (lib/apexcharts, copied at build).
 */
import ApexCharts from './lib/apexcharts/apexcharts.esm.js';

const graficos = {};

export async function dibujar(id, elemento, opcionesJson, seriesJson, titulo, tipoEjeX) {
    const opciones = JSON.parse(opcionesJson);
    const series = JSON.parse(seriesJson);
    const config = {
        ...opciones,
        chart: { ...(opciones.chart || {}), type: 'line', height: 350 },
        title: { text: titulo },
        xaxis: { ...(opciones.xaxis || {}), ...(tipoEjeX ? { type: tipoEjeX } : {}) },
        series: series.map(s => ({ name: s.name, type: s.type, data: s.data })),
        stroke: { width: series.map(s => s.width ?? 2) }
    };
    if (series.some(s => s.color)) config.colors = series.map(s => s.color);
    destruir(id);
    const grafico = new ApexCharts(elemento, config);
    graficos[id] = grafico;
    await grafico.render();
}

export function destruir(id) {
    if (graficos[id]) {
        graficos[id].destroy();
        delete graficos[id];
    }
}
