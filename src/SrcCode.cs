/*
 * Registers an image file type for ".ss.png" that loads an image as a one-layer document and saves
 * a document as a horizontal strip of its visible layers in one PNG. The factory gives the host
 * one instance of that file type. On save, each visible layer, in layer order, is copied into its
 * own document-sized slot, left to right.
 */
using System;
using System.Text;

using PaintDotNet;
using PaintDotNet.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SpriteSheet
{
	public class MyFileType :
		 FileType
	{
		public MyFileType()
			 : base("SpriteSheet", FileTypeFlags.SupportsLayers | FileTypeFlags.SupportsSaving, new string[] { ".ss.png" })
		{
		}

		/// <summary>
		/// If reading the stream as a bitmap throws, a message is shown and a blank 500 by 500
		/// document is returned instead.
		/// </summary>
		protected override Document OnLoad(System.IO.Stream input)
		{
			try
			{
				Bitmap frame = new Bitmap(input);
				return Document.FromImage(frame);
			}
			catch
			{
				MessageBox.Show("Problem Importing File");
				Bitmap frame = new Bitmap(500,500);
				return Document.FromImage(frame);
			}
		}

		protected override unsafe void OnSave(Document input, System.IO.Stream output, SaveConfigToken token, Surface scratchSurface, ProgressEventHandler callback)
		{
			ImageCodecInfo codec = null;
			ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
			// If several encoders match PNG, the last one found is kept.
			foreach (ImageCodecInfo ici in codecs)
				if (ici.FormatID == ImageFormat.Png.Guid)
					codec = ici;
			EncoderParameters encoderParams = new EncoderParameters(1);
			EncoderParameter quality = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 10L);

			encoderParams.Param[0] = quality;
			scratchSurface.Clear(ColorBgra.Transparent);
			using (RenderArgs ra = new RenderArgs(scratchSurface))
			{
				input.Render(ra, true);
			}

			//Determine width of new image
			int NumOfVisibleLayers = 0;
			foreach (BitmapLayer layer in input.Layers)
			{
				if (layer.Visible) ++NumOfVisibleLayers;
			}
			int layerWidth = input.Width;
			int layerHeight = input.Height;
			// Width has one slot per visible layer and at least one slot, so it is never zero; a
			// 32-wide document with three visible layers gives 96.
			int saveWidth = layerWidth * Math.Max(NumOfVisibleLayers, 1);

			//Create Bitmap
			using (Bitmap img = new Bitmap(saveWidth, layerHeight, PixelFormat.Format32bppArgb))
			{
				// This is the x offset of the next slot. It grows only for visible layers, so
				// hidden ones leave no gap.
				int OutputWidth = 0;
				foreach (BitmapLayer layer in input.Layers)
				{
					if (layer.Visible)
					{
						Surface s = layer.Surface;
						//go through Pixels
						for (int y = 0; y < layerHeight; y++)
						{
							// Each row is walked by pointer, and each BGRA pixel is turned into a
							// Color that keeps its alpha.
							ColorBgra* tempPtr = s.GetRowAddress(y);
							for (int x = 0; x < layerWidth; x++)
							{
								Color cc = Color.FromArgb(tempPtr->A, tempPtr->R, tempPtr->G, tempPtr->B);
								img.SetPixel(x + OutputWidth, y, cc);
								tempPtr++;
							}
						}
						OutputWidth += layerWidth;
					}
				}//end BItmapLayer loop
				img.Save(output,codec,encoderParams);
				img.Dispose();
			}//end using img
		}//end OnSave
	}//End Class

	public class MyFileTypeFactory : IFileTypeFactory
	{
		#region IFileTypeFactory Members

		public FileType[] GetFileTypeInstances()
		{
			return new FileType[] { new MyFileType() };
		}

		#endregion
	}
}
