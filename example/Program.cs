// Starts the game: the prefs file is the first argument (prefs.txt when none is given), and the
// commands come one a line on standard input.
using System;
using UnityEngine;

Host.LoadScene(args.Length > 0 ? args[0] : "prefs.txt");
Host.Wait(1f);
string line;
while(!StandIn.quitCalled && (line = Console.ReadLine()) != null)
{
	Host.Execute(line);
}
