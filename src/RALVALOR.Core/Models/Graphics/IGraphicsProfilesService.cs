namespace RALVALOR.Core.Models.Graphics
{
    public interface IGraphicsProfilesService
    {
    }
}
