// Stand-in for NGUI's BetterList: a growable list whose live count is the public field size.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
	T[] buffer = new T[8];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int i = Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return false;
		size--;
		Array.Copy(buffer, i + 1, buffer, i, size - i);
		buffer[size] = default(T);
		return true;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}
}
