// The example host: it does Unity's part for the game's scripts on the stand-in in stubs/.
// It builds each level's scene from a text map, feeds the keys of each line of standard input
// to a frame of 0.1 s and prints the board.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public static class Program
{
    /// <summary>
    /// The level map paths in play order. Build finds the current scene's index here to choose
    /// where its exit leads.
    /// </summary>
    static string[] maps;

    public static void Main(string[] args)
    {
        Start(args);
        Print();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            // A line that parses as an integer runs that many frames with no keys held, so "20"
            // advances 2 s and "-1" runs none. Any other line is split into key names held
            // together for one frame, so "right space" gives one frame with both; an empty line
            // runs one frame with no keys.
            bool wait = int.TryParse(line.Trim(), out int frames);
            var keys = wait ? new string[0] : line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < (wait ? frames : 1) && !Application.quit; i++) Engine.Frame(0.1f, keys);
            Print();
        }
    }

    // Loads the first map's scene; the others follow through the exits, then "final".
    public static void Start(params string[] levels)
    {
        maps = levels;
        Application.quit = false;
        SceneManager.builder = Build;
        // LoadScene only records the name. CarryOutLoad then clears every object not marked kept
        // and calls Build, so the first level exists before Main prints it.
        SceneManager.LoadScene(maps[0]);
        SceneManager.CarryOutLoad();
    }

    static void Build(string scene)
    {
        // The music object is looked up first, so that one still present from an earlier scene is
        // used again instead of a second one being made.
        var music = GameObject.Find("music");
        if (music == null)
        {
            music = new GameObject("music");
            music.AddComponent<AudioSource>();
            music.AddComponent<indestrutivel>();
        }
        // The ending scene holds only the ending script, its video and the music. Its load field
        // names the first map, the level the ending returns to.
        if (scene == "final")
        {
            var ending = new GameObject("final").AddComponent<final>();
            ending.loadScreen = Video("video", true);
            ending.load = maps[0];
            music.GetComponent<indestrutivel>().StopMusic();
            return;
        }
        music.GetComponent<indestrutivel>().PlayMusic();

        var rows = File.ReadAllLines(scene);
        var grid = new GameObject("grid").AddComponent<main>();
        // The width is the longest row, so rows ".." and "..." give a grid 3 wide.
        grid.largura = rows.Max(r => r.Length);
        grid.altura = rows.Length;
        grid.recriar = true;
        grid.quadrado = new GameObject("quadrado");
        grid.quadrado.AddComponent<squadrado>();
        // A zero-length frame runs Start on the components made so far, among them the grid's,
        // which creates the tiles named "matrix"+x+"-"+y that the wall loop below finds by name.
        // The player's parts are added after it and start in the first real frame.
        Engine.Frame(0);

        var player = new GameObject("isqueiro");
        var animator = player.AddComponent<Animator>();
        var walk = player.AddComponent<movimento>();
        var lighter = player.AddComponent<acenderIsqueiro>();
        var inimigos = new GameObject("inimigos");
        new GameObject("Moves").AddComponent<TextMeshPro>();
        walk.animator = lighter.animator = animator;
        walk.inimigos = lighter.inimigos = inimigos;
        lighter.fogo = player.AddComponent<AudioSource>();
        lighter.escuridao = new GameObject("escuridao");
        lighter.escuridao.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0);
        lighter.loadScreen = Video("load", true);
        lighter.rowImage = new GameObject("loadImage");
        walk.morteScreen = Video("morte", false);
        walk.rowImage = new GameObject("morteImage");
        walk.rowImage.SetActive(false);

        for (int r = 0; r < rows.Length; r++)
        {
            for (int x = 0; x < rows[r].Length; x++)
            {
                // File rows run top to bottom but y counts up from the bottom, so in a three-row
                // map row 0 has y 2 and the last row has y 0.
                int y = rows.Length - 1 - r;
                char c = rows[r][x];
                if (c == '#')
                {
                    GameObject.Find("matrix" + x + "-" + y).GetComponent<squadrado>().solid = true;
                }
                else if (c == 'P' || c == 'p')
                {
                    walk.x = x;
                    walk.y = y;
                    player.transform.position = new Vector3(x, y);
                    // 'P' sets blink and 'p' clears it.
                    lighter.blink = c == 'P';
                }
                else if (c == 'E')
                {
                    var enemy = new GameObject("inimigo").AddComponent<inimigo>();
                    enemy.transform.SetParent(inimigos.transform);
                    enemy.transform.position = new Vector3(x, y);
                    enemy.x = x;
                    enemy.y = y;
                    enemy.largura = grid.largura;
                    enemy.altura = grid.altura;
                    enemy.isqueiro = player;
                    enemy.inimigos = inimigos;
                }
                else if (c == 'X')
                {
                    var exit = new GameObject("saida").AddComponent<nextFase>();
                    // The exit leads to the map after this one in the list, or to "final" from the
                    // last. With maps a and b, a's exit goes to b and b's goes to "final".
                    int next = Array.IndexOf(maps, scene) + 1;
                    exit.fase = next < maps.Length ? maps[next] : "final";
                    exit.x = x;
                    exit.y = y;
                    exit.isqueiro = player;
                }
            }
        }
    }

    static VideoPlayer Video(string name, bool playing)
    {
        var video = new GameObject(name).AddComponent<VideoPlayer>();
        // With ten frames, a playing video reaches its last frame, 9, after ten engine frames.
        video.frameCount = 10;
        if (playing) video.Play();
        return video;
    }

    static void Print()
    {
        string scene = SceneManager.GetActiveScene().name;
        bool music = GameObject.Find("music").GetComponent<AudioSource>().isPlaying;
        if (scene == "final")
        {
            Console.WriteLine("scene final music " + music);
            return;
        }
        var grid = GameObject.Find("grid").GetComponent<main>();
        var walk = GameObject.Find("isqueiro").GetComponent<movimento>();
        // A map with no X has no exit object, so exit stays null.
        var exit = GameObject.Find("saida")?.GetComponent<nextFase>();
        var inimigos = GameObject.Find("inimigos").transform;
        // Rows print from the top y down, so the board looks as the map file did. Each cell shows
        // P before E before X, then '.' where an active tile of that name exists and '#' where
        // none does, as for the hidden walls.
        for (int y = grid.altura - 1; y >= 0; y--)
        {
            var row = "";
            for (int x = 0; x < grid.largura; x++)
            {
                bool enemy = Enumerable.Range(0, inimigos.childCount)
                    .Select(i => inimigos.GetChild(i).GetComponent<inimigo>()).Any(e => e.x == x && e.y == y);
                row += walk.x == x && walk.y == y ? 'P' : enemy ? 'E' : exit != null && exit.x == x && exit.y == y ? 'X'
                    : GameObject.Find("matrix" + x + "-" + y) ? '.' : '#';
            }
            Console.WriteLine(row);
        }
        float dark = GameObject.Find("escuridao").GetComponent<SpriteRenderer>().color.a;
        Console.WriteLine($"scene {scene} moves {GameObject.Find("Moves").GetComponent<TextMeshPro>().text} lit {walk.animator.GetBool("Aceso")} dark {dark:0.00} dead {walk.dead} music {music}");
    }
}
