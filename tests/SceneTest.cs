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

    // Holding Space frees the cursor, releasing it locks it again, and Escape returns to the menu
    // with the cursor freed.
    protected static void SpaceAndEscape()
    {
        Type("hold Space", "wait 0.05");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Type("release Space", "wait 0.05");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Type("press Escape");
        Assert.Equal("MenuScene", EngineLoop.SceneName);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
    }

    protected static float Flat(Vector3 a, Vector3 b)
    {
        return new Vector2(a.x - b.x, a.z - b.z).magnitude;
    }
}
