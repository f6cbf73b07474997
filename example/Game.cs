/*
 * Drives the level from typed commands. The constructor resets the static input, time and quit
 * state, registers a builder that makes a Level as scene 0, and loads that scene. Play turns one
 * line of words into held inputs, a frame count or direct pause-panel calls, then steps the engine
 * and returns Status, a one-line snapshot of player, enemies, tower, camera and UI. Held inputs
 * are cleared at the start of every line, so a key lasts only for that line's frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the engine's part: registers the level as scene 0, holds the typed input and runs the frames.
public class Game
{
    /// <summary>
    /// Opposite directions share one axis, so the last word wins: "left right" leaves Horizontal at
    /// 1.
    /// </summary>
    static readonly Dictionary<string, (string name, float value)> Words = new Dictionary<string, (string, float)>
    {
        ["left"] = ("Horizontal", -1),
        ["right"] = ("Horizontal", 1),
        ["up"] = ("Vertical", 1),
        ["down"] = ("Vertical", -1),
        ["fire"] = ("Fire1", 1),
        ["space"] = ("space", 1),
        ["esc"] = ("Cancel", 1),
    };

    public Level level;

    public Game()
    {
        // These values are static, so without this reset a new Game would start with the previous
        // one's input, time scale or quit flag.
        Time.timeScale = 1;
        Input.held.Clear();
        Input.mousePosition = new Vector3(640, 360, 0);
        Application.quitRequested = false;
        SceneManager.builders[0] = () => level = new Level();
        Engine.Load(0);
    }

    public string Play(string line)
    {
        int frames = 1;
        Input.held.Clear();
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A bare number sets how many frames run. The last number on the line wins, and 0 only
            // reports status.
            if (int.TryParse(word, out var count))
            {
                frames = count;
            }
            else if (word.StartsWith("mouse="))
            {
                // For example, "mouse=100,50" gives (100, 50, 0). A non-number throws
                // FormatException, and a single number throws IndexOutOfRangeException.
                var xy = word.Substring(6).Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
            }
            else if (word == "resume")
            {
                level.pause.Resume();
            }
            else if (word == "quit")
            {
                level.pause.Quit();
            }
            else if (Words.TryGetValue(word, out var held))
            {
                Input.held[held.name] = held.value;
            }
        }
        // Stops early once a frame requests quit, so the line's remaining frames are skipped.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Frame();
        }
        return Status();
    }

    public string Status()
    {
        var isFull = Animator.StringToHash("isFull");
        var hearts = UnityEngine.Object.FindObjectsOfType<HeartControl>().Count(h => h.GetComponent<Animator>().GetBool(isFull));
        var story = level.story.textShow.gameObject.activeInHierarchy ? level.story.textShow.text : "";
        var panel = level.pause.panel.activeSelf ? level.pause.text.text : "off";
        var grass = level.grass.renderTarget.draws + level.grass.renderTargetSwap.draws + level.grass.heightTarget.draws;
        return FormattableString.Invariant(
            $"t={Time.time:F2} player={level.player.transform.position} facing={level.player.transform.localScale.x} life={level.life.life} hearts={hearts} vacuum={level.vacuum.status} pointer={(level.pointer.transform.position.y > -1000 ? "on" : "off")} enemies={UnityEngine.Object.FindObjectsOfType<EnemyControl>().Length} bullets={UnityEngine.Object.FindObjectsOfType<BulletControl>().Length} tower={level.towerLife.life} height={level.towerGrass.material.GetFloat("_Height"):F2} camera={level.focus.transform.position} story=\"{story}\" panel={panel} grass={grass}");
    }
}
