// The host's part of Unity for the example: loads scene "work", then reads commands from standard
// input, one a line (see Session). The screen goes to standard output, Debug logs to standard error.
using System;

public static class Program
{
	public static void Main()
	{
		Session session = new Session();
		session.Start();
		string line;
		while ((line = Console.ReadLine()) != null && session.Execute(line, Console.Out))
		{
		}
	}
}
