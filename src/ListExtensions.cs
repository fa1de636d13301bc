/*
 * Returns a uniformly random element, or default(T) for an empty list; the int overload of Range
 * excludes Count.
 */
using UnityEngine;

using System.Collections.Generic;

public static class ListExtensions
{
	public static T Ext_Random<T>(this List<T> data)
	{
		if(data.Count == 0)
		{
			return default(T);
		}

		var index = UnityEngine.Random.Range(0, data.Count);

		return data[index];
	}
}
