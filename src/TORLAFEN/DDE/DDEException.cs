/*
 * Internal exception whose message is built from a composite format string and its arguments.
 */
using System;

namespace TORLAFEN.DDE {
	internal class DDEException : Exception {
		/// <summary>
		/// If a placeholder index exceeds the number of objs, String.Format throws FormatException
		/// before this exception is created.
		/// </summary>
		public DDEException(string Format, params object[] objs) : base(String.Format(Format, objs)) {
		}
	}
}
