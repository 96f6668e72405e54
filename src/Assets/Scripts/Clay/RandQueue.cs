/*
 * Fills a queue with count random integers in [min, max), clearing earlier values first.
 */
using UnityEngine;
using System.Collections.Generic;

// 미리 뽑아 둔 난수 큐
public class RandQueue
{
	Queue<int> queue = new Queue<int>();

	public void CreateRand(int min, int max, int count)
	{
		queue.Clear();
		for (int i = 0; i < count; i++)
			queue.Enqueue(Random.Range(min, max));
	}
}
