/*
 * Signature for a DDE callback taking eight transaction arguments and returning a handle.
 */
namespace DDEML
{
	public delegate nint DDECallBackDelegate(uint wType, uint wFmt, nint hConv, nint hsz1, nint hsz2, nint hData,
		uint dwData1, uint dwData2);
}
