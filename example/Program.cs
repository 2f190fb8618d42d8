// The console host: it plays Unity's part. It loads a scene, then runs the player's commands from
// standard input, one a line, each followed by one frame.
using System;

string scene = args.Length > 0 ? args[0] : Scenes.names[0];
if (!Scenes.Load(scene)) {
	Console.WriteLine("no scene " + scene + "; the scenes: " + string.Join(", ", Scenes.names));
	return 1;
}
string line;
while ((line = Console.ReadLine()) != null) {
	Commands.Run(line);
}
return 0;
