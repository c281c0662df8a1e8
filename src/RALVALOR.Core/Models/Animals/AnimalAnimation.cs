/*
 * The poses an animal is shown in; AnimalService uses Stand and Walk.
 */
namespace RALVALOR.Core.Models.Animals
{
    public enum AnimalAnimation
    {
        Stand,
        Walk,
        Dead
    }
}
