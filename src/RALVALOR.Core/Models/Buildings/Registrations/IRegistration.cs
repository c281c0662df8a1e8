namespace RALVALOR.Core.Models.Buildings.Registrations
{
    public interface IRegistration<T>
    {
    }
}
