// The host's part, as the Unity player does it: builds the scene, runs the player loop, and reads the
// player's input as typed commands. Arguments: the game file, the local player's name, and the
// folder that stands for Application.dataPath.
string gameFile = args.Length > 0 ? args[0] : Path.Combine(Scene.Resources, "Game.json");
string playerName = args.Length > 1 ? args[1] : "Alice";
string dataPath = args.Length > 2 ? args[2] : AppContext.BaseDirectory;

Scene.Build(gameFile, playerName, dataPath);
Console.WriteLine(Commands.Help);
string line;
while ((line = Console.ReadLine()) != null && Commands.Run(line))
{
}
