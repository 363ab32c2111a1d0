/*
 * Declares the SimRisk type with no members, so its instances hold no data.
 */
namespace MiraRa.Compartido
{
    public class SimRisk
    {
    }
}
