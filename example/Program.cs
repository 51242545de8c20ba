// The start: runs the game from its Splash scene, driven by the commands on standard input.
Host.Start();
Host.Run(System.Console.In);
