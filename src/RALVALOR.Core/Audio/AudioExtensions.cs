namespace RALVALOR.Core.Audio
{
    public static class AudioExtensions
    {
    }
}
