/*
 * Helpers for the add-in. ToImageSource turns a GDI+ bitmap into a WPF BitmapSource. GetValue
 * reads one property, found by category and property display name, as text. Before formatting,
 * GetValue passes the value through LcOaUnit.Convert with the active document's units as source
 * and Units.Millimeters as target, so numeric text is not in the document's display units.
 */
using NORSATIA.LANTAVIA.Navisworks.Core.ExtensionMethods;

using Autodesk.Navisworks.Api;
using System;
using System.Text;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Application = Autodesk.Navisworks.Api.Application;


namespace NORSATIA.LANTAVIA.Navisworks.Core
{
    public static class Utils
    {

        /// <summary>
        /// Used only to release the handle from GetHbitmap; its bool result is not checked.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// GetHbitmap makes a new GDI handle each call; it is deleted once the image is copied.
        /// </summary>
        public static BitmapSource ToImageSource(this System.Drawing.Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();
            try
            {
                // Int32Rect.Empty takes the whole bitmap and IntPtr.Zero passes no palette;
                // finally frees the handle even if creation throws.
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// Get value by category and parameter name
        /// </summary>
        /// <param name="propertyCategories"></param>
        /// <param name="category"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static String GetValue(PropertyCategoryCollection propertyCategories, String category, String param)
        {
            // Both lookups go by display name, so the names must match the shown text; a missing
            // category or property returns null.
            PropertyCategory tab = propertyCategories.FindCategoryByDisplayName(category);
            if (tab == null) return null;

            DataProperty itemParam = tab.Properties.FindPropertyByDisplayName(param);
            if(itemParam == null) { return null; }

            VariantData data = Autodesk.Navisworks.Api.Interop.LcOaUnit.Convert(itemParam.Value, Application.ActiveDocument.Units, Autodesk.Navisworks.Api.Units.Millimeters);

            switch (data.DataType)
            {
                // Example: a None value returns "", while a type outside these cases returns null,
                // so callers can tell an empty value from an unsupported one.
                case VariantDataType.None:
                    return "";
                case VariantDataType.Boolean:
                    return data.ToBoolean().ToString();
                case VariantDataType.DateTime:
                    return data.ToDateTime().ToString();
                case VariantDataType.DisplayString:
                    return data.ToDisplayString();
                case VariantDataType.Double:
                    return data.ToAnyDouble().ToString();
                case VariantDataType.DoubleAngle:
                    return data.ToDoubleAngle().ToString();
                case VariantDataType.DoubleArea:
                    return data.ToAnyDouble().ToString();
                case VariantDataType.DoubleLength:
                    return data.ToAnyDouble().ToString();
                case VariantDataType.DoubleVolume:
                    return data.ToAnyDouble().ToString();
                case VariantDataType.IdentifierString:
                    return data.ToIdentifierString();
                case VariantDataType.Int32:
                    return data.ToInt32().ToString();
                case VariantDataType.NamedConstant:
                    return data.ToNamedConstant().DisplayName;
                case VariantDataType.Point2D:
                    return data.ToPoint2D().ToString();
                case VariantDataType.Point3D:
                    return data.ToPoint3D().ToString();
                default:
                    return null;
            }
        }

    }
}
