namespace RALVALOR.Core.Models.Monument.Scaffolds
{
    public class MonumentScaffold
    {
    }
}
