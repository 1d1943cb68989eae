// Stand-in for the BinaryFile library of Basic4ppc, which can't be had: a small working replacement
// with only what Thirteens calls. Its own plain format: each image is stored as a 4-byte length,
// in the byte order the constructor names (true: little-endian), followed by the image file's bytes.
using System;
using System.Drawing;
using System.IO;

namespace BinaryFile
{
	public class BinaryFile
	{
		private BinaryReader reader;
		private bool littleEndian;
		public BinaryFile(Stream stream, bool littleEndian)
		{
			reader = new BinaryReader(stream);
			this.littleEndian = littleEndian;
		}
		public Bitmap RetrieveImage()
		{
			byte[] length = reader.ReadBytes(4);
			if (BitConverter.IsLittleEndian != littleEndian)
				Array.Reverse(length);
			return new Bitmap(new MemoryStream(reader.ReadBytes(BitConverter.ToInt32(length, 0))));
		}
	}
}
