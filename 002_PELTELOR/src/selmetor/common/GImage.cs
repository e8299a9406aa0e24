/*
 * The images of one skinned element: a plain image and one for each mouse state.
 */
using System.ComponentModel;
using System.Drawing;
using selmetor.controls;

namespace selmetor.common
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GImage
	{
		private Image image;
		private Image normalImage;
		private Image activeImage;
		private Image pressedImage;

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		public Image NormalImage
		{
			get { return normalImage; }
			set { normalImage = value; }
		}

		public Image ActiveImage
		{
			get { return activeImage; }
			set { activeImage = value; }
		}

		public Image PressedImage
		{
			get { return pressedImage; }
			set { pressedImage = value; }
		}

		/// <summary>
		/// The image for the state (pressed, hovered or normal); a state without its own image
		/// falls back to NormalImage, then to Image.
		/// </summary>
		public Image GetImageByState(State state)
		{
			Image img = null;
			if (state == State.Pressed)
				img = pressedImage;
			else if (state == State.Actived)
				img = activeImage;
			if (img == null)
				img = normalImage;
			return img ?? image;
		}
	}
}
