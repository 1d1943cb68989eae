/*
 * Helpers the running program calls for substrings, bitmaps, sounds and runtime control names,
 * plus file streams that share IStream so readers, writers and random-access files can be held
 * together and closed the same way.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Media;
using System.Reflection;
using System.Text;

namespace Dbasic
{
	public class Other
	{
		public Other(b4p b4p)
		{
		}
		public string SubString(string s, int start, int count)
		{
			return s.Substring(start, count);
		}
		public Bitmap GetBitmapFromString(object image)
		{
			// A Bitmap passes through as the same instance; anything else is cast to a file path.
			if (image is Bitmap)
				return (Bitmap)image;
			return new Bitmap((string)image);
		}
		public Bitmap GetBitmapFromResource(string name)
		{
			return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(name));
		}
		public void Sound(string path)
		{
			new SoundPlayer(path).Play();
		}
		public static string FixRuntimeControlName(string name, string module)
		{
			// For example name "x" in module "main" gives "_main_x".
			return "_" + module + "_" + name;
		}
	}
	public class CHtControls : Hashtable
	{
	}
	public class CCompareNumbers
	{
	}
	public interface IStream
	{
		void Close();
	}
	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding) : base(path, encoding)
		{
		}
	}
	public class CStreamWriter : StreamWriter, IStream
	{
		public CStreamWriter(string path, bool append, Encoding encoding) : base(path, append, encoding)
		{
		}
	}
	public class CStreamRandom : FileStream, IStream
	{
		public CStreamRandom(string path, FileMode mode, FileAccess access) : base(path, mode, access)
		{
		}
	}
}
