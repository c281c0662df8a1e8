namespace RALVALOR.Core.Modifications.Modifiers
{
    public interface INeed
    {
    }
}
