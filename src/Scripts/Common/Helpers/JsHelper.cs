/*
 * Lazily creates shared JSON helpers and deep-copies JS values through a string round trip.
 */
namespace Scripts.Common.Helpers
{
    public class JsHelper
    {
        private static IJSON mJSON;
        private static IJSValueUtil mJSValueUtil;

        public static IJSON JSON
        {
            get
            {
                if (mJSON == null)
                {
                    mJSON = new HaxeJSON();
                }

                return mJSON;
            }
        }

        /// <summary>
        /// The factory is used only on the first call; later calls return the same instance and
        /// ignore their factory.
        /// </summary>
        public static IJSValueUtil JSValueUtil(IFactory factory)
        {
            if (mJSValueUtil == null)
            {
                mJSValueUtil = new HaxeJSValueUtil(factory);
            }

            return mJSValueUtil;
        }

        public static AJSValue Copy(AJSValue source)
        {
            // Serializing and parsing back produces a copy that shares no objects with the source.
            return JSON.ToValue(JSON.ToString(source));
        }
    }
}
