namespace RALVALOR.Core.Models.InnerConflict
{
    public interface IInnerConflictService
    {
    }
}
