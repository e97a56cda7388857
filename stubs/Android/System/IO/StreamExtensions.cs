// Stand-in for the Android host (Mono.Android): Stream members the code uses from Xamarin.Android's
// class library that net48 lacks: IsDataAvailable() for the streams Java hands out (whether a read
// would not block), and Read(buffer)/Write(buffer), which Xamarin's BCL offers as the Span
// overloads (Read fills up to buffer.Length and returns the count, 0 at the end).
using System.Net.Sockets;

namespace System.IO;

public static class AndroidStreamExtensions
{
	public static bool IsDataAvailable (this Stream stream)
	{
		switch (stream) {
		case NetworkStream network:
			return network.DataAvailable;
		case MemoryStream memory:
			return memory.Position < memory.Length;
		default:
			return stream.CanSeek && stream.Position < stream.Length;
		}
	}

	public static int Read (this Stream stream, byte[] buffer) => stream.Read (buffer, 0, buffer.Length);

	public static void Write (this Stream stream, byte[] buffer) => stream.Write (buffer, 0, buffer.Length);
}
