/*
 * Reports the device's region as a two-letter country code, with a fixed fallback.
 */
using System.Globalization;

namespace ThirdInnerSdk
{
	public class CommonManager
	{
		private static readonly CommonManager _inst = new CommonManager();

		public CommonManager () {
			
		}
		
		public static CommonManager inst
		{
			get
			{
				return _inst;
			}
		}

		/// <summary>
		/// 设备所在地区的国家码
		/// </summary>
		public string GetCurCountryCode()
		{
			return RegionInfo.CurrentRegion.TwoLetterISORegionName;
		}

		/// <summary>
		/// 取不到地区时默认US
		/// </summary>
		public string GetCurFixedCountryCode()
		{
			string code = GetCurCountryCode();
			// Anything that is not two letters, and the invariant region "IV", becomes "US"; other
			// codes are upper-cased, so "cn" gives "CN".
			return code.Length != 2 || code == "IV" ? "US" : code.ToUpper();
		}
	}
}
