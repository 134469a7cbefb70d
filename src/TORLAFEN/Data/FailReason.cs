namespace TORLAFEN.Data {

	/// <summary>
	/// Why a logon failed; FR_None (0) is no failure.
	/// </summary>
	public enum FailReason {
		FR_None					= 0,
		FR_WrongLoginPassword	= 1,
		FR_AlreadyConnected		= 2,
		FR_InvalidClientVersion	= 3,
		FR_AccountExpired		= 4,
		FR_AccountDisabled		= 5,
		FR_TooManyLoginAttempts	= 6,
		FR_SoftwareDisabled		= 7,
		FR_PasswordExpired		= 8,
		FR_UserAlreadyExists	= 9,
	}

}
