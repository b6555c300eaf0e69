/*
 * Reads the cultures a new, never-started thread would get, and uses them to restore the current
 * thread or to give it "." decimal and "," group separators.
 */
using System.Globalization;
using System.Threading;

namespace Tallenex.LANTAVIA.Mui.Utils
{
	public class Culture
	{
		public static void ResetCurrentCultureToOriginal()
		{
			var thread = new Thread(EmptyThreadStart);

			Thread.CurrentThread.CurrentCulture = thread.CurrentCulture;
			Thread.CurrentThread.CurrentUICulture = thread.CurrentUICulture;
		}

		public static void SetEnglishDecimalNumberFormat()
		{
			// Clone yields a writable copy, since NumberFormat cannot be assigned on a read-only
			// culture.
			var culture = GetOriginalCulture().Clone() as CultureInfo;
			// A new NumberFormatInfo is culture-independent, so all other settings take invariant
			// defaults.
			var numberFormat = new NumberFormatInfo();
			numberFormat.CurrencyDecimalSeparator = ".";
			numberFormat.CurrencyGroupSeparator = ",";
			numberFormat.NumberDecimalSeparator = ".";
			numberFormat.NumberGroupSeparator = ",";
			numberFormat.PercentDecimalSeparator = ".";
			numberFormat.PercentGroupSeparator = ",";
			culture.NumberFormat = numberFormat;

			// CurrentUICulture is left unchanged.
			Thread.CurrentThread.CurrentCulture = culture;
		}

		public static CultureInfo GetOriginalCulture()
		{
			var thread = new Thread(EmptyThreadStart);
			return thread.CurrentCulture;
		}

		public static CultureInfo GetOriginalUICulture()
		{
			var thread = new Thread(EmptyThreadStart);
			return thread.CurrentUICulture;
		}

		/// <summary>
		/// The threads are never started; the constructor just requires a delegate.
		/// </summary>
		static void EmptyThreadStart() { }
	}
}
