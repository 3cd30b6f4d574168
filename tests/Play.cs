using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test from a clean engine with the example's scenes registered.
public abstract class Play
{
    static Play()
    {
        Scenes.Register();
    }

    protected Play()
    {
        Engine.Reset();
    }

    protected static void Load(string scene, float seconds = 0.1f)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(seconds);
    }

    protected static string Active { get { return SceneManager.GetActiveScene().name; } }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // An object of the active scene (or the scene named) by its name, inactive ones included.
    protected static GameObject Named(string name, string scene = null)
    {
        Scene s = scene == null ? SceneManager.GetActiveScene() : SceneManager.GetSceneByName(scene);
        return Descendants(s.GetRootGameObjects()).First(g => g.name == name);
    }

    static System.Collections.Generic.IEnumerable<GameObject> Descendants(System.Collections.Generic.IEnumerable<GameObject> roots)
    {
        foreach (GameObject go in roots)
        {
            yield return go;
            foreach (GameObject child in Descendants(go.transform.Cast<Transform>().Select(t => t.gameObject)))
            {
                yield return child;
            }
        }
    }

    protected static Options OptionsMenu
    {
        get { return SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>(); }
    }

    // Runs frames until the condition holds, at most for that many seconds.
    protected static void Until(System.Func<bool> condition, float seconds)
    {
        for (int frames = (int)(seconds * 60); frames > 0 && !condition(); frames--)
        {
            Engine.Frame(1f / 60);
        }
        Assert.True(condition());
    }

    protected static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame(1f / 60);
        Input.Release(key);
        Engine.Frame(1f / 60);
    }
}
