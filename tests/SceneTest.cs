using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds a scene through the host's builders and types the host's commands.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Scenes.Register();
        KeyBind.Keys = null;
        EngineLoop.Quitting = false;
        Random.InitState(7);
    }

    protected static string Type(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Host.Execute(command, output);
        }
        return output.ToString();
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static T Get<T>(string name) where T : class
    {
        return Host.Find(name).GetComponent<T>();
    }

    protected static float Flat(Vector3 a, Vector3 b)
    {
        return new Vector2(a.x - b.x, a.z - b.z).magnitude;
    }
}
