using System;
using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.Localization;
namespace Dalbetec.XSign4Net.ES3
{
	public class ES3Document : XSignDocument
	{
		internal ES3Document(uint documentHandle, XSignSession session) : base(documentHandle, session)
		{
		}

		public byte TransformationCount
		{
			get
			{
				// The engine reports the count as text; Convert.ToByte throws OverflowException
				// above 255 and FormatException for non-numeric text.
				return Convert.ToByte(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TRFLIST_COUNT));
			}
		}

		public string GetTransformationAlgorithm(UInt32 index)
		{
			return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TRF_ALGORITHM, index);
		}
		
		public string GetTransformationParam(UInt32 index)
		{
			return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TRF_XPATH_PARAM, index);
		}
		
	}
}
///EOF
