/*
 * Forces the app to fail on demand in three ways: a native call given zero pointers, setting a
 * crash flag in player preferences, or a coroutine that allocates memory without limit. The memory
 * path creates a new GameObject carrying this component to host the coroutine. The coroutine
 * waits, then allocates one chunk per frame and keeps every chunk reachable. Each
 * OutOfMemoryException halves the chunk size until it drops below the minimum, after which each
 * frame calls a Java-side allocation method instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CrashGenerator : MonoBehaviour
{
  private const float CrashTimeout = 5f;
  /// <summary>
  /// Counted in int elements, not bytes: 4,000,000 ints is 16,000,000 bytes of managed array.
  /// </summary>
  private const int StartChunkSize = 4000000;
  private const int MinChunkSize = 100000;

  public static void CrashByNativeError()
  {
    DebugLogs.D.LogWarning("Common", "Crash generation (:");
    JSCore.JSValueToBoolean(IntPtr.Zero, IntPtr.Zero);
  }

  public static void CrashByManagedException()
  {
    PlayerPreferences.CrashWithUnhandledExceptionFlag = 1;
  }

  public static void CrashByMemory()
  {
    StartCoroutineOnNewObject("Memory Eater", AndroidMemoryCrashCoroutine());
  }

  public static void StartCoroutineOnNewObject(string objectName, IEnumerator coroutine)
  {
    GameObject go = new GameObject(objectName);
    // A concrete MonoBehaviour hosts the coroutine, and it dies with the GameObject that holds it.
    MonoBehaviour mb = go.AddComponent<CrashGenerator>();
    mb.StartCoroutine(coroutine);
  }

  static IEnumerator AndroidMemoryCrashCoroutine()
  {
    AndroidJavaClass javaClass = new AndroidJavaClass("com.dorralin.device.memory.DeviceMemoryActivity");

    // Every chunk stays referenced from this list, so the garbage collector can never reclaim any
    // of them.
    List<int[]> memoryChunks = new List<int[]>();
    bool heapLimitReached = false;
    int chunkSize = StartChunkSize;
    float memGenerated = 0; //To track the amount of memory

    // Allocation starts only after CrashTimeout seconds of scaled game time.
    yield return new WaitForSeconds(CrashTimeout);

    while (true)
    {
      try
      {
        if (heapLimitReached)
        {
          javaClass.CallStatic("createMemoryChunk");
          memGenerated += StartChunkSize;
        }
        else
        {
          memoryChunks.Add(new int[chunkSize]);
          memGenerated += chunkSize * sizeof(int);
        }
      }
      catch (System.OutOfMemoryException)
      {
        // Halving trace: 4,000,000, 2,000,000, 1,000,000, 500,000, 250,000, 125,000, 62,500. The
        // switch to Java allocation happens only when an exception arrives while the size is
        // already under 100,000 (here at 62,500), and heapLimitReached is never reset.
        if (chunkSize < MinChunkSize)
        {
          heapLimitReached = true;
          Debug.Log("Generating memory crash - can't consume mono heap anymore, start spamming java arrays.");
        }
        else
        {
          chunkSize /= 2;
          Debug.Log("Generating memory crash - reducing chunk size to " + chunkSize + ".");
        }
      }

      string memObjectName = heapLimitReached ? "java int array" : "c# int array";
      Debug.LogWarning(string.Format("Generating {0} for memory crash. Consumed {1:F1} MB.", memObjectName, memGenerated / (1024f*1024f)));
      // One allocation and one log line per frame; yielding lets the frame finish between
      // allocations.
      yield return null;
    }
  }

  static IEnumerator IosMemoryCrashCoroutine()
  {
    List<int[]> memoryChunks = new List<int[]>();

    yield return new WaitForSeconds(CrashTimeout);

    while (true)
    {
      memoryChunks.Add(new int[StartChunkSize]);
      yield return null;
    }
  }
}
