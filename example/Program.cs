/*
 * Uses the first file type from MyFileTypeFactory. With one argument, it loads that file and
 * prints its size. With more, the first argument is the output path, and each later one is a frame
 * image added as a layer in order before saving.
 */
using System;
using System.Drawing;
using System.IO;
using PaintDotNet;
using PaintDotNet.Data;

namespace SpriteSheet
{
	class Program
	{
		static void Main(string[] args)
		{
			FileType fileType = new MyFileTypeFactory().GetFileTypeInstances()[0];
			if (args.Length == 1)
			{
				Document sheet = fileType.Load(File.OpenRead(args[0]));
				Console.WriteLine(sheet.Width + "x" + sheet.Height);
				return;
			}
			Document document = null;
			for (int i = 1; i < args.Length; i++)
			{
				Document frame = Document.FromImage(new Bitmap(args[i].TrimStart('-')));
				document = document ?? new Document(frame.Width, frame.Height);
				// A path given with a leading '-' gives a hidden layer. The dash is trimmed off
				// before the image is opened.
				frame.Layers[0].Visible = args[i][0] != '-';
				document.Layers.Add(frame.Layers[0]);
			}
			using (FileStream output = File.Create(args[0]))
				fileType.Save(document, output, null, new Surface(document.Width, document.Height), null);
			Console.WriteLine("Wrote " + args[0]);
		}
	}
}
