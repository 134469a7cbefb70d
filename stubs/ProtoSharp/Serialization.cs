// Stand-in for ProtoSharp.Core (third-party, not served): MessageWriter, MessageReader and Serializer,
// as TORLAFEN.Protocol.Serializer calls them. The wire format is protocol buffers; the work is
// handed on to protobuf-net, whose type model is built from the [Tag] and [SubtypeTag] attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ProtoBuf.Meta;

namespace ProtoSharp.Core
{
	/// <summary>Builds protobuf-net's model of each type from its Tag attributes, on first use.</summary>
	static class TagModel
	{
		static readonly RuntimeTypeModel model = CreateModel();
		static readonly HashSet<Type> known = new HashSet<Type>();

		static RuntimeTypeModel CreateModel()
		{
			var m = RuntimeTypeModel.Create();
			m.AutoAddMissingTypes = false;
			m.AutoCompile = true;
			return m;
		}

		public static RuntimeTypeModel For(Type type)
		{
			lock (known)
				Add(type);
			return model;
		}

		static bool IsPlain(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
				|| t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(byte[]) || t == typeof(object);
		}

		static Type ItemType(Type t)
		{
			var n = Nullable.GetUnderlyingType(t);
			if (n != null)
				return n;
			if (t.IsArray && t != typeof(byte[]))
				return t.GetElementType();
			if (t.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(t))
				return t.GetGenericArguments().Last();
			return t;
		}

		static IEnumerable<MemberInfo> TaggedMembers(Type t, bool declaredOnly)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var level = t; level != null && level != typeof(object); level = level.BaseType)
			{
				foreach (var m in level.GetFields(flags).Cast<MemberInfo>().Concat(level.GetProperties(flags)))
					if (m.IsDefined(typeof(TagAttribute), false))
						yield return m;
				if (declaredOnly)
					yield break;
			}
		}

		static void Add(Type type)
		{
			type = ItemType(type);
			if (IsPlain(type) || !known.Add(type))
				return;
			var subtypeOf = type.BaseType != null && type.BaseType != typeof(object) && type.IsDefined(typeof(SubtypeTagAttribute), false);
			var meta = model.Add(type, false);
			meta.UseConstructor = false;
			if (subtypeOf)
				Add(type.BaseType);
			foreach (var member in TaggedMembers(type, subtypeOf))
			{
				var tag = (TagAttribute)member.GetCustomAttributes(typeof(TagAttribute), false)[0];
				meta.AddField(tag.Number, member.Name).IsRequired = tag is MandatoryTagAttribute;
				Add(member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType);
			}
			foreach (var sub in type.Assembly.GetTypes().Where(s => s.BaseType == type))
			{
				var st = (SubtypeTagAttribute)Attribute.GetCustomAttribute(sub, typeof(SubtypeTagAttribute), false);
				if (st != null)
				{
					Add(sub);
					meta.AddSubType(st.Number, sub);
				}
			}
		}
	}

	/// <summary>Writes a message to a stream or an array.</summary>
	public class MessageWriter
	{
		readonly Stream stream;

		public MessageWriter(Stream stream) { this.stream = stream; }

		public static byte[] Write<T>(T item)
		{
			var buffer = new MemoryStream();
			Write(item, buffer);
			return buffer.ToArray();
		}

		public static void Write<T>(T item, Stream buffer)
		{
			Serializer.Serialize(new MessageWriter(buffer), item);
		}

		internal void WriteMessage(object item, Type type)
		{
			TagModel.For(type).Serialize(stream, item);
		}
	}

	/// <summary>Reads a message from an array.</summary>
	public static class MessageReader
	{
		public static T Read<T>(byte[] src) where T : class, new()
		{
			return ReadSegment<T>(src, src.Length);
		}

		public static T ReadSegment<T>(byte[] src, int len) where T : class, new()
		{
			return (T)TagModel.For(typeof(T)).Deserialize(new MemoryStream(src, 0, len), null, typeof(T));
		}

		/// <summary>Merges the message into item and returns it.</summary>
		public static T Read<T>(byte[] src, T item)
		{
			return (T)TagModel.For(typeof(T)).Deserialize(new MemoryStream(src), (object)item, typeof(T));
		}
	}

	public static class Serializer
	{
		public static void Serialize<T>(MessageWriter writer, T item)
		{
			writer.WriteMessage(item, typeof(T));
		}
	}
}
