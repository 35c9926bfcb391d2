/*
 * Drives the game scripts headless through the example host. Each test builds a level from a
 * temporary map with Program.Start, runs 0.1 s frames with chosen key names and checks positions,
 * step counts, the lighter, the enemies and scene changes on objects found by name. The engine's
 * scene, input, scene manager and quit flag are static, so each Start replaces the previous test's
 * scene instead of keeping tests apart.
 */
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
        // The temp file's path is the scene name. Build reads it back with File.ReadAllLines, and
        // the level-change tests compare against it.
        var path = Path.GetTempFileName();
        File.WriteAllLines(path, rows);
        return path;
    }

    static void Frames(int count, params string[] keys)
    {
        for (int i = 0; i < count; i++) Engine.Frame(0.1f, keys);
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static movimento Player => Get<movimento>("isqueiro");

    /// <summary>
    /// Enemies are children of "inimigos" in creation order, which follows the map rows top to
    /// bottom and left to right.
    /// </summary>
    static inimigo Enemy(int index) => GameObject.Find("inimigos").transform.GetChild(index).GetComponent<inimigo>();

    static bool Lit => Player.animator.GetBool("Aceso");

    // A map with p: the load video lights at frame 11, and the light is over by frame 45.
    static void StartFree(params string[] rows)
    {
        Program.Start(Map(rows));
        Frames(45);
    }

    [Fact]
    public void GridIsBuiltAndRebuiltFromThePrefab()
    {
        Program.Start(Map("..", "..", ".p"));
        var grid = GameObject.Find("grid");
        var tile = GameObject.Find("matrix1-2");
        // Six tiles for a map 2 wide and 3 tall; matrix1-2 is the top right cell.
        Assert.Equal(6, grid.transform.childCount);
        Assert.Equal((1, 2), (tile.GetComponent<squadrado>().x, tile.GetComponent<squadrado>().y));
        Assert.Equal((1f, 2f), (tile.transform.position.x, tile.transform.position.y));

        // Running the grid's Start again, with recriar set by Build, replaces every tile. The old
        // tile now reads false, a new one of the same name exists, and the count stays 6.
        typeof(main).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid.GetComponent<main>(), null);
        Assert.Equal(6, grid.transform.childCount);
        Assert.False(tile);
        Assert.True(GameObject.Find("matrix1-2"));
    }

    [Fact]
    public void WallIsHiddenAndStopsThePlayer()
    {
        StartFree("p#.");
        Frames(1, "right");
        Assert.False(GameObject.Find("matrix1-0"));
        Assert.Equal((0, 1), (Player.x, Player.pacos_count));
    }

    [Fact]
    public void ArrowsWalkAndSpendSteps()
    {
        StartFree("p..");
        Frames(1, "right");
        Assert.Equal((1, 1), (Player.x, Player.pacos_count));
        Assert.Equal(2, Player.animator.GetFloat("Speed"));
        Frames(1);
        Assert.Equal("2", Get<TMPro.TextMeshPro>("Moves").text);
        Frames(10);
        Assert.Equal(0, Player.animator.GetFloat("Speed"));
    }

    [Fact]
    public void StepOffTheGridOrWhileLitStaysPut()
    {
        StartFree("p.");
        Frames(1, "left");
        Assert.Equal((0, 1), (Player.x, Player.pacos_count));
        Frames(1, "space");
        Frames(1, "right");
        Assert.Equal((0, 1), (Player.x, Player.pacos_count));
    }

    [Fact]
    public void LighterBlinksAndEnemiesStep()
    {
        Program.Start(Map("P...E"));
        Frames(1);
        // With 'P' the lighter is on after one frame: its sound plays, walking is blocked and the
        // enemy has stepped from x 4 to 3. The light comes on again by frame 56, when the enemy
        // steps to 2.
        Assert.True(Lit);
        Assert.True(Get<AudioSource>("isqueiro").isPlaying);
        Assert.False(Player.canWalk);
        Assert.Equal(3, Enemy(0).x);
        Frames(30);
        Assert.False(Lit);
        Assert.True(Player.canWalk);
        Assert.Equal(1, Get<SpriteRenderer>("escuridao").color.a);
        Frames(15);
        Assert.False(Lit);
        Frames(10);
        Assert.True(Lit);
        Assert.Equal(2, Enemy(0).x);
    }

    [Fact]
    public void LighterLightsOnLoadEndSpaceAndSpentSteps()
    {
        Program.Start(Map("p.......E"));
        // The light comes on only on the eleventh frame, after the ten-frame load video, and
        // loadImage is hidden then.
        Frames(10);
        Assert.False(Lit);
        Assert.True(GameObject.Find("loadImage"));
        Frames(1);
        Assert.True(Lit);
        Assert.False(GameObject.Find("loadImage"));
        Frames(80);
        Assert.False(Lit);
        Assert.Equal(7, Enemy(0).x);

        Frames(1, "right");
        Frames(1, "space");
        Assert.True(Lit);
        Assert.Equal(6, Enemy(0).x);
        Frames(30);
        Assert.Equal(0, Player.pacos_count);
        Assert.True(Player.canWalk);

        Frames(3, "right");
        Assert.True(Lit);
        Assert.Equal(5, Enemy(0).x);
    }

    [Fact]
    public void EnemyStepsAlongAShortestPath()
    {
        // Map rows are flipped, so E starts at (3,3) and p at (0,0). After its first step the
        // enemy is at (2,2).
        Program.Start(Map("...E", "....", "....", "p..."));
        Frames(11);
        Assert.Equal((2, 2), (Enemy(0).x, Enemy(0).y));
    }

    [Fact]
    public void EnemyGoesAroundWalls()
    {
        // Walls fill x 1 from y 1 to 3, so from (2,2) the enemy heads down to (2,1), toward the
        // open bottom row.
        Program.Start(Map(".#..", ".#E.", "p#..", "...."));
        Frames(11);
        Assert.Equal((2, 1), (Enemy(0).x, Enemy(0).y));
    }

    [Fact]
    public void EnemyWaitsBehindAnotherOrWhenThePlayerIsShutIn()
    {
        Program.Start(Map("#E#", "#E#", "#.#", "#p#"));
        Frames(11);
        // Enemy 0 is the upper one, at y 3. It stays while the lower one moves from y 2 to 1.
        Assert.Equal((3, 1), (Enemy(0).y, Enemy(1).y));

        Program.Start(Map("p#.E", "##.."));
        Frames(11);
        // The player at (0,1) is shut in by the walls at (1,1) and (0,0), so the enemy at (3,1)
        // does not move.
        Assert.Equal((3, 1), (Enemy(0).x, Enemy(0).y));
    }

    [Fact]
    public void EnemyOnThePlayerKillsAndTheLevelRestartsAfterTheVideo()
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        StartFree("p..E");
        Frames(1, "right");
        Frames(1, "space");
        Frames(1);
        Assert.True(Player.dead);
        Assert.Contains("MORRE", output.ToString());
        Assert.True(GameObject.Find("morteImage"));
        Frames(8);
        Assert.True(Player.dead);
        Frames(2);
        Assert.False(Player.dead);
        Assert.Equal(0, Player.x);
    }

    [Fact]
    public void EscapeQuits()
    {
        StartFree("p.");
        Assert.False(Application.quit);
        Frames(1, "escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ExitLoadsTheNextLevel()
    {
        string second = Map("p.");
        Program.Start(Map("pX"), second);
        Frames(45);
        Frames(1, "right");
        // Stepping right onto X at (1,0) has switched the scene within that same frame, since
        // Engine.Frame carries out a pending load at its end.
        Assert.Equal(second, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndingVideoLoadsTheFirstLevel()
    {
        string first = Map("pX");
        Program.Start(first);
        Frames(45);
        Frames(1, "right");
        Assert.Equal("final", SceneManager.GetActiveScene().name);
        Frames(11);
        Assert.Equal(first, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicLivesOnAndStopsAtTheEnding()
    {
        Program.Start(Map("pX"));
        var music = GameObject.Find("music");
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Frames(45);
        Frames(1, "right");
        // Assert.Same shows that Build used the surviving music object instead of making a new
        // one.
        Assert.Same(music, GameObject.Find("music"));
        Assert.False(music.GetComponent<AudioSource>().isPlaying);
    }
}
