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
        [Fact]
        public void SimulacionMinimaLlegaAlFinal()
        {
            var bd = ModeloPrueba.Minimo();
            var proyecto = ModeloPrueba.Abrir(bd);
            Assert.Equal(0, ModeloPrueba.Ejecuta(proyecto));
            var dir = Path.GetDirectoryName(bd);
            Assert.True(File.Exists(Path.Combine(dir, "InfoUltimaSimulacion.csv")));
            Assert.True(File.Exists(Path.Combine(dir, "aqtTablaCaudal.csv")));
        }
    }
}
