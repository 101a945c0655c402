// Part of the Amazon stand-ins: the local test user that sign-in answers for, from a setting.
using System;

namespace com.amazon.device.iap.cpt
{
    internal static class TestUser
    {
        public static string Id
        {
            get { return Setting("SOCIAL_TEST_USER_ID", "100000000000001"); }
        }

        public static string Name
        {
            get { return Setting("SOCIAL_TEST_USER_NAME", "Test User"); }
        }

        static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
