using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("outing: not yet wired");
    }
}
