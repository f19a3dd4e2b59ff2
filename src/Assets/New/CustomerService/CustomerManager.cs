/*
 * Schedules table customers. CheckTables copies level table data into tables, keeping only orders
 * with an ingredient, and then shows or hides table controllers. DoInit must run next to create
 * one queue per table number, because AddClientInQueue indexes clientsQueue directly and throws
 * KeyNotFoundException for a missing number. As time advances, AddClientInQueue moves due clients
 * from tables into clientsQueue, and ActivateClient seats queued clients at free controllers
 * through the ClientAppearing coroutine. RemainedClients counts clients still pending or queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomerManager : LocalSingletonBehaviour<CustomerManager>
{
    [SerializeField] List<ClientController> clients;
    public List<ClientController> Clients => clients;

    private Dictionary<int, Queue<Client>> clientsQueue = new Dictionary<int, Queue<Client>>();
    private List<Table> tables = new List<Table>();


    /// <summary>
    /// Arrival tolerance, in the same units as the time passed to ActivateClient. For example, a
    /// client with Time 10 activated at 10.4 appears at once (difference 0.4), while at 10.6 it
    /// waits out its Delay first.
    /// </summary>
    private static float _arrivalTimeError = .5f;

    public void CheckTables(List<Table> tables)
    {
        int iTables;
        iTables = tables.Count;
        for (int iTable = 0; iTable < iTables; iTable++)
        {
            Table table = tables[iTable];
            string tableTag = table.Tag;
            int tableNumber = table.Number;
            List<Client> clientsPerTable = new List<Client>();
            List<Client> tableClients = table.Clients;
            int clientsPerTables = tableClients.Count;

            for (int clientsPerTableId = 0; clientsPerTableId < clientsPerTables; clientsPerTableId++)
            {
                // Adds the current world's wait time to the client object in the passed-in list,
                // so the caller's data is changed.
                tables[iTable].Clients[clientsPerTableId].TimeWait +=
                    GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
                List<ClientOrder> ordersPerClient = new List<ClientOrder>();
                int iOrdersPerClient;
                iOrdersPerClient = tableClients[clientsPerTableId].Orders.Count;
                for (int ordersPerClientId = 0; ordersPerClientId < iOrdersPerClient; ordersPerClientId++)
                {
                    var order = tableClients[clientsPerTableId].Orders[ordersPerClientId];
                    // Null orders and orders without an ingredient are dropped, so a copied client
                    // can end up with fewer orders or none.
                    if (order != null)
                    {
                        if (order.ingredient != null)
                        {
                            {
                                ClientOrder clientOrder = new ClientOrder(GameConst.GetIngredientWithValue(order.ingredient.Value));
                                ordersPerClient.Add(clientOrder);
                            }
                        }
                    }
                }

                clientsPerTable.Add(new Client(tableClients[clientsPerTableId].Type, tableClients[clientsPerTableId].Time,
                    tableClients[clientsPerTableId].Delay, ordersPerClient));
            }

            // Appends without clearing, so calling CheckTables twice accumulates duplicate tables.
            this.tables.Add(new Table(tableTag, tableNumber, clientsPerTable));
        }

        SetActiveTables();
    }


    /// <summary>
    /// Without an argument, it uses the tables built by CheckTables.
    /// </summary>
    public void SetActiveTables(List<Table> tables = null)
    {
        if (tables == null) tables = this.tables;
        clients = new List<ClientController>();
        // The clients list is replaced on each call with every TableClientController in the scene,
        // discarding the serialized list.
        clients.AddRange(FindObjectsOfType<TableClientController>());
        int iTable = tables.Count;
        foreach (var client in clients)
        {
            bool any = false;
            for (int iActiveTable = 0; iActiveTable < iTable; iActiveTable++)
            {
                if (tables[iActiveTable].Number == client.Index)
                {
                    any = true;
                    break;
                }
            }

            // Only controllers tagged "L" are toggled, shown when some table's Number equals their
            // Index; other controllers are left as they are.
            if (client.tagTable.Equals("L"))
                client.MainParent.SetActive(any);
        }
    }


    public void DoInit()
    {
        int tablesCount;
        tablesCount = tables.Count;
        for (var iTable = 0; iTable < tablesCount; iTable++)
        {
            // The guard makes DoInit repeatable, and tables sharing a number share one queue.
            if (!clientsQueue.ContainsKey(tables[iTable].Number))
                clientsQueue.Add(tables[iTable].Number, new Queue<Client>());
        }
    }



    public void AddClientInQueue(float time)
    {
        int iTables;
        iTables = tables.Count;
        for (int iTable = 0; iTable < iTables; iTable++)
        {
            Table table = tables[iTable];
            for (int clientId = 0; clientId < table.Clients.Count; clientId++)
            {
                if (table.Clients[clientId].Time <= time)
                {
                    // Throws KeyNotFoundException if DoInit has not created a queue for this table
                    // number.
                    clientsQueue[tables[iTable].Number].Enqueue(table.Clients[clientId]);
                    table.Clients.Remove(table.Clients[clientId]);
                    // Steps back after Remove because the following clients shift down one index.
                    // For example, times [1, 2, 5] at time 2 move the first two and leave 5.
                    clientId--;
                }
            }
        }
    }

    public void ActivateClient(float time)
    {
        int clientCount, iClient;
        clientCount = clients.Count;
        for (iClient = 0; iClient < clientCount; iClient++)
        {
            Queue<Client> queue;
            // Only controllers that are not reserved and have a non-empty queue for their Index
            // are used, and each call dequeues at most one client per controller.
            if (!clients[iClient].IsReserved && clientsQueue.Count > 0 && clientsQueue.TryGetValue(clients[iClient].Index, out queue) && clientsQueue[clients[iClient].Index].Count > 0)
            {
                bool forceAppear = false;
                var client = clientsQueue[clients[iClient].Index].Dequeue();
                if (Mathf.Approximately(client.Time, time))
                    forceAppear = true;
                else
                    forceAppear = Mathf.Abs(time - client.Time) <= _arrivalTimeError;
                // A client arriving within the tolerance skips its Delay.
                StartCoroutine(ClientAppearing(clients[iClient], client, forceAppear));
            }
        }
    }

    /// <summary>
    /// Calls Kick on every controller in clients, whether or not it holds a customer.
    /// </summary>
    public void KillAllCustomers()
    {
        int clientsCount = clients.Count;
        for (int i = 0; i < clientsCount; i++)
            clients[i].Kick();
    }

    public IEnumerator ClientAppearing(ClientController controller, Client client, bool forceAppear)
    {
        // Reserving first makes later ActivateClient calls skip this controller while the delay
        // runs.
        controller.IsReserved = true;
        if (!forceAppear)
        {
            float currentDelay = 0;
            // The loop yields at least one frame even when Delay is 0, because 0 <= 0.
            while (currentDelay <= client.Delay)
            {
                currentDelay += UnityEngine.Time.deltaTime;
                yield return null;
            }

            controller.Init(client);
        }
        else
        {
            controller.Init(client);
        }

        // The clock gets the number of clients still pending or queued after this one was seated.
        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(RemainedClients());
    }

    /// <summary>
    /// Returns true as soon as any controller has a CurrentClient, and false only when none do.
    /// </summary>
    public bool AreTablesEmpty()
    {
        int clientCount;
        clientCount = clients.Count;
        for (int iClient = 0; iClient < clientCount; iClient++)
        {
            if (clients[iClient].CurrentClient != null)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Seated customers are not counted, only those left in tables plus those in the queues.
    /// </summary>
    public int RemainedClients()
    {
        int count = 0;
        foreach (Table t in tables)
        {
            count += t.Clients.Count;
        }

        foreach (int t in clientsQueue.Keys)
        {
            count += clientsQueue[t].Count;
        }

        return count;
    }
}
