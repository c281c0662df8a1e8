namespace RALVALOR.Core.Telemetry
{
    public interface IMainSceneTelemetryService
    {
    }
}
