namespace RALVALOR.Core.Models.Messages.Notifications
{
    public interface INotification
    {
    }
}
