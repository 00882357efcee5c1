// Stand-in for the game engine's UI events (not the engine itself): a plain listener list for the game's scripts.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Calls its listeners in the order they were added; exceptions reach the caller.</summary>
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l.Equals(call)); }
		public void RemoveAllListeners() { listeners.Clear(); }

		/// <summary>Works on a snapshot, so listeners may add or remove listeners while it runs.</summary>
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}

	/// <summary>The same with one argument, handed to each listener.</summary>
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { if (call != null) listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
		}
	}
}
