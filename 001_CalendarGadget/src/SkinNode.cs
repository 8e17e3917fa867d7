namespace CalendarGadget
{
	using System.Windows.Forms;

	/// <summary>
	/// <c>SkinNode</c> class.
	/// Root node of the skin editor's tree; selecting it edits the skin's own properties.
	/// </summary>
	public class SkinNode: TreeNode
	{
		private Skin skin;

		/// <summary>
		/// Constructs a new instance of the <c>SkinNode</c> class.
		/// </summary>
		/// <param name="skin">An instance of <c>Skin</c>.</param>
		public SkinNode(Skin skin)
			: base("Skin")
		{
			this.skin = skin;
		}

		/// <summary>
		/// Gets the skin.
		/// </summary>
		public Skin Skin
		{
			get
			{
				return this.skin;
			}
		}
	}
}
