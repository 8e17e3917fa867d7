using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace CalendarGadget
{
	/// <summary>
	/// Provides a collection of images.
	/// </summary>
	/// <remarks>
	/// This extends KeyedCollection, which is a wrapper around Dictionary.
	/// Dictionary enforeces the uniqueness of keys and
	/// that makes it a natural choice as base class.
	/// </remarks>
	public sealed class ImageCollection : KeyedCollection<string, ImageHolder>, ICloneable, IDisposable
	{
		/// <summary>
		/// Set once by Dispose and never cleared; every public member checks it and throws
		/// ObjectDisposedException after disposal.
		/// </summary>
		private bool disposed;

		#region Eventing
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		public event EventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged.
		/// Marked as private because this class is sealed.
		/// </summary>
		/// <param name="e">Data needed by the event.</param>
		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		private void OnPropertyChanged(EventArgs e) {
			if (PropertyChanged != null) {
				PropertyChanged(this, e);
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageCollection"/> class.
		/// </summary>
		public ImageCollection() : base() {
		}
		#endregion

		/// <summary>
		/// Relays a change inside any held image as a change of the whole collection, so one
		/// subscriber hears about all of them. A renamed image still stands under its old key, so
		/// it is keyed again by its new name.
		/// </summary>
		private void ImagePropertyChangedCallback(object sender, EventArgs e) {
			ImageHolder holder = (ImageHolder)sender;
			if (!this.Contains(holder.Name)) {
				foreach (KeyValuePair<string, ImageHolder> pair in this.Dictionary) {
					if (object.ReferenceEquals(pair.Value, holder)) {
						this.Dictionary.Remove(pair.Key);
						break;
					}
				}
				this.Dictionary.Add(holder.Name, holder);
			}
			OnPropertyChanged(e);
		}

		#region Object Model
		/// <summary>
		/// Gets the names of the images in the collection.
		/// </summary>
		/// <returns>Sorted list of image names.</returns>
		public string[] Names() {
			if (this.disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}

			// Names come from holder.ToString(), not from the key, so they sort and look up
			// correctly only while ToString returns Name.
			int index = 0;
			string[] returnValue = new string[this.Count];
			foreach (ImageHolder holder in this) {
				returnValue[index++] = holder.ToString();
			}
			// Ordinal culture-sensitive sort; the key lookup in Ascending is case-sensitive, so
			// both must agree on spelling.
			Array.Sort(returnValue);
			return returnValue;
		}

		/// <overloads>
		/// One method for iterating on a KeyedCollection.
		/// </overloads>
		/// <summary>
		/// Provide an enumeration of the ImageHolder objects in this collection,
		/// in ascending order by key.
		/// </summary>
		/// <returns>Enumerator for members of this collection.</returns>
		public IEnumerable Ascending() {
			if (this.disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}

			// The names are copied into an array first, so adding or removing items while
			// iterating does not break this enumeration, but a removed name then throws
			// KeyNotFoundException.
			string[] names = Names();
			foreach (string name in names) {
				yield return this[name];
			}
		}

		/// <summary>
		/// Adds an element with the provided key and value to this collection.
		/// </summary>
		/// <param name="imageName">Name to use as key for this image.</param>
		/// <param name="image">Image to be added.</param>
		/// <exception cref="KeyNotFoundException" />
		/// <exception cref="ArgumentNullException" />
		/// <exception cref="ObjectDisposedException" />
		public void Add(string imageName, Image image) {
			if (this.disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}
			// An empty name is rejected too, but it is reported as ArgumentNullException.
			if (string.IsNullOrEmpty(imageName)) {
				throw new ArgumentNullException("imageName", typeof(ImageCollection).Name);
			}
			if (image == null) {
				throw new ArgumentNullException("image", typeof(ImageCollection).Name);
			}

			// Build a new named image object and add it to the collection.
			ImageHolder holder = new ImageHolder();
			holder.Name = imageName;
			holder.Image = image;
			// The base Add goes through InsertItem, which already raises PropertyChanged, so this
			// method raises it a second time.
			this.Add(holder);
			OnPropertyChanged(EventArgs.Empty);
		}

		protected override void InsertItem(int index, ImageHolder item) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}
			if ((index < 0) || (index > this.Count)) {
				throw new ArgumentOutOfRangeException("index", typeof(ImageCollection).Name);
			}
			if (item == null) {
				throw new ArgumentNullException("item", typeof(ImageCollection).Name);
			}

			// Subscribe once inserted, so a holder whose duplicate key makes the base insert throw
			// is not left attached.
			base.InsertItem(index, item);
			item.PropertyChanged += new EventHandler(this.ImagePropertyChangedCallback);
			OnPropertyChanged(EventArgs.Empty);
		}

		protected override void RemoveItem(int index) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}
			if ((index < 0) || (index > this.Count)) {
				throw new ArgumentOutOfRangeException("index", typeof(ImageCollection).Name);
			}

			// Unhook before removal so a removed image can no longer raise this collection's
			// event.
			this[index].PropertyChanged -= new EventHandler(this.ImagePropertyChangedCallback);
			base.RemoveItem(index);
			OnPropertyChanged(EventArgs.Empty);
		}

		protected override void SetItem(int index, ImageHolder item) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}
			if ((index < 0) || (index > this.Count)) {
				throw new ArgumentOutOfRangeException("index", typeof(ImageCollection).Name);
			}
			if (item == null) {
				throw new ArgumentNullException("item", typeof(ImageCollection).Name);
			}

			// Swap the handler from the old holder to the new one so only current members report
			// changes.
			this[index].PropertyChanged -= new EventHandler(this.ImagePropertyChangedCallback);
			item.PropertyChanged += new EventHandler(this.ImagePropertyChangedCallback);
			base.SetItem(index, item);
			OnPropertyChanged(EventArgs.Empty);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification="In base class; Count property is accessed.")]
		protected override void ClearItems() {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}

			// Clearing also disposes every holder, so images handed to Add are owned by the
			// collection and must not be used after Clear or Dispose.
			foreach (ImageHolder holder in Items) {
				holder.PropertyChanged -= new EventHandler(this.ImagePropertyChangedCallback);
				holder.Dispose();
			}
			base.ClearItems();
			OnPropertyChanged(EventArgs.Empty);
		}

		/// <summary>
		/// The key is read on insert; a holder renamed later is keyed again by
		/// ImagePropertyChangedCallback.
		/// </summary>
		protected override string GetKeyForItem(ImageHolder item) {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}

			return item.Name;
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Creates a new <see cref="ImageCollection"/> that is a copy of the current collection.
		/// </summary>
		/// <remarks>This clones each of the members in the collection as well.</remarks>
		/// <returns>A new <see cref="ImageCollection"/> that is a copy of this instance</returns>
		public object Clone() {
			if (disposed) {
				throw new ObjectDisposedException(typeof(ImageCollection).Name);
			}

			// Each holder is cloned, so the copy shares no ImageHolder instances with this
			// collection.
			ImageCollection returnValue = new ImageCollection();
			foreach (ImageHolder holder in this) {
				returnValue.Add((ImageHolder)holder.Clone());
			}
			return returnValue;
		}
		#endregion

		#region IDisposable Members
		public void Dispose() {
			if (disposed) {
				return;
			}

			// The flag is set even when clearing throws, so a failed Dispose is not retried.
			try {
				this.ClearItems();
			} finally {
				disposed = true;
			}
		}
		#endregion
	}
}
