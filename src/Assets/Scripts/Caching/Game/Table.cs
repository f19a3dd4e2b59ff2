/*
 * Holds a table's tag, its number and the list of clients assigned to it, all set once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Table
{
    public string Tag { get; private set; }

    public int Number { get; private set; }

    public List<Client> Clients { get; private set; }

    public Table(string tag, int number, List<Client> clients)
    {
        Tag = tag;
        Number = number;
        Clients = clients;
    }
}
