using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Starts the game at "1_Menu" (or the scene named) and runs it for that many seconds of game time.
public static class Program
{
    public static void Main(string[] args)
    {
        string first = args.Length > 0 ? args[0] : "1_Menu";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10;

        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
        SceneManager.LoadScene(first);
        Engine.Run(seconds);
        Console.WriteLine("Ran " + seconds + " s of game time; active scene: " + SceneManager.GetActiveScene().name);
    }
}
