using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class final : MonoBehaviour
{
    public VideoPlayer loadScreen;
    public string load;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // True only on the video's last frame; it then loads the scene named in load.
        if (loadScreen.frame+1 - ((long)loadScreen.frameCount) == 0)
        {
            SceneManager.LoadScene(load);
        }

    }
}
