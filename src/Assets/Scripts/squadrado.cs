using UnityEngine;

public class squadrado : MonoBehaviour
{
    public int x;
    public int y;
    public bool solid;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Once inactive, Update no longer runs, and GameObject.Find skips the hidden cell.
        if (solid)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
