/*
 * Starts the scene, prints the first screen, then runs each input line as a command until input
 * ends or a line trims to "quit".
 */
using System;

GameScene.Start();
Console.Write(GameScene.Screen());

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.Write(GameScene.Command(line));
}
