/*
 * Feature bit flags that combine; None is zero, and each feature takes its own bit.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Protocol {

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Flags]
	public enum APIFeatures {
		None = 0,
		LightReconnect			= 0x0001,
		PasswordExpiration		= 0x0002,
		ContinuousContracts		= 0x0004,
	}

}
