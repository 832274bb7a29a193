// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and names the
// UnityEngine.Purchasing.Extension namespace. IAPUnity builds the validator but never calls it, so
// it only takes its keys; nothing here validates.

using System;

namespace UnityEngine.Purchasing.Security
{
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId)
		{
		}
	}

	public class IAPSecurityException : Exception
	{
	}
}

namespace UnityEngine.Purchasing.Extension
{
	// Unity IAP's store extension interfaces live here; the project only imports the namespace.
	public interface IStoreExtension
	{
	}
}
