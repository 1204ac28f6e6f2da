/*
 * Points an XSignSession at one trusted and one intermediate certificate directory, turning the
 * Windows certificate store off first and back on only on Win32NT.
 */
using System.Collections.Generic;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.OperatingSystem.Security
{
	public class CertificateStore
	{
		public string TrustedCertDir
		{
			get;
			set;
		}
		
		public string IntermediateCertDir
		{
			get;
			set;
		}
		
		public void ApplySettings(XSignSession xSignSession)
		{
			xSignSession.SetUseWindowsCertStore(false);
			// An unset property puts a null entry in the list.
			xSignSession.SetTrustedCertDirs(new List<string>() {TrustedCertDir});
			xSignSession.SetIntermediateCertDirs(new List<string>() {IntermediateCertDir});

			if (Dalbetec.eSzigno.Client.Shared.EnvironmentPlatform.GetPlatform() == System.PlatformID.Win32NT)
			{
				xSignSession.SetUseWindowsCertStore(true);
			}
		}
	}
}
