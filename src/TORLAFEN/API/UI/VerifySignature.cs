/*
 * Checks a downloaded file's embedded digital signature and throws to stop the caller when the
 * file must not be used. A definite failure result throws at once. If the check cannot decide,
 * including when it throws and leaves the result at ActionUnknown, the user is asked whether to
 * continue, and the method throws if they decline.
 */
using System;
using TORLAFEN.Security;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	public class VerifySignature:IVerifySignature
	{
		public void Verify(string fileName)
		{
			WinVerifyTrustResult wintrustResult = WinVerifyTrustResult.ActionUnknown;
			try
			{
				wintrustResult = WinTrust.VerifyEmbeddedSignature(fileName);
			}
			catch
			{}

			if(wintrustResult == WinVerifyTrustResult.Success)
			{
				return;
			}

			if(wintrustResult != WinVerifyTrustResult.ActionUnknown && wintrustResult != WinVerifyTrustResult.ProviderUnknown && wintrustResult != WinVerifyTrustResult.SubjectFormUnknown)
			{
				throw new Exception("Digital signature is not valid");
			}

			// unhandled error
			var confirmMessage = Resources.Localize("We are unable to check downloaded file digital signature, are you sure you want to continue?");
			var confirmCaption = Resources.Localize("Digital signature check failed");
			if(!MessageDialog.Confirm(OwnerStyle.Window, confirmMessage, confirmCaption, true))
			{
				throw new Exception("Digital signature check failed");
			}
		}
	}
}
