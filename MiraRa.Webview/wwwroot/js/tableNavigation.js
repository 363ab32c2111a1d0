/*
 * tableNavigation.init(): en las tablas de las series (DatosSerie, SerieEmbGeometrias) las flechas
 * arriba/abajo e Intro (Mayús+Intro hacia arriba) llevan a la entrada de la misma columna en la fila
 * anterior o siguiente, y las flechas izquierda/derecha a la celda vecina cuando el cursor está en el
 * borde del texto. Las páginas la llaman tras cada pintado: escucha una sola vez en el documento.
 */
window.tableNavigation = {
    iniciado: false,
    init: function () {
        if (this.iniciado) return;
        this.iniciado = true;
        document.addEventListener('keydown', function (e) {
            const origen = e.target;
            if (!(origen instanceof HTMLInputElement) || origen.type === 'checkbox') return;
            const celda = origen.closest('td');
            const fila = celda && celda.parentElement;
            const tabla = fila && fila.closest('table');
            if (!tabla) return;
            const columna = Array.prototype.indexOf.call(fila.children, celda);
            const filas = Array.from(tabla.querySelectorAll('tr'));
            const enFila = (tr, col) => tr && tr.children[col] ? tr.children[col].querySelector('input') : null;
            let destino = null;
            const enBorde = (inicio) => {
                try {
                    if (origen.selectionStart === null) return true;
                    return inicio ? origen.selectionStart === 0 && origen.selectionEnd === 0
                                  : origen.selectionEnd === origen.value.length;
                } catch (x) { return true; }
            };
            if (e.key === 'ArrowDown' || e.key === 'ArrowUp' || e.key === 'Enter') {
                const paso = (e.key === 'ArrowUp' || (e.key === 'Enter' && e.shiftKey)) ? -1 : 1;
                for (let i = filas.indexOf(fila) + paso; i >= 0 && i < filas.length && !destino; i += paso)
                    destino = enFila(filas[i], columna);
            } else if (e.key === 'ArrowLeft' && enBorde(true)) {
                for (let c = columna - 1; c >= 0 && !destino; c--) destino = enFila(fila, c);
            } else if (e.key === 'ArrowRight' && enBorde(false)) {
                for (let c = columna + 1; c < fila.children.length && !destino; c++) destino = enFila(fila, c);
            }
            if (destino) {
                e.preventDefault();
                destino.focus();
                if (destino.select) destino.select();
            }
        });
    }
};
