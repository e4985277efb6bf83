using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loading manager.
/// Deals with allowing the overall loading process to be flexible between stages
/// </summary>
public class LoadingManager : MonoBehaviour
{
    static LoadingManager loadingManager;

    LoadingTicket currentTicket;

    protected List<LoadingTicket> waitingTickets = new List<LoadingTicket>();

    LoadingTicketComparer ticketComparer = new LoadingTicketComparer();

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="LoadingManager"/> should be blocking
    /// </summary>
    /// <value><c>true</c> if should be blocking; otherwise, <c>false</c>.</value>
    public bool ShouldBeBlocking { get; protected set; }

    public static void RegisterTicket(LoadingTicket newTicket)
    {
        EnsureInstance();
        loadingManager.RegisterTicket_Instance(newTicket);


    }

    public static void RegisterChangePriority(LoadingTicket ticket)
    {
        EnsureInstance();
        loadingManager.RegisterChangePriority_Instance(ticket);
    }

    public static void InformOfFinishedLoad(LoadingTicket ticket)
    {
        EnsureInstance();
        loadingManager.InformOfFinishedLoad_Instance(ticket);
    }

    /// <summary>
    /// Any static entry point creates the manager object on demand.
    /// </summary>
    static void EnsureInstance()
    {
        if (loadingManager == null)
        {
            GameObject gameObject = new GameObject("X. Loading Manager");
            loadingManager = gameObject.AddComponent<LoadingManager>();
        }
    }

    protected void RegisterTicket_Instance(LoadingTicket newTicket)
    {

        waitingTickets.Add(newTicket);

        // Lower Priority sorts first, so waitingTickets[0] is always loaded next. List.Sort is not
        // stable, so tickets of equal priority may swap places.
        waitingTickets.Sort(ticketComparer);

        // If the new ticket is blocking, then register the fact in the should be blocking
        if (newTicket.Priority == 0)
        {
            ShouldBeBlocking = true;
        }
    }

    /// <summary>
    /// Call this after changing a ticket's Priority. Only the re-sort makes the new value take
    /// effect.
    /// </summary>
    protected void RegisterChangePriority_Instance(LoadingTicket ticket)
    {
        waitingTickets.Sort(ticketComparer);
        if (ticket.Priority == 0)
        {
            ShouldBeBlocking = true;
        }
    }


    /// <summary>
    /// Clears the current slot even on a mismatch, so loading still moves on at the next Update.
    /// </summary>
    protected void InformOfFinishedLoad_Instance(LoadingTicket ticket)
    {
        if (ticket != currentTicket)
        {
            Debug.LogError("Ticket informs us it is finished loading but it should not have been loading in the first place: " + ticket.ToString());
        }

        currentTicket = null;
        // Update picks no ticket from an empty queue, so the blocking drops here.
        if (waitingTickets.Count == 0)
        {
            ShouldBeBlocking = false;
        }
    }

    private void PickNextTicket()
    {
        if (waitingTickets.Count > 0)
        {
            currentTicket = waitingTickets[0];
            waitingTickets.RemoveAt(0);
            // Blocking stays on while priority 0 tickets load. It drops once a non-zero ticket is
            // picked or the queue is empty.
            if (currentTicket.Priority != 0)
            {
                ShouldBeBlocking = false;
            }
            return;
        }

        ShouldBeBlocking = false;
    }

    private void Update()
    {
        // Only one ticket loads at a time. The next one starts only after the current one reports
        // that it has finished.
        if(currentTicket == null && waitingTickets.Count > 0)
        {
            PickNextTicket();
            currentTicket.TicketBeginLoading();

        }
    }
}

/// <summary>
/// Loading ticket. Useful for tracking priority and finish status
/// </summary>
public abstract class LoadingTicket
{
    public int Priority { get; set; }
    public LoadingTicketStatus Status { get; protected set; }

    public void InitTicket()
    {
        Status = LoadingTicketStatus.Waiting;
        LoadingManager.RegisterTicket(this);
    }

    public void TicketBeginLoading()
    {
        Status = LoadingTicketStatus.Loading;
        BeginLoading();
    }

    public abstract void BeginLoading();
}

public class LoadingTicketComparer : IComparer<LoadingTicket>
{
    public int Compare(LoadingTicket x, LoadingTicket y)
    {
        return x.Priority - y.Priority;
    }    
}
