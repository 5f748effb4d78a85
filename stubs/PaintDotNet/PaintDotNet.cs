// Stand-in for the PaintDotNet editor.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
	public struct ColorBgra
	{
		public byte B, G, R, A;
		public static readonly ColorBgra Transparent;
	}

	public unsafe class Surface
	{
		int width, size;
		ColorBgra* scan0;

		public Surface(int width, int height)
		{
			this.width = width;
			size = width * height;
			scan0 = (ColorBgra*)Marshal.AllocHGlobal(size * sizeof(ColorBgra));
		}

		public ColorBgra* GetRowAddress(int y)
		{
			return scan0 + y * width;
		}

		public void Clear(ColorBgra color)
		{
			for (int i = 0; i < size; i++)
				scan0[i] = color;
		}
	}

	public class BitmapLayer
	{
		public unsafe BitmapLayer(Bitmap image)
		{
			Surface = new Surface(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
			{
				ColorBgra* row = Surface.GetRowAddress(y);
				for (int x = 0; x < image.Width; x++)
				{
					Color c = image.GetPixel(x, y);
					row[x] = new ColorBgra { B = c.B, G = c.G, R = c.R, A = c.A };
				}
			}
		}

		public bool Visible { get; set; } = true;
		public Surface Surface { get; }
	}

	public class RenderArgs : IDisposable
	{
		public RenderArgs(Surface surface)
		{
		}

		public void Dispose()
		{
		}
	}

	public class Document
	{
		public Document(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }
		public List<BitmapLayer> Layers { get; } = new List<BitmapLayer>();

		public static Document FromImage(Bitmap image)
		{
			Document document = new Document(image.Width, image.Height);
			document.Layers.Add(new BitmapLayer(image));
			return document;
		}

		/// <summary>
		/// This stub does nothing here. In Paint.NET, Render draws the document's visible layers
		/// onto the surface held by the RenderArgs.
		/// </summary>
		public void Render(RenderArgs args, bool clearBackground)
		{
		}
	}
}

namespace PaintDotNet.Data
{
	[Flags]
	public enum FileTypeFlags
	{
		SupportsLayers = 1,
		SupportsSaving = 2
	}

	public class SaveConfigToken
	{
	}

	public delegate void ProgressEventHandler(object sender, EventArgs e);

	public interface IFileTypeFactory
	{
		FileType[] GetFileTypeInstances();
	}

	public abstract class FileType
	{
		/// <summary>
		/// This stub ignores the name, flags and extensions, which Paint.NET's FileType keeps and
		/// exposes.
		/// </summary>
		public FileType(string name, FileTypeFlags flags, string[] extensions)
		{
		}

		protected abstract Document OnLoad(Stream input);
		protected abstract void OnSave(Document input, Stream output, SaveConfigToken token, Surface scratchSurface, ProgressEventHandler callback);

		public Document Load(Stream input)
		{
			return OnLoad(input);
		}

		public void Save(Document input, Stream output, SaveConfigToken token, Surface scratchSurface, ProgressEventHandler callback)
		{
			OnSave(input, output, token, scratchSurface, callback);
		}
	}
}
