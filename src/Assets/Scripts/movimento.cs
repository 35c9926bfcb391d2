/*
 * Runs the player on the grid cells each frame. It shows the remaining steps in the "Moves" text,
 * flags death on contact with any enemy, reloads the scene when the death video finishes, and
 * moves one cell per arrow press when allowed. Each press counts a step; at pacos steps it calls
 * acenderIsqueiro.Acende, which blocks walking until the light cycle resets the count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class movimento : MonoBehaviour
{
    public int x = 1;
    public int y = 1;

    public Animator animator;

    public bool walking = false;
    float time;

    public bool canWalk = true;

    public int pacos = 3;
    public int pacos_count = 0;

    public bool dead = false;

    public GameObject inimigos;

    public VideoPlayer morteScreen;

    public GameObject rowImage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            // Same last-frame test as the intro video: the scene reloads only on the death video's
            // final frame.
            if (morteScreen.frame + 1 - ((long)morteScreen.frameCount) == 0)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        else
        {
            GameObject.Find("Moves").GetComponent<TextMeshPro>().text = (pacos - pacos_count).ToString();

            if (walking)
            {
                time += Time.deltaTime;

                if (time >= 1)
                {
                    animator.SetFloat("Speed", 0);
                    time = 0;
                    walking = false;
                }
            }


            for (int i = 0; i < inimigos.transform.childCount & !dead; i++)
            {
                GameObject i2 = inimigos.transform.GetChild(i).gameObject;
                int ii2 = i2.GetComponent<inimigo>().x;
                int jj2 = i2.GetComponent<inimigo>().y;

    
                // Contact means the same cell; an enemy adjacent to the player steps onto the
                // player's cell when the lighter is lit.
                if (x == ii2 && jj2 == y)
                {
                    dead = true;
                    rowImage.SetActive(true);
                    morteScreen.Play();
                    print("MORRE");
                }
            }

            if (Input.GetKey("escape"))
            {
                Application.Quit();
            }

            int x2 = x;
            int y2 = y;

            // Several keys in one frame combine: up with right gives a diagonal, and down
            // overrides up.
            if (Input.GetKeyDown("up"))
            {
                y2 = y + 1;
            }

            if (Input.GetKeyDown("down"))
            {
                y2 = y - 1;
            }

            if (Input.GetKeyDown("right"))
            {
                x2 = x + 1;
            }

            if (Input.GetKeyDown("left"))
            {
                x2 = x - 1;    
            }
            if (canWalk)
            {
                if (x2 != x || y2 != y)
                {
                    // The step is counted and the walk animation plays even when the target cell
                    // is missing or solid and the player stays put.
                    pacos_count++;
                    walking = true;
                    animator.SetFloat("Speed", 2);
                    if (GameObject.Find("matrix" + x2 + "-" + y2))
                    {
                        if (GameObject.Find("matrix" + x2 + "-" + y2).GetComponent<squadrado>().solid == false)
                        {
                            x = x2;
                            y = y2;
                            transform.position = new Vector3(x2, y2);
                        }
                    }

                }

            }

            // Acende ignores calls while lit, so staying at or above pacos does not relight during
            // a cycle.
            if (pacos_count >= pacos)
            {
                GetComponent<acenderIsqueiro>().Acende();
            }
        }
    }
}
