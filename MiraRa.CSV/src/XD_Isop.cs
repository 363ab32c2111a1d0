/*
 * Pairs a group number with an integer activation setting.
 */
namespace MiraRa.CSV
{
    public class XD_Isop
    {
        public int NGrupo { get; set; }
        public int ActivaControlIsop { get; set; }
    }
}
