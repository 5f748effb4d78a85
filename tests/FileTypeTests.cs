/*
 * Saves a 2x1 document of three single-pixel frames through the factory's first file type. The
 * frames are shown, hidden, shown, or all hidden. The tests then check the saved image and what
 * Load reads back from it.
 */
using System.Drawing;
using System.IO;
using PaintDotNet;
using PaintDotNet.Data;
using Xunit;

namespace SpriteSheet
{
	public class FileTypeTests
	{
		static FileType fileType = new MyFileTypeFactory().GetFileTypeInstances()[0];
		static Color[] colors = { Color.FromArgb(128, 255, 0, 0), Color.Lime, Color.Blue };

		static MemoryStream SaveSheet(bool hideAll = false)
		{
			Document document = new Document(2, 1);
			foreach (Color color in colors)
			{
				Bitmap frame = new Bitmap(2, 1);
				frame.SetPixel(1, 0, color);
				document.Layers.Add(Document.FromImage(frame).Layers[0]);
			}
			document.Layers[1].Visible = false;
			// With hideAll, no layer is visible. The saved sheet is still one frame wide.
			document.Layers[0].Visible = document.Layers[2].Visible = !hideAll;
			MemoryStream output = new MemoryStream();
			fileType.Save(document, output, null, new Surface(2, 1), null);
			// Save leaves the stream at its end, so it is rewound for new Bitmap and Load to read
			// the bytes.
			output.Position = 0;
			return output;
		}

		[Fact]
		public void SaveLaysVisibleLayersSideBySide()
		{
			Bitmap sheet = new Bitmap(SaveSheet());
			// Two visible frames of width 2 give 4. The hidden middle frame takes no space, so the
			// third frame's pixel lands at x 3.
			Assert.Equal(4, sheet.Width);
			Assert.Equal(colors[0].ToArgb(), sheet.GetPixel(1, 0).ToArgb());
			Assert.Equal(colors[2].ToArgb(), sheet.GetPixel(3, 0).ToArgb());
			Assert.Equal(2, new Bitmap(SaveSheet(true)).Width);
		}

		[Fact]
		public unsafe void LoadReadsTheSheet()
		{
			Document sheet = fileType.Load(SaveSheet());
			Assert.Equal(4, sheet.Width);
			Assert.Single(sheet.Layers);
			// Alpha 128 from colors[0] survives the save and load unchanged at x 1.
			Assert.Equal(128, sheet.Layers[0].Surface.GetRowAddress(0)[1].A);
		}
	}
}
