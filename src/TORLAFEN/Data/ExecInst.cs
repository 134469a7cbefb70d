/*
 * Bit flags for execution instructions; None is zero, AON takes bit 0x0001.
 */
namespace TORLAFEN.Data {

	[System.Flags]
	public enum ExecInst {
		None			= 0,
		AON				= 0x0001
	}

}
