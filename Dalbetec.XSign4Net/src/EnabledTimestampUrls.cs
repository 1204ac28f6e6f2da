/*
 * Decides whether a timestamp server URL may be used, from three settings fixed at construction:
 * an any-URL switch, the timestamp function switch, and a list of allowed URLs parsed into Uri
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
    public class EnabledTimestampUrls : IEnabledItems<string>
	{
		private readonly bool mTimestampFunctionEnabled;
		private readonly bool mAnyUrl;
		private readonly string[] mEnabledUrls;
		
		private HashSet<Uri> mEnabledUriSet = new HashSet<Uri>();
		

		public EnabledTimestampUrls
		(
			bool enabledTs,
			bool anyUrl,
			string[] enabledTsUrls
		)
		{
			mTimestampFunctionEnabled = enabledTs;
			mAnyUrl = anyUrl;
			mEnabledUrls = enabledTsUrls;
			
			if(mEnabledUrls != null)
			{
				foreach(String enabledUrl in mEnabledUrls)
				{
					// new Uri throws for a malformed or relative string, so one bad entry makes
					// the whole construction fail.
					mEnabledUriSet.Add(new Uri(enabledUrl));
				}
			}
		}
		
		public String[] EnabledItems()
		{
			return mEnabledUrls;
		}
		
		public bool IsEnabledUrl(Uri url)
		{
			// The any-URL switch wins even when the timestamp function is disabled. Otherwise a
			// disabled function or an empty list rejects every URL.
			if (mAnyUrl)
			{
				return true;
			}

			if (!mTimestampFunctionEnabled)
			{
				return false;
			}
			
			if(mEnabledUriSet.Count == 0)
			{
				return false;
			}

			return mEnabledUriSet.Contains(url);
		}
		

		public bool IsEnabledItem(String url)
		{
			return IsEnabledUrl(new Uri(url));
		}
		
		/// <summary>
		/// Időbélyeg funkió engedélyezése esetén true, egyébként false érték.
		/// </summary>
		public bool EnabledFunction
		{
			get { return mTimestampFunctionEnabled; }
		}
		
		
		/// <summary>
		/// Ha a felhasználó akár hitelesítetlen szolgáltatót is megengedhet, akkor true érték.
		/// </summary>
		public bool EnabledAny
		{
			get { return mAnyUrl; }
		}
	}
	
}
