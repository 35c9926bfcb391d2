/*
 * Runs the light cycle. Acende marks the lighter lit, blocks player movement through movimento and
 * asks each enemy child of inimigos to take a pathfinding step. Update lights once when the intro
 * video ends, then relights either on a dark_time timer (blink) or on space. While lit, it fades
 * the escuridao overlay in to fully opaque, then ends the cycle by re-enabling walking and
 * resetting the player's step count.
 */
using UnityEngine;
using UnityEngine.Video;

public class acenderIsqueiro : MonoBehaviour
{
    float delay_timer;
    public float waitTime = 2.0f;
    public float delay = 0.8f;
    float timer;
    bool hasStarted;

    public float dark_time = 2;

    float dark_time_counter = 2;
    bool aceso = false;

    public Animator animator;
    public GameObject escuridao;
    public GameObject inimigos;
    public VideoPlayer loadScreen;

    public GameObject rowImage;
    public bool canStart = false;

    public bool blink = true;

    public AudioSource fogo;

    void Start()
    {
    }

    /// <summary>
    /// Calls while already lit are ignored, so the enemies move only once per cycle.
    /// </summary>
    public void Acende()
    {
        if (aceso == false)
        {
            fogo.Play();
            aceso = true;
            animator.SetBool("Aceso", true);
            GetComponent<movimento>().canWalk = false;

            for (int i = 0; i < inimigos.transform.childCount; i++)
            {
                inimigos.transform.GetChild(i).gameObject.GetComponent<inimigo>().Light();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // True only on the video's last frame, because frame is zero-based: with 300 frames, frame
        // 299 gives 299 + 1 - 300 = 0.
        if (loadScreen.frame + 1 - ((long)loadScreen.frameCount) == 0)
        {
            canStart = true;
            rowImage.SetActive(false);

        }
        if (!hasStarted && canStart == true)
        {
            hasStarted = true;
            Acende();
        }

        if (blink == true)
        {
            if (!aceso)
            {
                dark_time_counter += Time.deltaTime;
                // The counter starts at 2, equal to the default dark_time, so in blink mode the
                // first unlit frame lights at once.
                if (dark_time <= dark_time_counter)
                {
                    dark_time_counter = 0;
                    Acende();
                }
            }
        }
        else
        {
            if (Input.GetKeyDown("space") && !aceso)
            {
                Acende();
            }
        }

        if (aceso == true)
        {
            delay_timer += Time.deltaTime;
            if (delay_timer >= delay)
            {
                timer += Time.deltaTime;
                // After the delay, alpha rises from 0 to 1 over waitTime; with waitTime 2, one
                // second into the fade gives 0.5.
                float lerp_color = timer / waitTime;
                escuridao.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, lerp_color);
            }
            if (timer >= waitTime)
            {
                aceso = false;
                animator.SetBool("Aceso", false);
                delay_timer = 0;
                // A three-component Color has alpha 1, so the overlay stays fully dark until the
                // next light.
                escuridao.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
                timer = 0;
                GetComponent<movimento>().canWalk = true;
                GetComponent<movimento>().pacos_count = 0;
            }
        }
    }
}
