/*
 * Loads the saved simulations from the project's archive when the user asks to see them, and
 * builds a second list by passing each one to the Rs_SimulacionesPreviasGuardadas2 constructor.
 * Export hands that second list to ProyectoExportar and then has it write a copy of the project.
 */
using MiraRa.CSV.resultados;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;
using Radzen.Blazor.Rendering;
using static Textos.TX;

namespace MiraRa.Webview.Pages.Componentes.OpcionesVarias;

public partial class MenuPublicarResultados : ComponentBase
{
    [Inject]
    public Proyecto proyecto { get; set; }

    public string? Titulo1 { get; set; }
    public string Titulo2 { get; set; }
    public string LogoPublicar { get; set; }

    GestorResultados Resultados { get; set; }
    List<Rs_SimulacionesPreviasGuardadas2> EnZipCopia { get; set; }

    bool VerSimulaciones { get; set; }
    protected override void OnInitialized()
    {
        base.OnInitialized();
    }

    void BtnVerSimulaciones()
    {

        // A new GestorResultados is built on every press, so the table is reloaded from the
        // project's archive each time.
        Resultados = new GestorResultados(proyecto.ArchivoZip);
        EnZipCopia = new List<Rs_SimulacionesPreviasGuardadas2>();
        foreach (Rs_SimulacionesPreviasGuardadas2 dato in Resultados.Simulaciones)
        {
            EnZipCopia.Add(new Rs_SimulacionesPreviasGuardadas2(dato));
        }   

        // The markup then swaps the button for the table, whose checkboxes bind to
        // Resultados.Simulaciones.
        VerSimulaciones = true;
    }

    void BtnExportar()
    {
        ProyectoExportar exportarProyecto = new ProyectoExportar(proyecto);
        // EnZipCopia is only assigned in BtnVerSimulaciones, so this is the list from the last
        // press of that button.
        exportarProyecto.AddResultados(EnZipCopia);
        exportarProyecto.GuardaCopia();     

    }

   

}   
