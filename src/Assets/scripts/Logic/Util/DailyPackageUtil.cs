/*
 * Reads pack sort as a yyyyMMdd date and theme sort as yyyyMM with day 01 appended, and uses these
 * dates to decide locking, expiry and the theme closest to today. Owned daily packs come from
 * GameModel.
 */
using System;
using System.Linq;

public class DailyPackageUtil {
    public static bool HasAchieve(int packId) {
        return GameModel.inst.lstDailyPackages.Contains(packId);
    }

    /// <summary>
    /// 日期未解锁(当日另外判断是否已经解锁)
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static bool IsPackLockByDate(PackageInfo info) {
        if( null == info ) return true;
        // Locked while the date is strictly after today, so today itself is unlocked here; a null
        // pack or theme counts as locked.
        return IsLaterThenToday(info.sort.ToString());
    }
    /// <summary>
    /// 日期未解锁(当日另外判断是否已经解锁)
    /// </summary>
    /// <param name="theme"></param>
    /// <returns></returns>
    public static bool IsThemeLockByDate(ThemeInfo theme) {
        if( null == theme ) return true;
        return IsLaterThenToday(theme.sort.ToString() + "01");
    }

    public static bool IsThemeExpired(ThemeInfo theme) {
        if( null == theme ) return true;

        DateTime dt = DateTime.ParseExact(theme.sort + "01", "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
        // Only the month numbers are compared; the year plays no part.
        return ( DateTime.Today.Month > dt.Month );
    }

    private static bool IsLaterThenToday(string strDate) {
        DateTime dt = DateTime.ParseExact(strDate, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
        return DateTime.Compare(dt, DateTime.Today) > 0;
    }

    public static ThemeInfo FetchNearMonthTheme(ThemeSet info) {
        if( null == info || null == info.data || info.data.Length == 0 )
            return null;
        ThemeInfo resultinfo = null;
        int maxday = int.MinValue;
        foreach( var i in info.data ) {
            DateTime dt;
            // A zero sort becomes 1970-01-01, which always lies in the past.
            if( i.sort == 0 ) {
                dt = DateTime.ParseExact("19700101", "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            } else {
                dt = DateTime.ParseExact(i.sort.ToString() + "01", "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            }
            // Keeps the theme whose date is latest without passing today: one dated three days ago
            // scores -3 and beats one dated forty days ago at -40. If every theme is in the
            // future, the first entry is returned.
            int compareValue = dt.Subtract(DateTime.Today).Days;
            if( compareValue > 0 ) {
                continue;
            }
            if( maxday < compareValue ) {
                maxday = compareValue;
                resultinfo = i;
            }
        }
        if( resultinfo == null )
            return info.data[0];
        return resultinfo;
    }
}
