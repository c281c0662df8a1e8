namespace RALVALOR.Core
{
    public static class Emoticon
    {
    }
}
