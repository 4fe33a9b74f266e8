/*
 * Pre-fills a locked stack with maxCount items; Get pops one, or makes a new T when the stack is
 * empty, and Free resets an item and pushes it back.
 */
using System.Collections.Generic;

public class MemoryPool <T> where T : IPoolable, new ()
{
	Stack <T> _items;
	object _sync;
	public MemoryPool (int maxCount)
	{
		_items = new Stack <T> (maxCount);
		for (int i = 0; i < maxCount; i++)
		{
			_items.Push (new T ());
		}
		_sync = new object ();
	}

	public T Get()
	{
		lock(_sync)
		{
			if (_items.Count == 0)
			{
				return new T ();
			}
			return _items.Pop ();
		}
	}

	public void Free(T item)
	{
		lock(_sync)
		{
			item.Reset ();
			_items.Push (item);
		}
	}
}
