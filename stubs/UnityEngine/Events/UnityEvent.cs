// Stand-in for UnityEngine.Events: the game only names the namespace; UnityEvent runs its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action a) { listeners.Add(a); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}
}
