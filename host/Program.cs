namespace RALVALOR.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            System.Console.WriteLine("RALVALOR host: the game's start is not joined yet.");
            return 0;
        }
    }
}
