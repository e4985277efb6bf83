using System.Collections.Generic;

/// <summary>
/// Values come out lowest priority first; values of equal priority come out in the order they went
/// in.
/// </summary>
public class PriorityQueue<TPriority, TValue>
{
	SortedDictionary<TPriority, Queue<TValue>> queues = new SortedDictionary<TPriority, Queue<TValue>>();

	public void Enqueue (TPriority priority, TValue value)
	{
		Queue<TValue> queue;
		if (!queues.TryGetValue(priority, out queue)) {
			queue = new Queue<TValue>();
			queues.Add(priority, queue);
		}
		queue.Enqueue(value);
	}

	/// <summary>
	/// Throws InvalidOperationException when the queue is empty.
	/// </summary>
	public TValue Dequeue ()
	{
		foreach (KeyValuePair<TPriority, Queue<TValue>> pair in queues) {
			TValue value = pair.Value.Dequeue();
			if (pair.Value.Count == 0) {
				queues.Remove(pair.Key);
			}
			return value;
		}
		throw new System.InvalidOperationException("The priority queue is empty.");
	}
}
