/*
 * Thin static wrapper over ProtoSharp message writing and reading. SerializeLen adds a four-byte
 * length header ahead of the payload.
 */
using System;
using System.ComponentModel;
using System.IO;
using ProtoSharp.Core;

namespace TORLAFEN.Protocol
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class Serializer
	{
		#region High level functions
		public static byte[] Serialize<T>(T item)
		{
			return MessageWriter.Write(item);
		}

		public static void Serialize<T>(T item, Stream buffer)
		{
			//zero the stream
				buffer.SetLength(0);

			MessageWriter.Write(item, buffer);
		}

		/// <summary>
		/// Shared four-byte placeholder written ahead of the payload and then overwritten by the
		/// length.
		/// </summary>
		static byte[] lenbuf = new byte[4];
		public static byte[] SerializeLen<T>(T item)
		{
			MemoryStream buffer = new MemoryStream(128);
			buffer.Write(lenbuf, 0, 4);
			ProtoSharp.Core.Serializer.Serialize(new MessageWriter(buffer), item);
			buffer.Seek(0, SeekOrigin.Begin);
			// The header holds the payload length without itself, in BitConverter byte order; e.g.
			// 20 payload bytes give a 24-byte buffer with header 20.
			buffer.Write(BitConverter.GetBytes((int)(buffer.Length - 4)), 0, 4);
			return buffer.ToArray();
		}

		public static T Deserialize<T>(byte[] src) where T: class, new()
		{
			return MessageReader.Read<T>(src);
		}

		public static T Deserialize<T>(byte[] src, int len) where T : class, new()
		{
			return MessageReader.ReadSegment<T>(src, len);
		}

		public static T Deserialize<T>(byte[] src, T item)
		{
			return MessageReader.Read(src, item);
		}
		#endregion
	}
}
