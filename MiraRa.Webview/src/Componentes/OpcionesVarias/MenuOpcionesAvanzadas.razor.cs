/*
 * Lets the user edit three single-character data-file separators and a free-text process
 * configuration, keeping the edits in working state until the dialog is accepted. OnInitialized
 * loads the configuration text from the project archive and copies the current separators from V
 * into the Opciones dictionary. The render tree binds each separator box to Opciones and the text
 * area to Value. Each keystroke runs OnChange, which may revert a value to the one stored in V.
 * btnAceptar writes Opciones back into V and saves the text, and both buttons close the dialog and
 * notify the project.
 */
using System.Linq.Expressions;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using static MiraRa.CSV.Cultura;
using static MiraRa.CSV.Listas;

namespace MiraRa.Webview.Pages.Componentes.OpcionesVarias;

public class MenuOpcionesAvanzadas : ComponentBase
{
    /// <summary>
    /// Working separators keyed by role. The inputs read and write this dictionary, and V is
    /// updated from it only in btnAceptar.
    /// </summary>
    private Dictionary<eOpcionesSeparadores, string> Opciones;

    [Inject]
    public Proyecto proyecto { get; set; }

    /// <summary>
    /// Holds the stored separator settings. RestauraOpcion reads its fields back, so they act as
    /// the fallback for any rejected edit until btnAceptar assigns them.
    /// </summary>
    private XDVersion V = XdVersion;
    /// <summary>
    /// Process configuration text bound to the text area. btnAceptar saves it only when it is not
    /// empty.
    /// </summary>
    private string Value;

    [Inject]
    DialogService dialogo { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Loaded before the first render so the text area starts with the project's current
        // configuration.
        Value = proyecto.ArchivoZip.DameConfigAQT();
        Opciones = new Dictionary<eOpcionesSeparadores, string>()
        {
            { eOpcionesSeparadores.SepDecimal, V.FormatoCSV_NumberDecimalSeparator },
            { eOpcionesSeparadores.SepListas, V.FormatoCSV_ListSeparator },
            { eOpcionesSeparadores.SepMiles, V.FormatoCSV_NumberGroupSeparator }
        };
    }

    class Separadores
    {
        internal string Simbolo;
        internal string Descripcion;
    }

    private enum eOpcionesSeparadores
    {
        SepListas,
        SepDecimal,
        SepMiles,
    }

    /// <summary>
    /// A value is accepted only if it is one of four symbols and no other role already uses it. For
    /// example, with lists ";", decimal "," and thousands ".", typing "." for decimal passes the
    /// first check but matches SepMiles, so decimal reverts to the value stored in V. Typing "a",
    /// or clearing the box to "", fails the first check and also reverts.
    /// </summary>
    private void OnChange(string value, eOpcionesSeparadores opcion)
    {
        bool ok = false;
        if (value == ";" || value == "," || value == " " || value == ".")
        {
            ok = true;
        }
        if (ok)
        {
            foreach (var key in Opciones.Keys)
            {
                // The role being edited is skipped, so retyping its own current symbol is not
                // treated as a duplicate.
                if (key.Equals(opcion)) continue;

                if (Opciones[key].Equals(value))
                {
                    ok = false;
                    break;
                }
                if (!ok) break;
            }
        }
        if (!ok)
        {
            // Reverts to the setting in V rather than to the last accepted edit. An earlier valid
            // change to this role in the same dialog is therefore lost.
            RestauraOpcion(opcion);
            return;
        }
        Opciones[opcion] = value;
    }

    /// <summary>
    /// The three cases cover every enum member, so the default branch is never reached.
    /// </summary>
    private void RestauraOpcion(eOpcionesSeparadores opcion)
    {
        switch (opcion)
        {
            default:
                break;
            case eOpcionesSeparadores.SepListas:
                Opciones[opcion] = V.FormatoCSV_ListSeparator;
                break;
            case eOpcionesSeparadores.SepDecimal:
                Opciones[opcion] = V.FormatoCSV_NumberDecimalSeparator;
                break;
            case eOpcionesSeparadores.SepMiles:
                Opciones[opcion] = V.FormatoCSV_NumberGroupSeparator;
                break;
        }
    }

    /// <summary>
    /// Gives the localized name shown beside each box. Any symbol not listed maps to an empty
    /// string.
    /// </summary>
    string DescripcionSeparador(string c) => c switch
    {
        ";" => Textos.TX.Puntoycoma,
        "," => Textos.TX.Coma,
        "." => Textos.TX.Punto,
        " " => Textos.TX.Espacio,
        "" => Textos.TX.Ninguno,
        _ => "",
    };

    void btnAceptar()
    {
        // Raises the version to at least 1.2. For example, 1.0 becomes 1.2 and 1.5 stays 1.5.
        V.Version = Math.Max(V.Version, (decimal)1.2);
        V.FormatoCSV_ListSeparator = Opciones[eOpcionesSeparadores.SepListas];
        V.FormatoCSV_NumberDecimalSeparator = Opciones[eOpcionesSeparadores.SepDecimal];
        V.FormatoCSV_NumberGroupSeparator = Opciones[eOpcionesSeparadores.SepMiles];
        // Called after all three separators are assigned, so it receives the complete new set.
        CulturaInfo(V);

        // An empty text area skips the save, so clearing it leaves the stored configuration as it
        // was.
        if (Value.Length > 0)
        {
            proyecto.ArchivoZip.SaveConfigAQT(Value);
        }

        dialogo.Close(null);
        proyecto.OnCierraVentana();
    }

    /// <summary>
    /// Discards the edits, because V and the archive are never written here.
    /// </summary>
    void btnCancelar()
    {
        dialogo.Close(null);
        proyecto.OnCierraVentana();
    }

    /// <summary>
    /// Each RenderFragment lambda gets its own builder, so the sequence numbers inside it are
    /// scoped to that fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "rz-p-sm-12");
        builder.OpenComponent<RadzenAccordion>(7);
        // Renders two accordion sections: the separator rows and the process configuration text
        // area.
        builder.AddAttribute(8, "Items", (RenderFragment)(items =>
        {
            items.OpenComponent<RadzenAccordionItem>(9);
            items.AddAttribute(10, "Text", Textos.TX.Configuracdecimalylistas);
            items.AddAttribute(11, "TextStyle", "TextStyle.H1");
            items.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<RadzenCard>(13);
                item.AddAttribute(14, "ChildContent", (RenderFragment)(card =>
                {
                    card.AddMarkupContent(15, "<p>Formatos para archivos de datos</p>\r\n");
                    Texto(card, 16, Textos.TX.OpcAvz_txt1);
                    Texto(card, 17, Textos.TX.OpcAvz_txt2);
                    FilaSeparador(card, 18, Textos.TX.Separadorlistas, eOpcionesSeparadores.SepListas);
                    FilaSeparador(card, 19, Textos.TX.Separadordecimales, eOpcionesSeparadores.SepDecimal);
                    FilaSeparador(card, 20, Textos.TX.Separadormiles, eOpcionesSeparadores.SepMiles);
                }));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<RadzenAccordionItem>(21);
            items.AddAttribute(22, "Text", Textos.TX.Configuracprocesos);
            items.AddAttribute(23, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<RadzenCard>(24);
                item.AddAttribute(25, "ChildContent", (RenderFragment)(card =>
                {
                    Texto(card, 26, Textos.TX.OpcAvz_txt3);
                    card.OpenComponent<RadzenTextArea>(27);
                    card.AddAttribute(28, "class", "w-100");
                    card.AddAttribute(29, "Value", Value);
                    // Writes edits back into Value, which is the field btnAceptar saves.
                    card.AddAttribute(30, "ValueChanged", EventCallback.Factory.Create<string>(this, v => Value = v));
                    card.AddAttribute(31, "ValueExpression", (Expression<Func<string>>)(() => Value));
                    card.CloseComponent();
                }));
                item.CloseComponent();
            }));
            items.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Button row. Both Click callbacks are created with this as the receiver.
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "col-auto");
        builder.OpenComponent<RadzenButton>(34);
        builder.AddAttribute(35, "ButtonStyle", ButtonStyle.Primary);
        builder.AddAttribute(36, "Text", Textos.TX.Aceptar);
        builder.AddAttribute(37, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnAceptar));
        builder.CloseComponent();
        builder.OpenComponent<RadzenButton>(38);
        builder.AddAttribute(39, "ButtonStyle", ButtonStyle.Secondary);
        builder.AddAttribute(40, "Text", Textos.TX.Cancelar);
        builder.AddAttribute(41, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnCancelar));
        builder.AddAttribute(42, "class", "ml-2");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps the text in a region so its inner sequence numbers start again at 0 without clashing
    /// with the caller's numbers.
    /// </summary>
    private static void Texto(RenderTreeBuilder builder, int secuencia, string texto)
    {
        builder.OpenRegion(secuencia);
        builder.OpenComponent<RadzenText>(0);
        builder.AddAttribute(1, "TextStyle", TextStyle.Subtitle2);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(b => b.AddContent(0, texto)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds one row with the label, a one-character input bound to Opciones[opcion], and the
    /// symbol's description. It is called once per role, each time with a distinct outer sequence
    /// number.
    /// </summary>
    private void FilaSeparador(RenderTreeBuilder builder, int secuencia, string etiqueta, eOpcionesSeparadores opcion)
    {
        builder.OpenRegion(secuencia);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-5");
        builder.AddContent(4, etiqueta);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-2");
        builder.OpenComponent<RadzenTextBox>(7);
        // Validates on every keystroke, with the role captured in the closure. MaxLength 1 keeps
        // each entry to a single character.
        builder.AddAttribute(8, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, args => OnChange(args.Value.ToString(), opcion)));
        builder.AddAttribute(9, "MaxLength", (long?)1);
        builder.AddAttribute(10, "class", "w-100");
        builder.AddAttribute(11, "Value", Opciones[opcion]);
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, v => OnChange(v, opcion)));
        builder.AddAttribute(13, "ValueExpression", (Expression<Func<string>>)(() => Opciones[opcion]));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col");
        // Recomputed on every render from the current dictionary value, so a reverted symbol shows
        // the name of the restored separator.
        builder.AddContent(16, DescripcionSeparador(Opciones[opcion]));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
