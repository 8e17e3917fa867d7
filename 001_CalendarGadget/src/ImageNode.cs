namespace CalendarGadget
{
	using System.Windows.Forms;

	/// <summary>
	/// <c>ImageNode</c> class.
	/// Node of the skin editor's tree for one image of the skin.
	/// </summary>
	public class ImageNode: TreeNode
	{
		private ImageHolder image;

		/// <summary>
		/// Constructs a new instance of the <c>ImageNode</c> class.
		/// </summary>
		/// <param name="image">An instance of <c>ImageHolder</c>.</param>
		public ImageNode(ImageHolder image)
			: base(image.Name)
		{
			this.image = image;
		}

		/// <summary>
		/// Gets the image holder shown in the property grid.
		/// </summary>
		public ImageHolder Image
		{
			get
			{
				return this.image;
			}
		}
	}
}
