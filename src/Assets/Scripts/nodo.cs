/*
 * Search node per grid cell: coordinates, parent link, visit state, solidity, neighbours.
 */
using System.Collections.Generic;

public class nodo
{
    public int x;
    public int y;
    public nodo pai;

    public int estado;
    public bool solido = false;
    public List<nodo> vizinhos;
}
