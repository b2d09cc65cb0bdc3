/*
 * The single T is created on the first read of Instants and passed once to ActionInstants.
 */
using System;

public class SingletonBase<T> where T : new() {

	static public Action<T> ActionInstants;
	private static T instants;

	static public T Instants
	{
		get
		{
			if (instants == null) {
				instants = new T();
				if (ActionInstants != null)
					ActionInstants (instants);
			}
				
			return instants;
		}
	}

}
