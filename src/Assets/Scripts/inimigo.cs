/*
 * Moves one enemy across the level grid toward the player. Start reads every existing "matrix"
 * cell into a node graph keyed "x-y" and links each node to its up to eight orthogonal and
 * diagonal neighbours. Each Light call, made by acenderIsqueiro on every enemy when the lighter is
 * lit, runs a breadth-first search from the enemy's cell to the player's current cell. The enemy
 * then moves one cell along a shortest path in steps; if the player is unreachable, it stays put.
 */
using System.Collections.Generic;
using UnityEngine;

public class inimigo : MonoBehaviour
{
    /// <summary>
    /// Player cell, refreshed from movimento at the start of each search.
    /// </summary>
    public int ix = 0;
    public int iy = 0;

    public GameObject inimigos;

    private List<nodo> V;

    public int x = 1;
    public int y = 1;

    /// <summary>
    /// Only cells with 0 &lt;= i &lt; largura and 0 &lt;= j &lt; altura become nodes, so these
    /// bounds must cover the scene's grid.
    /// </summary>
    public int largura = 10;
    public int altura = 10;

    public GameObject isqueiro;

    private Dictionary<string, nodo> nodos = new Dictionary<string, nodo>();

    void Start()
    {
        ix = isqueiro.GetComponent<movimento>().x;
        iy = isqueiro.GetComponent<movimento>().y;

        for (int i = 0; i < largura; i++)
        {
            for (int j = 0; j < altura; j++)
            {
                if (GameObject.Find("matrix" + i + "-" + j))
                {
                    nodo no = new nodo();
                    no.x = i;
                    no.y = j;
                    no.vizinhos = new List<nodo>();
                    // Solid nodes stay in the graph, but the search never expands or enters them.
                    no.solido = GameObject.Find("matrix" + i + "-" + j).GetComponent<squadrado>().solid;
                    nodos.Add(i + "-" + j, no);
                }
            }
        }
        for (int i = 0; i < largura; i++)
        {
            for (int j = 0; j < altura; j++)
            {
                if (nodos.ContainsKey(i + "-" + j))
                {

                    nodo no = nodos[i + "-" + j];
                    int tx, ty;
                    tx = no.x + 1;
                    ty = no.y;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }

                    tx = no.x - 1;
                    ty = no.y;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }

                    tx = no.x;
                    ty = no.y - 1;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }

                    tx = no.x;
                    ty = no.y + 1;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }

                    tx = no.x + 1;
                    ty = no.y + 1;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }


                    tx = no.x - 1;
                    ty = no.y + 1;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }

                    tx = no.x + 1;
                    ty = no.y - 1;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }

                    tx = no.x - 1;
                    ty = no.y - 1;
                    if (nodos.ContainsKey(tx + "-" + ty))
                    {
                        no.vizinhos.Add(nodos[tx + "-" + ty]);
                    }
                }

            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Light()
    {
        // V is the search queue: nodes are appended at the end and taken from index 0, which gives
        // breadth-first order.
        V = new List<nodo>();

        ix = isqueiro.GetComponent<movimento>().x;
        iy = isqueiro.GetComponent<movimento>().y;

        // estado 0 means unvisited and pai is the back-link; both are cleared so a previous search
        // leaves nothing behind.
        for (int i = 0; i < largura; i++)
        {
            for (int j = 0; j < altura; j++)
            {
                if (nodos.ContainsKey(i + "-" + j))
                {
                    nodos[i + "-" + j].estado = 0;
                    nodos[i + "-" + j].pai = null;
                }
            }
        }

        // The dictionary indexer throws if the enemy's own cell is not a node. The start is marked
        // visited so it is never queued again.
        V.Add(nodos[x + "-" + y]);
        nodos[x + "-" + y].estado = 1;

        // fila counts dequeued nodes, so it is 0 only while the start node's neighbours are being
        // examined.
        int fila = -1;

        while (V.Count > 0)
        {
            fila += 1;
            nodo noT = V[0];
   


            V.RemoveAt(0);

            if (noT.solido == false)
            {
                foreach (nodo no in noT.vizinhos)
                {
                    if (no.solido == false)
                    {
                        if (no.estado == 0)
                        {
                            // The player's cell is tested before the enemy-occupancy check, so it
                            // counts as reachable even if another enemy stands there. If the enemy
                            // is already on the player's cell, that node is visited, the target is
                            // never found and the enemy stays.
                            if (no.x == ix && no.y == iy)
                            {
                                nodo proximo = no;
                                no.pai = noT;

                                // Walks back to the node whose parent is the start (the start's
                                // pai is null), which is the first step of the path; with an
                                // adjacent player this is the player's cell itself, and movimento
                                // treats that as contact.
                                while (proximo.pai.pai != null)
                                {
                                    proximo = proximo.pai;
                                }
                                x = proximo.x;
                                y = proximo.y;
                                transform.position = new Vector3(x, y);
                                return;
                            }
                            bool status = true;

                            // Cells held by any enemy are excluded only on the first ring (fila ==
                            // 0), so the enemy never steps onto another enemy, while cells farther
                            // out may be occupied.
                            for (int i = 0; i < inimigos.transform.childCount & status; i++)
                            {
                                GameObject i2 = inimigos.transform.GetChild(i).gameObject;
                                int ii2 = i2.GetComponent<inimigo>().x;
                                int jj2 = i2.GetComponent<inimigo>().y;


                                if (no.x == ii2 && jj2 == no.y && fila == 0)
                                {
                                    status = false;
                                }
                            }
                            if (status)
                            {
                                no.pai = noT;
                                no.estado = 1;
                                V.Add(no);
                            }
                        }
                    }
                }
            }
        }
    }
}
