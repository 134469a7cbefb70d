/*
 * Exception thrown when TSMessage cannot parse an email's order text.
 */
using System;

namespace TORLAFEN.DalraTor
{
	class TSEmailException : Exception
	{
		public TSEmailException(string s):base(s)
		{}
	}
}
