using System.Globalization;
using System.Threading;

namespace Tallenex.LANTAVIA.Mui.Utils
{
	public class Culture
	{
		public static void ResetCurrentCultureToOriginal()
		{
			// Never started; a new thread carries the default culture, not this thread's changed
			// one.
			var thd = new Thread(EmptyAsyncMethod);

			Thread.CurrentThread.CurrentCulture = thd.CurrentCulture;
			Thread.CurrentThread.CurrentUICulture = thd.CurrentUICulture;
		}

		public static void SetEnglishDecimalNumberFormat()
		{
			// Clone gives a writable copy; assigning NumberFormat on a read-only culture throws.
			var cultr = GetOriginalCulture().Clone() as CultureInfo;
			// Other number settings come from the invariant culture, not the original one.
			var nmbrfrmt = new NumberFormatInfo();
			nmbrfrmt.CurrencyDecimalSeparator = ".";
			nmbrfrmt.CurrencyGroupSeparator = ",";
			nmbrfrmt.NumberDecimalSeparator = ".";
			nmbrfrmt.NumberGroupSeparator = ",";
			nmbrfrmt.PercentDecimalSeparator = ".";
			nmbrfrmt.PercentGroupSeparator = ",";
			cultr.NumberFormat = nmbrfrmt;

			Thread.CurrentThread.CurrentCulture = cultr;
		}

		public static CultureInfo GetOriginalCulture()
		{
			var thd = new Thread(EmptyAsyncMethod);
			return thd.CurrentCulture;
		}

		public static CultureInfo GetOriginalUICulture()
		{
			var thd = new Thread(EmptyAsyncMethod);
			return thd.CurrentUICulture;
		}

		static void EmptyAsyncMethod() { }
	}
}
