/*
 * Builds a System.Version from a string after passing it through the injected converter; any
 * failure in conversion or parsing yields null.
 */
using System;

namespace TORLAFEN.API.UI
{
	public class CreateVersion : ICreateVersion
	{
		private readonly IConvertVersion _convertVersion;

		public CreateVersion(IConvertVersion convertVersion)
		{
			_convertVersion = convertVersion;
		}

		public System.Version Create(string stringVersion)
		{
			try
			{
				string convertedVersion = _convertVersion.Convert(stringVersion);
				return new System.Version(convertedVersion);
			}
			catch (Exception)
			{
			}

			return null;
		}
	}
}
