/*
 * Browser side of the BlazorLeaflet stand-in (the fork used by Mapa is not in the package registry).
 * An ES module over leaflet from npm (lib/leaflet, copied at build). One state per map id: the
 * GeoJSON features on the map (by feature id), the connection being drawn, the selection and, in
 * edit mode, the handles that move line vertices and nodes. Each change is reported to the .NET Map.
 * Features follow MiraRa's properties: CodElemento, CodTipoElemento, Nombre, NudoOrigen, NudoDestino.
 */
import * as L from './lib/leaflet/leaflet-src.esm.js';

const hoja = document.createElement('link');
hoja.rel = 'stylesheet';
hoja.href = new URL('./lib/leaflet/leaflet.css', import.meta.url).href;
document.head.appendChild(hoja);

const mapas = {};

// Color por tipo de elemento: nudos, embalses, demandas, acuíferos y el resto
function color(tipo) {
    if (tipo === 1 || tipo === 10) return '#444444';
    if (tipo === 12) return '#1f5fbf';
    if (tipo >= 30 && tipo <= 32) return '#d9822b';
    if (tipo >= 110 && tipo <= 117) return '#8c5a2b';
    return '#2b8c3e';
}

function propiedades(f) {
    const p = f.properties || {};
    return { CodElemento: p.CodElemento != null ? Number(p.CodElemento) : null, CodTipoElemento: Number(p.CodTipoElemento || 0) };
}

function latlng(e) { return { lat: e.lat, lng: e.lng }; }

function handle(latlngs, fondo) {
    return L.marker(latlngs, {
        draggable: true,
        icon: L.divIcon({ className: '', iconSize: [12, 12], html: `<div style="width:10px;height:10px;border:2px solid #c00;background:${fondo}"></div>` })
    });
}

// Partes de la geometría: puntos y líneas (las líneas como lista de [lng, lat])
function lineas(f) {
    const g = f.geometry;
    if (!g) return [];
    if (g.type === 'LineString') return [g.coordinates];
    if (g.type === 'GeometryCollection') return g.geometries.filter(x => x.type === 'LineString').map(x => x.coordinates);
    return [];
}
function puntos(f) {
    const g = f.geometry;
    if (!g) return [];
    if (g.type === 'Point') return [g];
    if (g.type === 'GeometryCollection') return g.geometries.filter(x => x.type === 'Point');
    return [];
}

function leer(json) {
    if (!json) return [];
    const d = typeof json === 'string' ? JSON.parse(json) : json;
    if (Array.isArray(d)) return d;
    if (d.type === 'FeatureCollection') return d.features;
    return [d];
}

function dibujar(st, f, capaId) {
    const tipo = propiedades(f).CodTipoElemento;
    const c = color(tipo);
    const capa = L.geoJSON(f, {
        interactive: st.capas[capaId].interactiva,
        style: () => ({ color: c, weight: 3 }),
        pointToLayer: (p, ll) => L.circleMarker(ll, { radius: 7, color: '#222', weight: 1, fillColor: c, fillOpacity: 0.9, bubblingMouseEvents: false })
    });
    capa.eachLayer(l => { if (l.options) l.options.bubblingMouseEvents = false; });
    if (f.properties && f.properties.Nombre) capa.bindTooltip(String(f.properties.Nombre));
    capa.on('click', e => {
        L.DomEvent.stopPropagation(e);
        const props = propiedades(f);
        st.dotnet.invokeMethodAsync('NotifyLayerClick', capaId, { latLng: latlng(e.latlng), properties: props });
        if (st.editando && props.CodElemento != null) st.dotnet.invokeMethodAsync('NotifyElementoSeleccionado', props.CodElemento);
    });
    capa.on('dblclick', e => {
        L.DomEvent.stopPropagation(e);
        const props = propiedades(f);
        if (st.editando && props.CodElemento != null) st.dotnet.invokeMethodAsync('NotifyEditarElemento', props.CodElemento);
    });
    capa.addTo(st.map);
    return capa;
}

function quitar(st, id) {
    const e = st.elementos[id];
    if (!e) return;
    st.map.removeLayer(e.capa);
    delete st.elementos[id];
}

function poner(st, f, capaId) {
    const id = String(f.id);
    quitar(st, id);
    st.elementos[id] = { feature: f, capa: dibujar(st, f, capaId), capaId };
}

export function create(id, elemento, op, dotnet) {
    const map = L.map(elemento, { center: [op.lat, op.lng], zoom: op.zoom, maxZoom: op.maxZoom, zoomControl: op.zoomControl, doubleClickZoom: false });
    const st = { map, dotnet, capas: {}, elementos: {}, temporal: L.layerGroup().addTo(map), asas: L.layerGroup().addTo(map), editando: false, dibujo: null, seleccion: null };
    mapas[id] = st;

    map.on('click', e => {
        if (st.dibujo) {
            st.dibujo.vertices.push(e.latlng);
            st.dibujo.linea.setLatLngs(st.dibujo.vertices);
        }
        dotnet.invokeMethodAsync('NotifyClick', { latLng: latlng(e.latlng), properties: null });
    });
    map.on('contextmenu', e => dotnet.invokeMethodAsync('NotifyContextMenu', { latLng: latlng(e.latlng), properties: null }));
    map.on('mousemove', e => {
        if (st.dibujo) st.dibujo.linea.setLatLngs([...st.dibujo.vertices, e.latlng]);
    });
    map.on('keydown', e => dotnet.invokeMethodAsync('NotifyKeyDown', { keyCode: e.originalEvent.keyCode }));
}

export function destroy(id) {
    const st = mapas[id];
    if (st) { st.map.remove(); delete mapas[id]; }
}

export function addGeoJson(id, capaId, json, interactiva, enEdicion, nombre) {
    const st = mapas[id];
    st.capas[capaId] = { interactiva, nombre };
    for (const f of leer(json)) poner(st, f, capaId);
    if (st.editando) crearAsas(st);
}

export function fitToLayers(id) {
    const st = mapas[id];
    let limites = null;
    for (const e of Object.values(st.elementos)) {
        const b = e.capa.getBounds();
        if (!b.isValid()) continue;
        limites = limites ? limites.extend(b) : L.latLngBounds(b.getSouthWest(), b.getNorthEast());
    }
    if (limites) st.map.fitBounds(limites, { padding: [20, 20] });
}

export function clearMap(id) {
    const st = mapas[id];
    for (const k of Object.keys(st.elementos)) quitar(st, k);
    st.capas = {};
    limpiar(id);
    st.asas.clearLayers();
}

export function limpiar(id) {
    const st = mapas[id];
    st.temporal.clearLayers();
    st.dibujo = null;
    seleccionar(st, null);
}

function seleccionar(st, idElemento) {
    if (st.seleccion && st.elementos[st.seleccion]) st.elementos[st.seleccion].capa.resetStyle();
    st.seleccion = null;
    if (idElemento != null && st.elementos[idElemento]) {
        st.elementos[idElemento].capa.setStyle({ color: '#ff0000', weight: 5 });
        st.seleccion = idElemento;
    }
}

export function selectFeature(id, json) {
    const f = leer(json)[0];
    seleccionar(mapas[id], f ? String(f.id) : null);
}

export function zoomToFeature(id, json) {
    const st = mapas[id];
    const f = leer(json)[0];
    const e = f && st.elementos[String(f.id)];
    if (!e) return;
    const b = e.capa.getBounds();
    if (b.isValid()) st.map.fitBounds(b, { maxZoom: 16, padding: [40, 40] });
}

export function deleteFeature(id, json) {
    const st = mapas[id];
    const f = leer(json)[0];
    if (f) quitar(st, String(f.id));
    if (st.editando) crearAsas(st);
}

export function nombreChanged(id, json) {
    const st = mapas[id];
    const f = leer(json)[0];
    const e = f && st.elementos[String(f.id)];
    if (!e) return;
    e.feature.properties.Nombre = f.properties.Nombre;
    e.capa.unbindTooltip().bindTooltip(String(f.properties.Nombre));
}

// Conexiones: una línea desde un elemento (initPoliline) o desde una marca nueva (initMarkerConexion);
// cada pulsación en el mapa añade un vértice y endConexion la cierra en el elemento final
export function initPoliline(id, inicio) {
    const st = mapas[id];
    st.temporal.clearLayers();
    const v = [L.latLng(inicio.lat, inicio.lng)];
    st.dibujo = { vertices: v, linea: L.polyline(v, { color: '#c00', dashArray: '6 4', interactive: false }).addTo(st.temporal), marca: null };
}

export function initMarkerConexion(id, punto, codElemento, codTipoElemento) {
    const st = mapas[id];
    initPoliline(id, punto);
    st.dibujo.marca = L.circleMarker([punto.lat, punto.lng], { radius: 7, color: '#c00', fillColor: color(codTipoElemento), fillOpacity: 0.9, interactive: false }).addTo(st.temporal);
}

export function endConexion(id, fin) {
    const st = mapas[id];
    const d = st.dibujo;
    if (!d) return '';
    const v = [...d.vertices, L.latLng(fin.lat, fin.lng)];
    const linea = { type: 'Feature', properties: {}, geometry: { type: 'LineString', coordinates: v.map(p => [p.lng, p.lat]) } };
    let texto = JSON.stringify(linea) + '|';
    if (d.marca) {
        const p = d.vertices[0];
        texto += JSON.stringify({ type: 'Feature', properties: {}, geometry: { type: 'Point', coordinates: [p.lng, p.lat] } });
    }
    st.temporal.clearLayers();
    st.dibujo = null;
    return texto;
}

// Edición: vértices de las líneas (arrastrar, pulsar el punto medio para añadir, botón derecho para quitar)
// y nudos (arrastrar mueve también los extremos de las líneas que salen o llegan a ellos)
export function editando(id, valor) {
    const st = mapas[id];
    st.editando = valor;
    if (valor) crearAsas(st); else st.asas.clearLayers();
}

function crearAsas(st) {
    st.asas.clearLayers();
    for (const e of Object.values(st.elementos)) {
        const cod = propiedades(e.feature).CodElemento;
        if (cod == null) continue;
        for (const c of lineas(e.feature)) asasLinea(st, e, cod, c);
        for (const p of puntos(e.feature)) asaNudo(st, cod, p);
    }
}

function redibujar(st, e) {
    poner(st, e.feature, e.capaId);
    crearAsas(st);
}

function asasLinea(st, e, cod, c) {
    for (let i = 1; i < c.length - 1; i++) {
        const anterior = { lat: c[i][1], lng: c[i][0] };
        const m = handle([anterior.lat, anterior.lng], '#fff').addTo(st.asas);
        m.on('dragend', () => {
            const n = m.getLatLng();
            c[i] = [n.lng, n.lat];
            st.dotnet.invokeMethodAsync('NotifyDragEditMarker', cod, latlng(n), anterior, false, i);
            redibujar(st, e);
        });
        m.on('contextmenu', ev => {
            L.DomEvent.stopPropagation(ev);
            c.splice(i, 1);
            st.dotnet.invokeMethodAsync('NotifyRemoveNodo', cod, anterior, false, i);
            redibujar(st, e);
        });
    }
    for (let i = 1; i < c.length; i++) {
        const medio = { lat: (c[i - 1][1] + c[i][1]) / 2, lng: (c[i - 1][0] + c[i][0]) / 2 };
        const m = handle([medio.lat, medio.lng], 'rgba(255,255,255,0.4)').addTo(st.asas);
        m.on('click', ev => {
            L.DomEvent.stopPropagation(ev);
            c.splice(i, 0, [medio.lng, medio.lat]);
            st.dotnet.invokeMethodAsync('NotifyNewNodo', cod, medio, true, i);
            redibujar(st, e);
        });
        m.on('dragend', () => {
            const n = m.getLatLng();
            c.splice(i, 0, [n.lng, n.lat]);
            st.dotnet.invokeMethodAsync('NotifyDragEditMarker', cod, latlng(n), medio, true, i);
            redibujar(st, e);
        });
    }
}

function asaNudo(st, cod, p) {
    const m = handle([p.coordinates[1], p.coordinates[0]], '#ff0').addTo(st.asas);
    m.on('dragend', () => {
        const n = m.getLatLng();
        p.coordinates = [n.lng, n.lat];
        const desde = [], hasta = [];
        for (const e of Object.values(st.elementos)) {
            const pr = e.feature.properties || {};
            let cambia = false;
            for (const c of lineas(e.feature)) {
                if (Number(pr.NudoOrigen) === cod) { c[0] = [n.lng, n.lat]; cambia = true; }
                if (Number(pr.NudoDestino) === cod) { c[c.length - 1] = [n.lng, n.lat]; cambia = true; }
            }
            if (!cambia) continue;
            if (Number(pr.NudoOrigen) === cod) desde.push(JSON.stringify(e.feature)); else hasta.push(JSON.stringify(e.feature));
            // Las líneas cambiadas vuelven al mapa como capas nuevas desde .NET (OnDragNodo)
            quitar(st, String(e.feature.id));
        }
        const propio = st.elementos[String(cod)];
        if (propio) poner(st, propio.feature, propio.capaId);
        crearAsas(st);
        st.dotnet.invokeMethodAsync('NotifyDragNodo', cod, latlng(n), desde, hasta);
    });
}
