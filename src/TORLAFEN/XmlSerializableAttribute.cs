/*
 * Declares an empty marker attribute that carries no data; only its presence on a type matters.
 */
using System;

namespace TORLAFEN {
	public class XmlSerializableAttribute : Attribute {
	}
}
