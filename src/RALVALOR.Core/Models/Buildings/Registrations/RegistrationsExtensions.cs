namespace RALVALOR.Core.Models.Buildings.Registrations
{
    public static class RegistrationsExtensions
    {
    }
}
