/*
 * Builds an exception that passes its message, ChartControl.ChartDumpFile and the inner exception
 * on to its base class.
 */
using System;
using TORLAFEN.UI;

namespace TORLAFEN.Chart
{
	internal class ChartException : ExceptionWithAttachment
	{
		public ChartException(string Message, Exception InnerException)
			: base(Message, ChartControl.ChartDumpFile, InnerException)
		{
		}
	}
}
