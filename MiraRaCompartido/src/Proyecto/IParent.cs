/*
 * Declares delegate signatures for events that carry an element, an element code with a mode, a
 * scenario, or a menu function with an option string.
 */
using MiraRa.CSV;

namespace MiraRa.Compartido.Proyecto
{
    public delegate void ElementoEventHandler(XDElemento elemento);
    public delegate void CodElementoEventHandler(int CodElem, eModo modo);
    public delegate void XdEscenarioEventHandler();
    public delegate void SendXdEscenarioEventHandler(XDEscenario xDEscenario);
    public delegate void MenuEventHandler(eFuncionMenus Funcion, string Opcion);
    public delegate void EsquemaEventHandler();



}
