// Stand-in for Unity Test Tools' IntegrationTest (library not available): the test attributes, and Pass,
// which logs the passed test.
using System;
using UnityEngine;

public static class IntegrationTest
{
    public static void Pass(GameObject go)
    {
        // Logs the name of the object it is given. The library instead logs the name of the test
        // object it finds above that object.
        Debug.Log("IntegrationTest Pass: " + (go != null ? go.name : "null"));
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DynamicTestAttribute : Attribute
    {
        public DynamicTestAttribute(string sceneName)
        {
            SceneName = sceneName;
        }

        public string SceneName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExcludePlatformAttribute : Attribute
    {
        public ExcludePlatformAttribute(params RuntimePlatform[] platformsToExclude)
        {
            PlatformsToExclude = platformsToExclude;
        }

        public RuntimePlatform[] PlatformsToExclude { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExpectExceptionsAttribute : Attribute
    {
        public ExpectExceptionsAttribute(bool succeedOnException, params Type[] exceptionTypes)
        {
            SucceedOnException = succeedOnException;
            ExceptionTypes = exceptionTypes;
        }

        public bool SucceedOnException { get; private set; }
        public Type[] ExceptionTypes { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SucceedWithAssertionsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TimeoutAttribute : Attribute
    {
        public TimeoutAttribute(float seconds)
        {
            Seconds = seconds;
        }

        public float Seconds { get; private set; }
    }
}
