/*
 * Runs each typed line as game frames, printing status until quit.
 */
using System;
using UnityEngine;

var game = new Game();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(game.Play(line));
}
