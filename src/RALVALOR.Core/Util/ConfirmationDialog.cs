namespace RALVALOR.Core.Util
{
    public class ConfirmationDialog
    {
    }
}
