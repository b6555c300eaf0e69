/*
 * XAML markup extension that resolves a localized string through Localization when the XAML is
 * loaded and wraps it in Prefix and Postfix. It returns a plain string, so a later change of
 * Localization.Culture does not update text that is already loaded.
 */
using System.Windows;
using System.Windows.Markup;

namespace Tallenex.LANTAVIA.Mui.WPF.Converters
{
	/// <summary>
	/// Элемент.
	/// </summary>
	public class MuiTranslateExtension : MarkupExtension
	{
        #region Конструкторы

		/// <summary>
		/// Empty defaults make the prefix and postfix add nothing unless they are set.
		/// </summary>
		private string _postfix = "";

		private string _prefix = "";
		/// <summary>
		/// Конструктор без параметров.
		/// </summary>
		public MuiTranslateExtension()
        {
        }

		/// <summary>
		/// Конструктор с параметрами.
		/// </summary>
		public MuiTranslateExtension(string key, string defaultValue)
        {
			_key = key;
			_defaultValue = defaultValue;
        }

		private string _key;
		[ConstructorArgument("key")]
		public string Key
        {
			get => _key;
            set => _key = value;
        }

		[ConstructorArgument("postfix")]
		public string Postfix
		{
			get => _postfix;
			set => _postfix = value;
		}

		[ConstructorArgument("prefix")]
		public string Prefix
		{
			get => _prefix;
			set => _prefix = value;
		}

		string _defaultValue = null;
		[ConstructorArgument("defaultValue")]
		public string DefaultValue
        {
			get => _defaultValue;
			set => _defaultValue = value;
        }

        #endregion

        #region Методы

		/// <summary>
		/// Method
		/// </summary>
		/// <param name="serviceProvider">Параметр serviceProvider.</param>
		/// <returns>Возвращает объект, полученный из вызова метода.</returns>
		public override object ProvideValue(System.IServiceProvider serviceProvider)
		{
			// Without a default, a missing key yields a placeholder; for example, Key "title" with
			// Prefix "[" and Postfix "]" gives "[$(title)]". With a default, the default is used
			// instead.
			if (_defaultValue != null)
				return _prefix + Localization.GetString(this._key, this._defaultValue) + _postfix;
			return _prefix + Localization.GetString(this._key) + _postfix;
		}
        #endregion

    }
}
