// Part of the Prime31 Play Game Services stand-in: the local test user that sign-in answers for, from a setting.
using System;

namespace Prime31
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

        /// <summary>The user's picture: a blank placeholder image in the project's assets.</summary>
        public static string AvatarUri
        {
            get { return Setting("SOCIAL_TEST_USER_AVATAR", new Uri(System.IO.Path.Combine(UnityEngine.Application.dataPath, "Resources", "test_user_avatar.png")).AbsoluteUri); }
        }

        static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
