namespace RALVALOR.Core.Installers
{
    public static class UtilInstaller
    {
    }
}
