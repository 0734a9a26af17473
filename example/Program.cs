// The host's part: builds the game scene, loads it, and runs frames on commands read from standard input.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = System.Console.ReadLine()) != null && Host.Execute(line))
        {
        }
        // A device sends the app to the background before closing it.
        Host.Execute("pause");
    }
}
