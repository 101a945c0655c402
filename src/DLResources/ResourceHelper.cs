/*
 * Reads the text of a WWW or a RequestLoader while a temporary log callback watches for messages
 * containing "WWWCached", which it reports as a cached-data error. Both overloads follow the same
 * steps. They return null text when the text is empty or reading fails, and describe any error in
 * the out parameter.
 */
using UnityEngine;

namespace DLResources
{
    public static class ResourceHelper
    {
        public static string GetWWWText(WWW _wwwInstance, out string _errorMessage)
        {
            string assetText = null;
            string errorMessage = null;
            
            try
            {
                // The callback replaces the current log callback only while the read runs; the
                // finally block restores the app's handler through
                // Locator.Updater.RegisterLogHandler.
                Application.RegisterLogCallback((_msg, _trace, _type) =>
                    {
                        if (!string.IsNullOrEmpty(_msg) && _msg.Contains("WWWCached"))
                        {
                            errorMessage = "WWWCached data error";
                        }
                    });

                if (!string.IsNullOrEmpty(_wwwInstance.text))
                {
                    assetText = _wwwInstance.text;
                }
            }
            catch (System.Exception exc)
            {
                // A "WWWCached" message logged before the exception takes precedence over the
                // exception's type and message.
                if (errorMessage == null)
                {
                    errorMessage = exc.GetType() + ": " + exc.Message;
                }
            }
            finally
            {
                Locator.Updater.RegisterLogHandler();
            }

            _errorMessage = errorMessage;
            return assetText;
        }
        
        public static string GetWWWText(RequestLoader _wwwInstance, out string _errorMessage)
        {
            string assetText = null;
            string errorMessage = null;
            
            try
            {
                Application.RegisterLogCallback((_msg, _trace, _type) =>
                    {
                        if (!string.IsNullOrEmpty(_msg) && _msg.Contains("WWWCached"))
                        {
                            errorMessage = "WWWCached data error";
                        }
                    });

                if (!string.IsNullOrEmpty(_wwwInstance.RawData))
                {
                    assetText = _wwwInstance.RawData;
                }
            }
            catch (System.Exception exc)
            {
                // Same precedence as the WWW overload: a caught "WWWCached" log message wins over
                // the exception text.
                if (errorMessage == null)
                {
                    errorMessage = exc.GetType() + ": " + exc.Message;
                }
            }
            finally
            {
                Locator.Updater.RegisterLogHandler();
            }

            _errorMessage = errorMessage;
            return assetText;
        }
    }
}
