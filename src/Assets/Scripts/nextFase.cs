/*
 * Loads the scene named fase as soon as the player's cell equals (x, y), checked every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class nextFase : MonoBehaviour
{
    public string fase;
    public int x;
    public int y;

    public GameObject isqueiro;

    // Update is called once per frame
    void Update()
    {
        if (isqueiro.GetComponent<movimento>().x == x && isqueiro.GetComponent<movimento>().y == y)
        {
            SceneManager.LoadScene(fase);
        }
    }
}
