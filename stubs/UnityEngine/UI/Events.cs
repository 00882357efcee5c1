// Stand-in for the game engine's UI events (not the engine itself): a plain listener list for the game's scripts.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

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
}
