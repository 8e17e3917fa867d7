using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// An ordered collection of <see cref="ControlBase"/>s.
	/// In addition to providing the benefits of <see cref="Collection{T}"/> this class
	/// does special processing to enable collection editing.
	/// </summary>
	public sealed class ControlCollection : Collection<ControlBase>, ICloneable, IDisposable {
		private bool disposed;

		#region Eventing
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		public event EventHandler ControlChanged;

		private void OnControlChanged(EventArgs e) {
			if (ControlChanged != null) {
				ControlChanged(this, e);
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlCollection"/> class.
		/// </summary>
		public ControlCollection() : base() {
		}

		/// <summary>
		/// Forwards a member's PropertyChanged as ControlChanged; add, remove and clear raise no
		/// event themselves.
		/// </summary>
		private void ControlChangedHandler(object sender, EventArgs e) {
			OnControlChanged(e);
		}

		#region Collection<ControlBase> overrides
		protected override void InsertItem(int index, ControlBase item) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ControlCollection).Name);
			}
			if ((index < 0) || (index > Count)) {
				throw new ArgumentOutOfRangeException("index", typeof(ControlCollection).Name);
			}
			if (item == null) {
				throw new ArgumentNullException("item", typeof(ControlCollection).Name);
			}

			// Attach before the base insert so the control is never in the collection without its
			// handler.
			item.PropertyChanged += new EventHandler(ControlChangedHandler);
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ControlCollection).Name);
			}
			if ((index < 0) || (index > Count)) {
				throw new ArgumentOutOfRangeException("index", typeof(ControlCollection).Name);
			}

			// Detach first so a removed control stops raising ControlChanged.
			this[index].PropertyChanged -= new EventHandler(ControlChangedHandler);
			base.RemoveItem(index);
		}

		protected override void SetItem(int index, ControlBase item) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ControlCollection).Name);
			}
			if ((index < 0) || (index > Count)) {
				throw new ArgumentOutOfRangeException("index", typeof(ControlCollection).Name);
			}
			if (item == null) {
				throw new ArgumentNullException("item", typeof(ControlCollection).Name);
			}

			this[index].PropertyChanged -= new EventHandler(ControlChangedHandler);
			item.PropertyChanged += new EventHandler(ControlChangedHandler);
			base.SetItem(index, item);
		}

		protected override void ClearItems() {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ControlCollection).Name);
			}

			// Clearing disposes each control, so the collection owns its members; a removed
			// control is not disposed.
			foreach (ControlBase control in Items) {
				control.PropertyChanged -= new EventHandler(ControlChangedHandler);
				control.Dispose();
			}
			base.ClearItems();
		}
		#endregion

		#region Object Model
		/// <returns>
		/// Enumeration of members with reverse order from owner.
		/// </returns>
		public IEnumerable Reverse() {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ControlCollection).Name);
			}

			// Walks from last to first, the reverse of insertion order; with zero items nothing is
			// yielded.
			for (int i = Count - 1; i >= 0; i--) {
				yield return this[i];
			}
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Creates a new ControlCollection that is a copy of the current ControlCollection.
		/// </summary>
		/// <remarks>This clones each of the members in the collection as well.</remarks>
		/// <returns>A new <see cref="ControlCollection"/> that is a copy of this instance</returns>
		public object Clone() {
			// Members are cloned one by one, so the copy owns separate controls; there is no
			// disposed check here.
			ControlCollection returnValue = new ControlCollection();
			foreach (ControlBase control in this) {
				returnValue.Add((ControlBase)control.Clone());
			}
			return returnValue;
		}
		#endregion

		#region IDisposable Members
		public void Dispose() {
			if (disposed) {
				return;
			}
			// The flag is set even if clearing throws, so Dispose runs at most once.
			try {
				ClearItems();
			} finally {
				disposed = true;
			}
		}
		#endregion
	}
}
