/*
 * Adds an In extension that reports whether a value equals any of its arguments.
 */
using System;
using System.Linq;

using UnityEngine;

/*   Extensions for Unity    */
internal static class Extensions {
	public static bool In<T>(this T item, params T[] checkValues) {
		return checkValues.Contains(item);
	}
}
