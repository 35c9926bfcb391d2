/*
 * Builds the level grid in the editor as well as at runtime. When recriar is set, Start deletes
 * all existing children and instantiates a largura-by-altura block of quadrado cells at integer
 * positions. Each cell is named "matrix" + column + "-" + row, so movimento and inimigo can find
 * it by coordinate.
 */
using UnityEngine;


[ExecuteInEditMode]
public class main : MonoBehaviour
{

    public int largura = 18;
    public int altura = 22;

    public float dist = 0.1f;

    public GameObject quadrado;

    public bool recriar = false;
    // Start is called before the first frame update
    void Start()
    {
        if (recriar)
        {
            for (int j = transform.childCount; j > 0; j--)
            {
                // Always removes index 0; DestroyImmediate detaches the child at once, so the next
                // child shifts down.
                DestroyImmediate(transform.GetChild(0).gameObject);
            }

            for (int i = 0; i < altura; i++)
            {
                for (int j = 0; j < largura; j++)
                {
                    GameObject quadrado1 = Instantiate(quadrado, transform);
                    quadrado1.transform.position = new Vector3(j, i);
                    quadrado1.name = "matrix" + j + "-" + i;
                    quadrado1.GetComponent<squadrado>().x = j;
                    quadrado1.GetComponent<squadrado>().y = i;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
