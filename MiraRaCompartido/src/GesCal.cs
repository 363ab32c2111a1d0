/*
 * Entity class with no members beyond a parameterless constructor.
 */
namespace MiraRa.Compartido
{
    public class GesCal
    { 
        public GesCal()
        {
        }
    }
}
