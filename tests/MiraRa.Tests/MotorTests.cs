/*
 * Pruebas del motor de simulación, llamado como lo llama VentanaEjecucion.
 */
using aqtOptimizador;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using Xunit;

namespace MiraRa.Tests
{
    [Collection("DirectorioDeTrabajo")]
    public class MotorTests
    {
        /// <summary>Como VentanaEjecucion: carpeta del escenario y Sistema0 con el modelo del escenario.</summary>
        static int Ejecuta(Proyecto proyecto)
        {
            Directory.SetCurrentDirectory(Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);
            var problema = new Sistema0(proyecto.Escenario.XdEscenario.CodModelo ?? ECodModelo.AQT_SIM, proyecto.Escenario.FileNameDB, string.Empty, true);
            return problema.ProcesoCompleto();
        }

        [Fact]
        public void SimulacionMinimaLlegaAlFinal()
        {
            var bd = ModeloPrueba.Minimo();
            var proyecto = ModeloPrueba.Abrir(bd);
            Assert.Equal(0, Ejecuta(proyecto));
            var dir = Path.GetDirectoryName(bd);
            Assert.True(File.Exists(Path.Combine(dir, "InfoUltimaSimulacion.csv")));
            Assert.True(File.Exists(Path.Combine(dir, "aqtTablaCaudal.csv")));
        }
    }
}
