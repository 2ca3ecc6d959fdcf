using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts an empty scene; most build the example's level in it.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
        Screen.width = 1000;
        Screen.height = 750;
    }

    protected static void Until(Func<bool> condition)
    {
        for (int frame = 0; frame < 2000 && !condition(); frame++)
        {
            Host.Step(Level.Frame);
        }
        Assert.True(condition());
    }

    protected static void Click(Level level)
    {
        level.Mouse(level.fugue.gameObject, .5f, .5f, "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton");
    }

    protected static bool Played(GameObject effect)
    {
        return effect.GetComponent<ParticleSystem>() ? effect.GetComponent<ParticleSystem>().isPlaying : effect.GetComponent<AudioSource>().isPlaying;
    }

    // A private field, as the editor's inspector sets and shows it.
    protected static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    protected static object Get(object target, string field)
    {
        return Field(target, field).GetValue(target);
    }

    static FieldInfo Field(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
    }
}
