using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml.Serialization;

namespace CalendarGadget
{
	/// <summary>
	/// This control provides skin graphics.  It's typicall out of the way.
	/// </summary>
	public class BackgroundControl : ImageControl, ICustomTypeDescriptor
	{

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="BackgroundControl"/> class.
		/// </summary>
		public BackgroundControl() : base() {
			this.Name = "Background";
		}
		#endregion

		/// <summary>
		/// Adds only a null check; drawing is the month-selected image from ImageControl.
		/// </summary>
		protected override void DrawControl(Graphics graphics) {
			if (graphics == null) {
				throw new ArgumentNullException("graphics", typeof(BackgroundControl).Name);
			}

			base.DrawControl(graphics);
		}

		#region ICloneable Members

		/// <summary>
		/// Creates a copy of the instance.
		/// </summary>
		/// <returns>Copy of the instance.</returns>
		public override object Clone() {
			// No disposed check here, unlike the base Clone.
			return new BackgroundControl(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackgroundControl"/> class
		/// by copying the state of another instance.
		/// Enables Clone, particularly for derived classes.
		/// </summary>
		/// <param name="right">The instance to copy</param>
		protected BackgroundControl(BackgroundControl right) : base(right) {
		}
		#endregion

		#region ControlBase Members

		protected override void Dispose(bool managed) {
			base.Dispose(managed);
		}
		#endregion

		#region ICustomTypeDescriptor Members

		public AttributeCollection GetAttributes() {
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetClassName() {
			return TypeDescriptor.GetClassName(this, true);
		}

		public string GetComponentName() {
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter() {
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent() {
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty() {
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType) {
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Returns the events in joint with the attributes.
		/// </summary>
		/// <param name="attributes">Array of <see cref="Attribute"/> members used as filter to the result set, or null.</param>
		/// <returns>Collection of events that match the attributes.</returns>
		public EventDescriptorCollection GetEvents(Attribute[] attributes) {
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents() {
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// The attribute filter is ignored; the same single property is returned whatever is asked
		/// for.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
			return GetProperties();
		}

		/// <summary>
		/// Only ImageNames is exposed to a property grid, hiding every other inherited setting of
		/// the background.
		/// </summary>
		public PropertyDescriptorCollection GetProperties() {
			PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, true)) {
				if (pd.Name == "ImageNames") {
					properties.Add(pd);
				}
			}
			return properties;
		}

		/// <summary>
		/// All descriptors belong to this instance, so the grid edits this object directly.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd) {
			return this;
		}

		#endregion
	}
}
