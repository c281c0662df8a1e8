namespace RALVALOR.Core.Models.Monument.Pillars
{
    public class MonumentPillarShape
    {
    }
}
