namespace RALVALOR.Core.Models.Animals
{
    public interface IAnimalService
    {
    }
}
