// The console start: `dotnet run --project example`, then one command a line (see Game.Run).
using System;

static class Program
{
	static void Main()
	{
		Console.Write(Game.Start());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			Console.Write(Game.Execute(line));
			if (line.Trim() == "quit")
				break;
		}
	}
}
