namespace RALVALOR.Core.Models.ResourceStorages
{
    public interface IInfluenceableValue
    {
    }
}
