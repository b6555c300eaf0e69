using System.Text;
using System.ComponentModel;

namespace Tallenex.LANTAVIA.Mui.WPF.LocalizedAttributes
{
	/// <summary>
	/// Атрибут локализации ярлыка окон
	/// </summary>
	public class LocalizedAttribute : DescriptionAttribute
	{
		string _defaultValue;
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="displayNameKey"></param>
		/// <param name="defaultValue"></param>
		public LocalizedAttribute(string displayNameKey, string defaultValue) : base(displayNameKey)
        {
			_defaultValue = defaultValue;
        }

		/// <summary>
		/// Resolved on every read, so the text follows the current Localization culture; the key
		/// comes from the base DescriptionValue.
		/// </summary>
		public override string Description => Localization.GetString(this.DescriptionValue, this._defaultValue);
	}
}
