/*
 * Integration test that excludes Android and Linux players and has a one-unit timeout; Start
 * simply calls IntegrationTest.Pass on its own game object.
 */
using System;
using UnityEngine;

[IntegrationTest.DynamicTestAttribute("ExampleIntegrationTests")]
[IntegrationTest.ExcludePlatform(RuntimePlatform.Android, RuntimePlatform.LinuxPlayer)]
[IntegrationTest.ExpectExceptions(false, new Type[] { typeof(ArgumentException) })]
[IntegrationTest.SucceedWithAssertions]
[IntegrationTest.Timeout(1)]
public class DynamicIntegrationTest : MonoBehaviour {
    public void Start() {
        IntegrationTest.Pass(gameObject);
    }
}
