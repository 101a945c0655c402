/*
 * Maps old string ids to new ones. LocaleCompatibilityParser deserializes a dictionary of id to
 * Data and picks the Int or Ru entry that matches the build type, falling back to New.
 * LocaleCompatibility stores the result and answers lookups through its indexer. Ids with no
 * mapping are returned unchanged.
 */
using System;
using System.Collections.Generic;
using Utils;

namespace Globalization.Localization
{
	public class LocaleCompatibility
	{
		public enum Type
		{
			Int,
			Ru,
		}

		private Dictionary<string, string> mData;

		public LocaleCompatibility(string _data, LocaleCompatibilityParser _parser)
		{
            mData = _parser.Parse(_data);
        }

		/// <summary>
		/// Lookup never fails: an unknown id comes back as itself.
		/// </summary>
		public string this[ string _id ]
		{
			get
			{
                return GetId(_id);
            }
		}

		protected string GetId(string _id)
		{
            string rv;
            if (mData.TryGetValue(_id, out rv))
            {
                return rv;
            }

            return _id;
        }
    }

    public class LocaleCompatibilityParser
    {
        private ISerializer mSerializer;
        private LocaleCompatibility.Type mBuildType;

        public LocaleCompatibilityParser(LocaleCompatibility.Type _type, ISerializer _serializer)
        {
            mBuildType = _type;
            mSerializer = _serializer;
        }

        /// <summary>
        /// Builds the whole map at construction time, so a single bad entry makes the
        /// LocaleCompatibility constructor throw.
        /// </summary>
        public virtual Dictionary<string, string> Parse(string _data)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            var parsed = mSerializer.Deserialize<Dictionary<string, Data>>(_data);

            foreach (KeyValuePair<string, Data> item in parsed)
            {
                result[item.Key] = GetId(mBuildType, item.Key, item.Value);
            }

            return result;
        }

        private string GetId(LocaleCompatibility.Type _type, string _id, Data _data)
        {
            // For an Int build, a non-empty Int wins; Ru is ignored and New is the fallback.
            if (_type == LocaleCompatibility.Type.Int
                && !string.IsNullOrEmpty(_data.Int))
            {
                return _data.Int;
            }
            else if (_type == LocaleCompatibility.Type.Ru
                && !string.IsNullOrEmpty(_data.Ru))
            {
                return _data.Ru;
            }
            else if(!string.IsNullOrEmpty(_data.New))
            {
                return _data.New;
            }

            // Reached when neither the build-specific value nor New is set.
            throw new Exception(string.Format("Invalid id maping format: '{0}'",_id));
        }

        [Serializable]
        public class Data
        {
            public string Int;
            public string Ru;
            public string New;
        }
    }
}
