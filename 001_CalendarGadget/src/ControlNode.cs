namespace CalendarGadget
{
	using System.Windows.Forms;

	/// <summary>
	/// <c>ControlNode</c> class.
	/// Node of the skin editor's tree for one control of a face.
	/// </summary>
	public class ControlNode: TreeNode
	{
		private ControlBase control;

		/// <summary>
		/// Constructs a new instance of the <c>ControlNode</c> class.
		/// </summary>
		/// <param name="control">An instance of <c>ControlBase</c>.</param>
		public ControlNode(ControlBase control)
			: base(control.Name)
		{
			this.control = control;
		}

		/// <summary>
		/// Gets the control.
		/// </summary>
		public ControlBase Control
		{
			get
			{
				return this.control;
			}
		}

		/// <summary>
		/// Returns the name of the control, which is the node's label.
		/// </summary>
		public override string ToString()
		{
			return this.control.Name;
		}
	}
}
