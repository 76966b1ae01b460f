namespace TinyLight.Example
{
    /// <summary>The start: reads one command a line from standard input and prints what the game shows.</summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new Host();
            System.Console.Write(host.Run("show"));
            string line;
            while (!host.Quit && (line = System.Console.ReadLine()) != null)
            {
                System.Console.WriteLine("> " + line);
                System.Console.Write(host.Run(line));
            }
        }
    }
}
