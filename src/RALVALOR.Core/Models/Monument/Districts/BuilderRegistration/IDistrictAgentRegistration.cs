namespace RALVALOR.Core.Models.Monument.Districts.BuilderRegistration
{
    public interface IDistrictAgentRegistration
    {
    }
}
