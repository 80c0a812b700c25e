/*
 * Static helpers for input validation: a shared on/off flag, checks for non-empty text and
 * positive numbers, and ValidateError. ValidateError first invokes an ObservableObject's
 * non-public property-changed method and then collects every property's IDataErrorInfo message
 * into one string.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util
{
    public class ValidationUtil
    {
        #region fields

        private static bool _isValidationActive;
        private const string PROPERTY_CHANGED_METHOD_NAME = "OnPropertyChanged";

        #endregion fields

        #region properties

        public static bool IsValidationActive
        {
            get { return _isValidationActive; }
        }

        #endregion properties

        #region private methods

        public static void TurnOnValidation()
        {
            _isValidationActive = true;
        }

        public static void TurnOffValidation()
        {
            _isValidationActive = false;
        }

        /// <summary>
        /// Refreshes the error display of the input object and returns its combined error text.
        /// </summary>
        /// <param name="inputObject">The input object.</param>
        /// <returns>The error messages of all properties, one per line.</returns>
        public static string ValidateError(IDataErrorInfo inputObject)
        {
            ShowErrorOnUI(inputObject);
            return GetErrorString(inputObject);
        }

        public static bool CheckNonEmpty(object value)
        {
            if (null == value)
                return false;

            // Whitespace-only text such as "  " counts as empty, so it gives false just as null
            // and "" do.
            if (string.IsNullOrEmpty(value.ToString()) || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return false;
            }

            return true;
        }

        public static bool CheckPositiveNumber(object value)
        {
            double ret = 0.0;
            string str = value.ToString();

            // An empty string skips parsing and leaves ret at 0.0, which then fails the positive
            // test. Parsing uses the current culture: "3.5" gives true, "-2" and "0" give false,
            // and "abc" fails to parse and gives false.
            if (str.Length > 0 && !double.TryParse(str, out ret))
            {
                return false;
            }

            if (ret <= 0.0)
            {
                return false;
            }

            return true;
        }

        // Gets the error string
        private static string GetErrorString(IDataErrorInfo inputObject)
        {
            StringBuilder sb = new StringBuilder();
            // Queries the indexer for every public property of the runtime type and drops blank
            // messages. Errors "A" and "B" give "A\r\nB\r\n", and no errors give an empty string.
            foreach (PropertyInfo pi in inputObject.GetType().GetProperties())
            {
                string propertyError = inputObject[pi.Name];
                if (!string.IsNullOrEmpty(propertyError) && !string.IsNullOrWhiteSpace(propertyError))
                    sb.Append(propertyError + "\r\n");
            }

            return sb.ToString();
        }

        private static void ShowErrorOnUI(IDataErrorInfo inputObject)
        {
            if (!(inputObject is ObservableObject))
                return;

            try
            {
                // Looks the method up by name only; if it is missing nothing happens. An ambiguous
                // match or a failing invocation is swallowed by the catch. The empty name passed
                // is the INotifyPropertyChanged convention for all properties.
                MethodInfo methodInfo = inputObject.GetType().GetMethod(PROPERTY_CHANGED_METHOD_NAME, BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfo == null)
                    return;

                methodInfo.Invoke(inputObject, new object[] { string.Empty });
            }
            catch
            {
                return;
            }
        }
        #endregion private methods
    }
}
