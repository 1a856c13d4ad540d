/*
 * Carries an event name and its argument array; the indexer reads and writes that array directly.
 */
using System;

namespace ru.evrevex.logic {

	// Аргументы логического события
	public class LogicEventArgs : EventArgs {

		public LogicEventArgs(string eventName, params object[] args) {
			EventName = eventName;
			Args = args;
		}

		/// <summary>
		/// Gives an empty name and an empty, non-null argument array.
		/// </summary>
		public LogicEventArgs() : this(string.Empty, new object[0]) {
		}

		public object[] Args { get; set; }

		public string EventName { get; set; }

		public object this[int index] {
			get { return Args[index]; }
			set { Args[index] = value; }
		}
	}
}
