using System.IO;
using System.Text;

namespace Dbasic
{
	/// <summary>
	/// The streams FileOpen stores in CRunner.htStreams, so FileClose and FileFlush can treat them
	/// alike.
	/// </summary>
	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding) : base(path, encoding)
		{
		}

		/// <summary>
		/// A reader has nothing to flush.
		/// </summary>
		public void Flush()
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
