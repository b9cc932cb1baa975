using UnityEngine;

public static class Utils
{
	// A shuffled copy; the array given is left as it is.
	public static T[] Shuffle<T> (T[] array)
	{
		T[] copy = (T[])array.Clone ();
		for (int i = copy.Length - 1; i > 0; i--) {
			int j = Random.Range (0, i + 1);
			T tmp = copy [i];
			copy [i] = copy [j];
			copy [j] = tmp;
		}
		return copy;
	}
}
