using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Writes a level map and returns its path, the scene's name.
    static string Map(params string[] rows)
    {
        var path = Path.GetTempFileName();
        File.WriteAllLines(path, rows);
        return path;
    }

    static void Frames(int count, params string[] keys)
    {
        for (int i = 0; i < count; i++) Engine.Frame(0.1f, keys);
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void GridIsBuiltAndRebuiltFromThePrefab()
    {
        Program.Start(Map("..", "..", ".p"));
        var grid = GameObject.Find("grid");
        var tile = GameObject.Find("matrix1-2");
        Assert.Equal(6, grid.transform.childCount);
        Assert.Equal((1, 2), (tile.GetComponent<squadrado>().x, tile.GetComponent<squadrado>().y));
        Assert.Equal((1f, 2f), (tile.transform.position.x, tile.transform.position.y));

        typeof(main).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid.GetComponent<main>(), null);
        Assert.Equal(6, grid.transform.childCount);
        Assert.False(tile);
        Assert.True(GameObject.Find("matrix1-2"));
    }
}
