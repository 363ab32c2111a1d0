/*
 * Screen-mode and menu-function values with explicit numbers, passed through the event handler
 * delegates.
 */
namespace MiraRa.Compartido
{
    public enum eModo { Forms = 0, Mapa = 1, Seleccionar = 2, escritorio = Forms, movil = Mapa, Seleccion = Seleccionar, Ninguno = -1 }
    public enum eFuncionMenus
    {
        Idioma = 0,
        AcercaDe = 1,
        Abrir = 2,
        Cerrar = 3,
        Salir = 4,
        Nuevo = 5,
        Guardar = 6,
        GuardarComo = 7,
        idioma = Idioma,
        CambiaIdioma = Idioma,
        acercaDe = AcercaDe,
        Acerca = AcercaDe,
        Crear_Nuevo = Nuevo,
        guardar = Guardar,
        cerrar = Cerrar,
    }
}
